/*
 * Returns any car object that leaves this trigger to the shared car pool, under the main pool
 * parent.
 */
using UnityEngine;

namespace RoadCar.Sprite
{
    /// <summary>
    /// 道路清除
    /// </summary>
    public class RoadClearCtrl : MonoBehaviour
    {

        void OnTriggerExit2D(Collider2D other)
        {
            if (other.gameObject.name.Contains("CarModel"))
            {
                RoadCarPooler.roadCarPool.Free(other.gameObject, GameMainCtrl.instance.carPoolParent);
            }
        }
    }
}
