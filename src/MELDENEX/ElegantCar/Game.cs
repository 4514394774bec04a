/*
 * Runs one play session of a level. Each frame while the car is in game, it turns the car's
 * position into a whole-number progress percentage and broadcasts it. On death it chooses between
 * offering a revive and reporting failure. On a pass it saves the next level number, rebuilds the
 * scene and resets the car, and it forwards start and revive requests to MainCar. Other scripts
 * reach it through Instance, which looks up the GameObject named "Game" once and caches its
 * component.
 */
using UnityEngine;
using System.Collections;
using G_Engine;
using SCREEN.UI;

namespace MELDENEX.ElegantCar
{
    public class Game : MonoBehaviour
    {
        private static Game _instance;

        public static Game Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = GameObject.Find("Game").GetComponent<Game>();
                }
                return _instance;
            }
        }

        public int reviveTimes = 0;

        readonly int maxReviveTimes = 2;
        private int progress = 0;
        public bool StopProgress = false;

        public MainCar car;

        void Start()
        {
            ScreenManager.Instance.PushScreen(Screens.FrontScreen);
        }

        void Update()
        {
            if (car.CarState == CarState.Ingame)
            {
                AcculateProgress();
            }
        }

        void AcculateProgress()
        {
            if (StopProgress)
            {
                return;
            }
            // Progress is the distance covered along both axes divided by the level's length plus
            // width, floored to a whole percent. For example, z 30 and x 20 on a level 80 long and
            // 20 wide gives 50 / 100 * 100 = 50.
            progress = Mathf.FloorToInt((car.transform.localPosition.z + car.transform.localPosition.x) / (CarSceneManager.Instance.Length +
                CarSceneManager.Instance.Width) * 100);

            G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnProgressEventName, progress);
        }

        public void Die()
        {

            // A revive is offered only past 40 percent and while fewer than maxReviveTimes (2)
            // deaths have happened. Because reviveTimes grows on every death, even those below 40
            // percent, the third death in a run always reports failure.
            if (progress > 40 && reviveTimes < maxReviveTimes)
            {
                G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnReviveEventName);
            }
            else
            {
                G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnFailedEventName);
            }
            AudioManager.Instance.PlayAudio2D(Audios.ResultType, Audios.Failed, false);

            StopProgress = true;
            reviveTimes++;
            car.PauseGame();
        }

        public void ResetGame()
        {
            reviveTimes = 0;
            progress = 0;
            StopProgress = false;
            car.ResetCar();
        }

        public void ShowSuccessUI()
        {
            AudioManager.Instance.PlayAudio2D(Audios.ResultType, Audios.Pass, false);

            StartCoroutine("DelaySuccess");
        }

        IEnumerator DelaySuccess()
        {
            yield return new WaitForSeconds(0);
            G_EventHandler.SendEvent(G_EventChannel.UI, EventsName.OnSuccessEventName);
        }

        public void PassGame()
        {
            if (PlayerInfoManager.Instance.playerInfo.hasFinishedLevelToturial == false)
            {
                PlayerInfoManager.Instance.playerInfo.hasFinishedLevelToturial = true;
                PlayerInfoManager.Instance.SaveData();
            }
            // The level number is capped at the number of level configs, so passing the last level
            // replays it; with 10 configs, level 10 stays 10.
            if (PlayerInfoManager.Instance.playerInfo.gameLevel < LevelManager.Instance.levelConfigDic.Count)
            {
                PlayerInfoManager.Instance.playerInfo.gameLevel += 1;
            }
            else
            {
                PlayerInfoManager.Instance.playerInfo.gameLevel = LevelManager.Instance.levelConfigDic.Count;
            }

            PlayerInfoManager.Instance.SaveData();
            RemoveGame();
            CarSceneManager.Instance.CreatLevel(PlayerInfoManager.Instance.playerInfo.gameLevel);
            GameOver();
        }

        public void RemoveGame()
        {
            CarSceneManager.Instance.RemoveScene();
        }

        public void StartGame()
        {
            car.StartGame();
        }

        public void GameOver()
        {
            ResetGame();
        }

        public void ReviveGame()
        {
            StopProgress = false;
            car.Revive();
        }

        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
            }
        }
    }
}
