/*
 * Sends the tutorial hint index mIndex on the UI channel when something enters this trigger, but
 * only while the player is on game level 1.
 */
using G_Engine;
using UnityEngine;

namespace MELDENEX.ElegantCar
{
    public class ToturialCollider : MonoBehaviour
    {

        //教程碰撞盒触发后的提示索引
        public int mIndex;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        private void OnTriggerEnter(Collider other)
        {
            if (PlayerInfoManager.Instance.playerInfo.gameLevel == 1)
            {
                G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnToturialColliderEventName, mIndex);
            }
        }
    }
}
