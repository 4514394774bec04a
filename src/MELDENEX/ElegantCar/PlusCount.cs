/*
 * Multiplier badge that updates each frame. While either boost timer has seconds left, it shows
 * "X" plus plusTimes and shows the effect only during the X5 boost. Once both timers reach zero,
 * it deactivates its own GameObject and stays hidden until something enables it again.
 */
using DG.Tweening;
using SCREEN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace MELDENEX.ElegantCar
{
	public class PlusCount : MonoBehaviour
	{
		public Text plusNum;
		public GameObject mEffects;

		// Use this for initialization
		void Start()
		{
		}

		// Update is called once per frame
		void Update()
		{
			if (PlayerInfoManager.Instance.playerInfo.leftPlusCoinsSeconds > 0 || PlayerInfoManager.Instance.playerInfo.leftX5CoinsSeconds > 0)
			{
				if (PlayerInfoManager.Instance.playerInfo.leftX5CoinsSeconds <= 0)
				{
					mEffects.SetActive(false);
				}
				else
				{
					mEffects.SetActive(true);
				}
				plusNum.text = "X" + PlayerInfoManager.Instance.playerInfo.plusTimes.ToString();
			}
			else
			{		
				mEffects.SetActive(false);
				this.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Turns the effect on for a multiplier of 5 or more; the next Update then sets it by the
		/// X5 timer.
		/// </summary>
		public void OnEnable(){
			if (PlayerInfoManager.Instance.playerInfo.plusTimes >= 5)
			{
				mEffects.SetActive(true);
			}

		}
	}
}
