/*
 * Declares one static Pooler shared by every instance, plus a per-component premium flag.
 */
using UnityEngine;

public class LotteryCarPoor : MonoBehaviour
{
    public static Pooler lotteryPool;
    public bool isPremium;
}
