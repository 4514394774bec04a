/*
 * Editor helper whose context-menu action logs the current time stamp from TimeManager.
 */
using UnityEngine;
using DG.Tweening;

namespace MELDENEX.ElegantCar{
	public class TestCar : MonoBehaviour {

		// Use this for initialization
		void Start() {
		}
		
		// Update is called once per frame
		void Update() {
		}


		[ContextMenu("ShowVers")]
		public void Test(){
			Debug.Log(TimeManager.Instance.DateTimeToStamp(System.DateTime.Now));
		}

		/// <summary>
		/// Sets Car_Level2 to mPrimalyPrice and each higher level to the running price times
		/// mPriceUp, then logs every price. The chain follows the dictionary's enumeration order,
		/// so level 3 becomes P times u and level 4 becomes P times u squared only when levels come
		/// in ascending order.
		/// </summary>
		void Init(){
			BigInt midPrice = new BigInt(Cars.mPrimalyPrice);
			foreach(var k in Cars.CarsModelData){
				if(k.Value.level == (int)CarType.Car_Level2)
					k.Value.price = midPrice;
				if(k.Value.level > (int)CarType.Car_Level2){
					k.Value.price = midPrice * Cars.mPriceUp;
					midPrice *= Cars.mPriceUp;
				}
			}

			foreach(var k in Cars.CarsModelData){
				Debug.Log(k.Key + ": " + k.Value.price.GetShowNum());
			}
		}

	}
}
