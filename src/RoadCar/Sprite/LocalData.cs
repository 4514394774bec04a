/*
 * Keeps the saved level, the coin balance and the owned-car list in PlayerPrefs. Each getter
 * writes a default when its key is missing, so the first read creates the key. Owned car ids are
 * stored as one "|"-separated string, which is split into a static cache and cleared by
 * SetCurCarString.
 */
using UnityEngine;

namespace RoadCar.Sprite
{
    public class LocalData
    {
        public static void SetLevelInt(int value)
        {
            PlayerPrefs.SetInt("RoadLocalLevel", value);
        }

        public static int GetLevelInt()
        {
            if (PlayerPrefs.HasKey("RoadLocalLevel") == false)
            {
                SetLevelInt(0);
            }
            return PlayerPrefs.GetInt("RoadLocalLevel");
        }

        public static void SetPlayerUserCoin(int value)
        {
            PlayerPrefs.SetInt("RoadPlayerCoin", value);
        }

        public static int GetPlayerUserCoin()
        {
            if (PlayerPrefs.HasKey("RoadPlayerCoin") == false)
            {
                SetPlayerUserCoin(0);
            }
            return PlayerPrefs.GetInt("RoadPlayerCoin");
        }

        /// <summary>
        /// A read-modify-write with no bounds check; a negative value subtracts coins.
        /// </summary>
        public static void AddPlayerUserCoin(int value)
        {
            SetPlayerUserCoin(GetPlayerUserCoin() + value);
        }

        static bool isBuyCar;
        public static bool IsBuyCar
        {
            get { return isBuyCar; }
            set { isBuyCar = value; }
        }

        /// <summary>
        /// Appends with no duplicate check. For example, buying 9 turns "1|2|3|4|5|6" into
        /// "1|2|3|4|5|6|9". It also drops the cache so the next lookup re-splits the string.
        /// </summary>
        public static void SetCurCarString(string value)
        {
            isBuyCar = true;
            localCars = null;
            PlayerPrefs.SetString("RoadCurCar", GetCurCarString() + "|" + value);
        }

        static string[] localCars = null;
        /// <summary>
        /// Every segment must be an integer, because int.Parse throws on anything else. The scan is
        /// linear over the cached split.
        /// </summary>
        public static bool GetCurCarHas(int carId)
        {
            bool ishave = false;
            if (localCars == null || localCars.Length == 0)
            {
                localCars = GetCurCarString().Split('|');
            }

            for (int i = 0; i < localCars.Length; i++)
            {
                if (int.Parse(localCars[i]) == carId)
                {
                    ishave = true;
                }
            }

            return ishave;
        }

        public static string GetCurCarString()
        {
            if (PlayerPrefs.HasKey("RoadCurCar") == false)
            {
                PlayerPrefs.SetString("RoadCurCar", "1|2|3|4|5|6");
            }
            return PlayerPrefs.GetString("RoadCurCar");
        }
    }
}
