/*
 * Holds the static balance table for the 50 car levels, together with the tuning constants and
 * per-level formulas for speed, drift and coin-production interval. CarsModelData is one shared,
 * mutable table. Its entries carry fixed stats, but the price of levels above 1 and the produce of
 * every level are written later by CarsManager.Init from the constants here, so Init must run
 * before those fields are read. The speed and drift helpers map a CarType onto tiers by comparing
 * enum values. CarProduceCoinTime is indexed by level: it holds 0 at index 0 and 5 seconds at
 * index 1, then drops 0.05 per index down to 2.55 at index 50.
 */
using System.Collections.Generic;

namespace MELDENEX.ElegantCar
{
    /// <summary>
    /// 车辆数值参数
    /// </summary>
    public class Cars
    {
        /// <summary>
        /// Base coin output of the level 1 car; Init seeds the output chain from this.
        /// </summary>
        public const int mPrimalyProduce = 25;  //初始产量

        /// <summary>
        /// Init assigns this as the level 2 purchase price and grows it by mPriceUp for each later
        /// level. Level 1 keeps its own price of 100 from the table.
        /// </summary>
        public const int mPrimalyPrice = 1500;  //初始价格
        /// <summary>
        /// Compounding factor between consecutive levels from 3 upward: level 3 costs 1500 × 3.15 =
        /// 4725 and level 4 costs 4725 × 3.15, so level n costs 1500 × 3.15^(n−2) before any
        /// purchase multipliers.
        /// </summary>
        public const float mPriceUp = 3.15f; //价格增长参数

        /// <summary>
        /// Per-purchase multiplier that Init applies to keys not above Car_Level2. Each recorded
        /// purchase multiplies the base price once, so two purchases of level 2 give 1500 × 1.07 ×
        /// 1.07 ≈ 1717.
        /// </summary>
        public const float mBuyPrimaryPriceUp = 1.07f; //没广告购买增长参数
        /// <summary>
        /// Per-purchase multiplier for every key above Car_Level2. Three purchases of level 3 give
        /// 4725 × 1.17³, about 7568, so prices of higher cars climb much faster with repeat buying
        /// than those of the first two.
        /// </summary>
        public const float mBuyPriceUp = 1.17f;      //广告购买增长参数

