/*
 * Groups the tutorial cars. SetCarStop passes one move flag to every car, while SetCar2Move starts
 * only the car at index 1, so the array needs at least two entries.
 */
using UnityEngine;
using RoadCar.Sprite;

namespace RoadCar.Sprite
{
    public class NewPlayerCenter : MonoBehaviour
    {
        public NewPlayerCtrl[] carPlayers;

        public void SetCarStop(bool move)
        {
            for(int a = 0;a < carPlayers.Length;a++)
            {
                carPlayers[a].SetCarStop(move);
            }
        }

        public void SetCar2Move()
        {
            carPlayers[1].SetCarStop(true);
        }
    }
}
