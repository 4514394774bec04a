/*
 * Declares one static Pooler shared by every instance, plus a per-component premium flag.
 */
using UnityEngine;

public class ObstaclePooler : MonoBehaviour
{
    public static Pooler obstaclePool;
    public bool isPremium;
}
