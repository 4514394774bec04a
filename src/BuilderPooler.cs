/*
 * Declares one static Pooler shared by every instance, plus a per-component premium flag.
 */
using UnityEngine;

public class BuilderPooler : MonoBehaviour
{
    public static Pooler cityPool;
    public bool isPremium;
}
