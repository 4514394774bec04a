/*
 * Shows one car in the carousel: Init picks the car and shadow sprites from CarsManager and, when
 * the car's enum value is above the player's currentLevel, darkens the car and shows the lock
 * icon; Refresh and LightCar undo that once the level is reached.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace MELDENEX.ElegantCar
{
    public class CarItem : MonoBehaviour
    {
        private CarType mCarType;
        private int mIndex;
        public GameObject lockIcon;
        public Image carImage;
        public Image carShadowImage;
		
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}

        public void Init(int index,CarType type)
        {
            mCarType = type;
            mIndex = index;
            // Cars unlock by enum value: a car whose value is at most currentLevel counts as
            // unlocked.
            if ((int)mCarType > PlayerInfoManager.Instance.playerInfo.currentLevel)
            {
                carImage.color = new Color(0.05f, 0.05f, 0.05f, 1f);
                lockIcon.SetActive(true);
            }

            carImage.overrideSprite = CarsManager.Instance.GetCarSprite(type);
            carImage.SetNativeSize();
            carShadowImage.overrideSprite = CarsManager.Instance.GetCarShadowSprite(type);
            carShadowImage.SetNativeSize();
        }

        public void LightCar()
        {
            carImage.color = new Color(1f, 1f, 1f, 1f);
            lockIcon.SetActive(false);
        }

        public void Refresh()
        {
            // Refresh only ever lights a car; it never darkens one again.
            if ((int)mCarType <= PlayerInfoManager.Instance.playerInfo.currentLevel)
            {
                LightCar();
            }
        }

    }
}