        /// <summary>
        /// Value of CarProduceCoinTime at index 41. Every entry from index 2 on is written as an
        /// offset from it, so changing this shifts those 49 entries by the same amount while
        /// indexes 0 and 1 keep 0 and 5.
        /// </summary>
        public const float mProduceTime = 3.0f;//生产金币时间
        /// <summary>
        /// Flat speed written into every CarModel in the table, and the base to which GetSpeed and
        /// GetDriftSpeed add their tier offsets; changing it moves all of them together.
        /// </summary>
        public const float mProduceCarTime = 20.0f;//车辆默认速度
        /// <summary>
        /// Shared table of 50 entries, one per key from Car_Level1 to Car_Level50, with each
        /// entry's level equal to the key's number. Fixed here: ability grows by 5 per level, while
        /// diamondPrice and giftCarLevel never fall as level rises. Speed, driftSpeed and driftTime
        /// take the same flat values in every entry. Only level 1 gets a price here (100). Prices
        /// of later levels and produce of all levels stay unset until CarsManager.Init writes them
        /// into these same objects. Because the table is static, those written values persist for
        /// the rest of the run and every reader sees them.
        /// </summary>
        public static Dictionary<CarType, CarModel> CarsModelData = new Dictionary<CarType, CarModel>
        {
            {
                CarType.Car_Level1,
                new CarModel
                {
                    level = 1,
                    name = "Chery QQ",
                    diamondPrice = 0,
                    ability = 100,
                    price = new BigInt(100),
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 1
                }
            },
            {
                CarType.Car_Level2,
                new CarModel
                {
                    level = 2,
                    name = "Ford F-150",
                    diamondPrice = 0,
                    ability = 105,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 1
                }
            },
            {
                CarType.Car_Level3,
                new CarModel
                {
                    level = 3,
                    name = "Ford F-150-G",
                    diamondPrice = 2,
                    ability = 110,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 1
                }
            },
            {
                CarType.Car_Level4,
                new CarModel
                {
                    level = 4,
                    name = "Dodge Chanrger",
                    diamondPrice = 3,
                    ability = 115,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 1
                }
            },
            {
                CarType.Car_Level5,
                new CarModel
                {
                    level = 5,
                    name = "Dodge Chanrger-B",
                    diamondPrice = 3,
                    ability = 120,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime =Cars.firstDriftTime,
                    giftCarLevel = 1
                }
            },
            {
                CarType.Car_Level6,
                new CarModel
                {
                    level = 6,
                    name = "VW T1",
                    diamondPrice = 3,
                    ability = 125,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 2
                }
            },
            {
                CarType.Car_Level7,
                new CarModel
                {
                    level = 7,
                    name = "VW T1-L",
                    diamondPrice = 3,
                    ability = 130,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 2
                }
            },
            {
                CarType.Car_Level8,
                new CarModel
                {
                    level = 8,
                    name = "Alto S6",
                    diamondPrice = 4,
                    ability = 135,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 3
                }
            },
            {
                CarType.Car_Level9,
                new CarModel
                {
                    level = 9,
                    name = "Alto S6-S",
                    diamondPrice = 4,
                    ability = 140,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 3
                }
            },
            {
                CarType.Car_Level10,
                new CarModel
                {
                    level = 10,
                    name = "Ambulance",
                    diamondPrice = 5,
                    ability = 145,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 3
                }
            },
            {
                CarType.Car_Level11,
                new CarModel
                {
                    level = 11,
                    name = "Ambulance-R",
                    diamondPrice = 5,
                    ability = 150,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 4
                }
            },
            {
                CarType.Car_Level12,
                new CarModel
                {
                    level = 12,
                    name = "Wrangler2018",
                    diamondPrice = 5,
                    ability = 155,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 4
                }
            },
            {
                CarType.Car_Level13,
                new CarModel
                {
                    level = 13,
                    name = "Wrangler2019",
                    diamondPrice = 10,
                    ability = 160,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime =Cars.firstDriftTime,
                    giftCarLevel = 4
                }
            },
            {
                CarType.Car_Level14,
                new CarModel
                {
                    level = 14,
                    name = "MINI418",
                    diamondPrice = 15,
                    ability = 165,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 5
                }
            },
            {
                CarType.Car_Level15,
                new CarModel
                {
                    level = 15,
                    name = "MINI419",
                    diamondPrice = 20,
                    ability = 170,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 5
                }
            },
            {
                CarType.Car_Level16,
                new CarModel
                {
                    level = 16,
                    name = "Chevrolet n71",
                    diamondPrice = 25,
                    ability = 175,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 6
                }
            },
            {
                CarType.Car_Level17,
                new CarModel
                {
                    level = 17,
                    name = "Chevrolet n82",
                    diamondPrice = 35,
                    ability = 180,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 7
                }
            },
            {
                CarType.Car_Level18,
                new CarModel
                {
                    level = 18,
                    name = "Hong Qi c3",
                    diamondPrice = 45,
                    ability = 185,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 8
                }
            },
            {
                CarType.Car_Level19,
                new CarModel
                {
                    level = 19,
                    name = "Hong Qi g5",
                    diamondPrice = 55,
                    ability = 190,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime =Cars.firstDriftTime ,
                    giftCarLevel = 8
                }
            },
            {
                CarType.Car_Level20,
                new CarModel
                {
                    level = 20,
                    name = "Ford Mustang",
                    diamondPrice = 75,
                    ability = 195,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 9
                }
            },
            {
                CarType.Car_Level21,
                new CarModel
                {
                    level = 21,
                    name = "Ford Mustang-R",
                    diamondPrice = 95,
                    ability = 200,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 9
                }
            },
            {
                CarType.Car_Level22,
                new CarModel
                {
                    level = 22,
                    name = "Ford Business",
                    diamondPrice = 115,
                    ability = 205,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 10
                }
            },
            {
                CarType.Car_Level23,
                new CarModel
                {
                    level = 23,
                    name = "Ford Business-R",
                    diamondPrice = 145,
                    ability = 210,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 11
                }
            },
            {
                CarType.Car_Level24,
                new CarModel
                {
                    level = 24,
                    name = "BYD K8S",
                    diamondPrice = 175,
                    ability = 215,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 12
                }
            },
            {
                CarType.Car_Level25,
                new CarModel
                {
                    level = 25,
                    name = "BYD K9S-G",
                    diamondPrice = 205,
                    ability = 220,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 13
                }
            },
            {
                CarType.Car_Level26,
                new CarModel
                {
                    level = 26,
                    name = "Classic-Supreme",
                    diamondPrice = 245,
                    ability = 225,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 13
                }
            },
            {
                CarType.Car_Level27,
                new CarModel
                {
                    level = 27,
                    name = "Classic-Collection",
                    diamondPrice = 285,
                    ability = 230,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 14
                }
            },
            {
                CarType.Car_Level28,
                new CarModel
                {
                    level = 28,
                    name = "Mercedes M4",
                    diamondPrice = 325,
                    ability = 235,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 14
                }
            },
            {
                CarType.Car_Level29,
                new CarModel
                {
                    level = 29,
                    name = "Mercedes M4-R",
                    diamondPrice = 375,
                    ability = 240,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 15
                }
            },
            {
                CarType.Car_Level30,
                new CarModel
                {
                    level = 30,
                    name = "Muscle Car",
                    diamondPrice = 425,
                    ability = 245,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 16
                }
            },
            {
                CarType.Car_Level31,
                new CarModel
                {
                    level = 31,
                    name = "Muscle Car-R",
                    diamondPrice = 475,
                    ability = 250,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 17
                }
            },
            {
                CarType.Car_Level32,
                new CarModel
                {
                    level = 32,
                    name = "Ferrari981",
                    diamondPrice = 525,
                    ability = 255,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 18
                }
            },
            {
                CarType.Car_Level33,
                new CarModel
                {
                    level = 33,
                    name = "Ferrari983",
                    diamondPrice = 575,
                    ability = 260,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 19
                }
            },
            {
                CarType.Car_Level34,
                new CarModel
                {
                    level = 34,
                    name = "Ford G403",
                    diamondPrice = 625,
                    ability = 265,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 20
                }
            },
            {
                CarType.Car_Level35,
                new CarModel
                {
                    level = 35,
                    name = "Ford G404",
                    diamondPrice = 675,
                    ability = 270,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 21
                }
            },
            {
                CarType.Car_Level36,
                new CarModel
                {
                    level = 36,
                    name = "SGMW-S4",
                    diamondPrice = 725,
                    ability = 275,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 22
                }
            },
            {
                CarType.Car_Level37,
                new CarModel
                {
                    level = 37,
                    name = "SGMW-S8",
                    diamondPrice = 805,
                    ability = 280,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 23
                }
            },
            {
                CarType.Car_Level38,
                new CarModel
                {
                    level = 38,
                    name = "Lamborghini Gallardo6",
                    diamondPrice = 885,
                    ability = 285,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 24
                }
            },
            {
                CarType.Car_Level39,
                new CarModel
                {
                    level = 39,
                    name = "Lamborghini Gallardo9",
                    diamondPrice = 965,
                    ability = 290,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 25
                }
            },
            {
                CarType.Car_Level40,
                new CarModel
                {
                    level = 40,
                    name = "Chery QQ-R",
                    diamondPrice = 1045,
                    ability = 295,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 26
                }
            },
            {
                CarType.Car_Level41,
                new CarModel
                {
                    level = 41,
                    name = "Mercedes-luxury",
                    diamondPrice = 1125,
                    ability = 300,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 27
                }
            },
            {
                CarType.Car_Level42,
                new CarModel
                {
                    level = 42,
                    name = "Mercedes-Collection",
                    diamondPrice = 1205,
                    ability = 305,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 28
                }
            },
            {
                CarType.Car_Level43,
                new CarModel
                {
                    level = 43,
                    name = "Sigart",
                    diamondPrice = 1285,
                    ability = 310,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 29
                }
            },
            {
                CarType.Car_Level44,
                new CarModel
                {
                    level = 44,
                    name = "Sigart-R",
                    diamondPrice = 1385,
                    ability = 315,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime =Cars.firstDriftTime ,
                    giftCarLevel = 30
                }
            },
            {
                CarType.Car_Level45,
                new CarModel
                {
                    level = 45,
                    name = "McLaren",
                    diamondPrice = 1485,
                    ability = 320,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 31
                }
            },
            {
                CarType.Car_Level46,
                new CarModel
                {
                    level = 46,
                    name = "McLaren-R",
                    diamondPrice = 1585,
                    ability = 325,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 32
                }
            },
            {
                CarType.Car_Level47,
                new CarModel
                {
                    level = 47,
                    name = "Lamborghini Gallardo-s",
                    diamondPrice = 1685,
                    ability = 330,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 33
                }
            },
            {
                CarType.Car_Level48,
                new CarModel
                {
                    level = 48,
                    name = "Lamborghini Gallardo-R",
                    diamondPrice = 1785,
                    ability = 335,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 34
                }
            },
            {
                CarType.Car_Level49,
                new CarModel
                {
                    level = 49,
                    name = "Ferrari Enzo",
                    diamondPrice = 1885,
                    ability = 340,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 35
                }
            },
            {
                CarType.Car_Level50,
                new CarModel
                {
                    level = 50,
                    name = "Ferrari Enzo-R",
                    diamondPrice = 1985,
                    ability = 345,
                    speed = Cars.mProduceCarTime,
                    driftSpeed = 22,
                    driftTime = Cars.firstDriftTime,
                    giftCarLevel = 36
                }
            }
        };


