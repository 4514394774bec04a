/*
 * Opens the main config panel on each frame Escape goes down.
 */
using UnityEngine;

public class BackCtrl : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameMainCtrl.instance.OpenConfigPanel();
        }
    }
}
