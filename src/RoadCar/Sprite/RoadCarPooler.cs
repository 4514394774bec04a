namespace RoadCar.Sprite
{
    /// <summary>
    /// 汽车对象池数据类
    /// </summary>
    public class RoadCarPooler
    {
        /// <summary>
        /// Shared car pool, expected to be assigned before any spawner calls Get.
        /// </summary>
        public static Pooler roadCarPool;//汽车
        public bool isPremium;
    }
}
