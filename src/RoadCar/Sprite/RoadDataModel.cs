/*
 * Holds one level row as an IDataModel: ids, required score, spawn and road speed, difficulty
 * level and ratenum.
 */
namespace RoadCar.Sprite
{
    public class RoadDataModel : IDataModel
    {
        public RoadDataModel()
        {
        }

        /// <summary>
        /// 1.关卡ID
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 2.关卡名称
        /// </summary>
        public int roadnameid { get; set; }
        /// <summary>
        /// 3.关卡所需分数
        /// </summary>
        public int overpoint { get; set; }
        /// <summary>
        /// 4.创建速度
        /// </summary>
        public int cdrandom { get; set; }
        /// <summary>
        /// 5.关卡速度
        /// </summary>
        public int roadspeed { get; set; }
        /// <summary>
        /// 6.难度等级
        /// </summary>
        public int levellow { get; set; }
        public int ratenum { get; set; }

        /// <summary>
        /// Joins the seven fields in declaration order, separated by commas, inside the same
        /// "[CarDataModel=" prefix and closing bracket that the car model uses.
        /// </summary>
        public override string ToString()
        {
            string result = "";
            result += "[CarDataModel=";
            result += id + ",";
            result += roadnameid + ",";
            result += overpoint + ",";
            result += cdrandom + ",";
            result += roadspeed + ",";
            result += levellow + ",";
            result += ratenum;
            result += "]";
            return result;
        }

    }



}