        #region 车辆速度以及漂移参数
        /// <summary>
        /// Level-tiered speed computed from the key alone. It is never written into CarModel.speed,
        /// which keeps the flat base.
        /// </summary>
        public static float GetSpeed(CarType type)
        {
            // Bounds are tested from the lowest up and the first match wins: keys up to Car_Level5
            // give 20, up to Car_Level10 give 22, up to Car_Level20 give 22.5, and anything after
            // gives 23. The comparisons follow the numeric order of the CarType values.
            if (type <= CarType.Car_Level5) return Cars.mProduceCarTime;
            else if (type <= CarType.Car_Level10) return Cars.mProduceCarTime + 2;
            else if (type <= CarType.Car_Level20) return Cars.mProduceCarTime + 2.5f;
            else return Cars.mProduceCarTime + 3;
        }
        /// <summary>
        /// Level-tiered drift speed with wider bands than GetSpeed, topping out 5 above the base.
        /// </summary>
        public static float GetDriftSpeed(CarType type)
        {
            // Keys up to Car_Level10 get 22, the same as the flat driftSpeed in the table. Keys up
            // to Car_Level30 get 24, and all later keys get 25.
            if (type <= CarType.Car_Level10) return Cars.mProduceCarTime + 2;
            else if (type <= CarType.Car_Level30) return Cars.mProduceCarTime + 4;
            else return Cars.mProduceCarTime + 5;
        }

