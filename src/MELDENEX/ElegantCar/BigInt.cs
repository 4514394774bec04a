using System;
using System.Numerics;

namespace MELDENEX.ElegantCar
{
    /// <summary>
    /// Coin amount of any size. The value is kept as a decimal string so JsonUtility saves it; arithmetic
    /// parses it into a BigInteger.
    /// </summary>
    [Serializable]
    public class BigInt
    {
        public string value = "0";

        public BigInt()
        {
        }

        public BigInt(int num)
        {
            value = num.ToString();
        }

        private BigInt(BigInteger num)
        {
            value = num.ToString();
        }

        private BigInteger Num
        {
            get { return BigInteger.Parse(value); }
        }

        public static BigInt operator +(BigInt a, BigInt b) { return new BigInt(a.Num + b.Num); }
        public static BigInt operator -(BigInt a, BigInt b) { return new BigInt(a.Num - b.Num); }
        public static BigInt operator *(BigInt a, int b) { return new BigInt(a.Num * b); }
        /// <summary>
        /// A float factor counts to 6 decimals and the fraction is dropped: 1500 * 3.15 = 4725.
        /// </summary>
        public static BigInt operator *(BigInt a, float b) { return new BigInt(a.Num * new BigInteger((decimal)b * 1000000) / 1000000); }
        public static bool operator <(BigInt a, BigInt b) { return a.Num < b.Num; }
        public static bool operator >(BigInt a, BigInt b) { return a.Num > b.Num; }
        public static bool operator <=(BigInt a, BigInt b) { return a.Num <= b.Num; }
        public static bool operator >=(BigInt a, BigInt b) { return a.Num >= b.Num; }

        private static readonly string[] units = { "", "K", "M", "B", "T" };

        /// <summary>
        /// Short display: 999, 1.50K, 20.00M, 3.15B, 1.00T, then aa, ab … az, ba … per further thousand.
        /// </summary>
        public string GetShowNum()
        {
            string s = Num.ToString();
            if (s.Length <= 3)
                return s;
            int unit = (s.Length - 1) / 3;
            int head = s.Length - unit * 3;
            string name = unit < units.Length ? units[unit] : "" + (char)('a' + (unit - units.Length) / 26) + (char)('a' + (unit - units.Length) % 26);
            return s.Substring(0, head) + "." + s.Substring(head, 2) + name;
        }

        public override string ToString()
        {
            return value;
        }
    }
}
