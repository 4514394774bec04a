/*
 * Holds one row of car data as a plain IDataModel with settable properties. The collider and
 * effect offsets are kept as strings, and everything else is an integer: id, name id, price, mass,
 * speed, style and value.
 */
namespace RoadCar.Sprite
{
    public class RoadCarModel : IDataModel
    {
        public RoadCarModel()
        {
        }

        /// <summary>
        /// 1.车辆ID
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 2.车辆名字
        /// </summary>
        public int carnameid { get; set; }
        /// <summary>
        /// 3.车辆价格
        /// </summary>
        public int price { get; set; }
        /// <summary>
        /// 4.碰撞体X
        /// </summary>
        public string colliderx { get; set; }
        /// <summary>
        /// 5.碰撞体Y
        /// </summary>
        public string collidery { get; set; }
        /// <summary>
        /// 6.特效偏移X
        /// </summary>
        public string offectx { get; set; }
        /// <summary>
        /// 7.特效偏移Y
        /// </summary>
        public string offecty { get; set; }
        /// <summary>
        /// 8.质量
        /// </summary>
        public int mass { get; set; }
        /// <summary>
        /// 9.速度
        /// </summary>
        public int speed { get; set; }
        /// <summary>
        /// 10.样式
        /// </summary>
        public int style { get; set; }
        /// <summary>
        /// 11.价值
        /// </summary>
        public int carvalue { get; set; }

        /// <summary>
        /// Joins the eleven fields in declaration order, separated by commas, between
        /// "[CarDataModel=" and "]". A null string field is appended as empty, so the comma count
        /// stays fixed. For example, id 3 starts the text as "[CarDataModel=3,".
        /// </summary>
        public override string ToString()
        {
            string result = "";
            result += "[CarDataModel=";
            result += id + ",";
            result += carnameid + ",";
            result += price + ",";
            result += colliderx + ",";
            result += collidery + ",";
            result += offectx + ",";
            result += offecty + ",";
            result += mass + ",";
            result += speed + ",";
            result += style + ",";
            result += carvalue;
            result += "]";
            return result;
        }
    }
}
