/*
 * Opens the quit-game prompt through TopControl on the frame Escape, which is also the Android
 * back key, is pressed.
 */
using UnityEngine;

namespace RoadCar.Sprite
{
    public class BackCtrl : MonoBehaviour {
        void Update()
        {
            if(Input.GetKeyDown (KeyCode .Escape))
            {
                TopControl.instance.OpenQuitGame();
            }
        }
    }
}