        /// <summary>
        /// Drift duration stored in every table entry and the starting point that GetDriftTime
        /// counts down from. Because it is a const, the table initializer above can read it even
        /// though it is declared further down the class.
        /// </summary>
        private const float firstDriftTime = 1.15f;
        /// <summary>
        /// Drift time that shrinks as the enum value grows, unlike the flat driftTime stored in
        /// each entry.
        /// </summary>
        public static float GetDriftTime(CarType type)
        {
            // Subtracts 0.01 per unit of the enum's integer value: a value of 10 gives 1.15 − 0.10
            // = 1.05 and a value of 50 gives 0.65. No floor is applied, so the result would reach
            // zero at a value of 115.
            return firstDriftTime - (int)type * 0.01f;
        }
        #endregion

        /// <summary>
        /// 每台车子的金币生产时间
        /// </summary>
        public static List<float> CarProduceCoinTime = new List<float>
        {
			0,
			5,
			mProduceTime + 1.95f,
			mProduceTime + 1.9f,
			mProduceTime + 1.85f,
			mProduceTime + 1.8f,
			mProduceTime + 1.75f,
			mProduceTime + 1.7f,
			mProduceTime + 1.65f,
			mProduceTime + 1.6f,
			mProduceTime + 1.55f,
			mProduceTime + 1.5f,
			mProduceTime + 1.45f,
			mProduceTime + 1.4f,
			mProduceTime + 1.35f,
			mProduceTime + 1.3f,
			mProduceTime + 1.25f,
			mProduceTime + 1.2f,
			mProduceTime + 1.15f,
			mProduceTime + 1.1f,
			mProduceTime + 1.05f,
			mProduceTime + 1,
			mProduceTime + 0.95f,
			mProduceTime + 0.9f,
			mProduceTime + 0.85f,
			mProduceTime + 0.8f,
			mProduceTime + 0.75f,
			mProduceTime + 0.7f,
			mProduceTime + 0.65f,
			mProduceTime + 0.6f,
			mProduceTime + 0.55f,
			mProduceTime + 0.5f,
			mProduceTime + 0.45f,
			mProduceTime + 0.4f,
			mProduceTime + 0.35f,
			mProduceTime + 0.3f,
			mProduceTime + 0.25f,
			mProduceTime + 0.2f,
			mProduceTime + 0.15f,
			mProduceTime + 0.1f,
			mProduceTime + 0.05f,
			mProduceTime,
			mProduceTime - 0.05f,
			mProduceTime - 0.1f,
			mProduceTime - 0.15f,
			mProduceTime - 0.2f,
			mProduceTime - 0.25f,
			mProduceTime - 0.3f,
			mProduceTime - 0.35f,
			mProduceTime - 0.4f,
			mProduceTime - 0.45f,
        };
    }

    /// <summary>
    /// 车辆数据模型类
    /// </summary>
    public class CarModel
    {
        /// <summary>
        /// Lookups in CarsManager go by the CarType key or the level field, not by this name.
        /// </summary>
        public string name;
        /// <summary>
        /// Base purchase price before purchase-count multipliers. The table sets it to 100 for
        /// level 1 and CarsManager.Init writes it for every higher level. The multiplied current
        /// price lives separately in CarsManager.mLatestCarPrice, so this field stays the base.
        /// </summary>
        public BigInt price;
        /// <summary>
        /// Left unset by the table and filled by Init for every level. The values roughly double
        /// per level, so by level 50 they are far beyond the int range.
        /// </summary>
        public BigInt produce;
        /// <summary>
        /// Rises by 5 per level in the table, from 100 at level 1 to 345 at level 50 (95 + 5 ×
        /// level).
        /// </summary>
        public int ability;
        /// <summary>
        /// Level number matching the number in the CarType key. Init decides how to derive price
        /// and produce from this field, and GetCarModel matches on it, not on the key.
        /// </summary>
        public int level;
        /// <summary>
        /// Never decreases along the table: it is 1 for levels 1 to 5 and climbs to 36 at level 50.
        /// </summary>
        public int giftCarLevel;
        /// <summary>
        /// Diamond cost: 0 for levels 1 and 2, then rising steadily to 1985 at level 50.
        /// </summary>
        public int diamondPrice;
        /// <summary>
        /// Holds the flat mProduceCarTime in every entry; the level-tiered value comes from
        /// Cars.GetSpeed instead.
        /// </summary>
        public float speed;
        /// <summary>
        /// 22 in every entry, while Cars.GetDriftSpeed returns a tiered value.
        /// </summary>
        public float driftSpeed;
        /// <summary>
        /// 1.15 in every entry, while Cars.GetDriftTime computes a value that shrinks per level.
        /// </summary>
        public float driftTime;
    }

}
