/*
 * Controls the whole scene and is reached through a static singleton. Awake creates the car pool,
 * builds either the tutorial road (saved level 0) or the saved level's road, then starts or stops
 * music. It holds the current RoadCtrl and the IsGame flag that cars and panels read to know
 * whether play is running. Panels open through it with an elastic iTween pop. GoNextLevel destroys
 * the old road objects and builds a new prefab picked from the level. Road data past level 60 is
 * computed from the level and a reused table entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RoadCar.Sprite;

using static SDK.Scripts.App.GameSDK;
using SDK.Scripts.Plat;
using FrameWork.Scripts.Module;

namespace RoadCar.Sprite
    {

    public class GameMainCtrl : MonoBehaviour
    {

        /// <summary>
        /// Indexed by level % 11 in CreatorRoad.
        /// </summary>
        public GameObject[] roadPrefabs;
        public Transform roadParent;
        public Transform carPoolParent;
        public GameObject carPrefab;
        public WinPanelCtrl winPanelSprite;
        public FailPanelCtrl failPanelSprite;
        public NormalStartPanelCtrl normanPanelSprite;
        public GameMainProgressCtrl progressCtrl;
        public ContinuePanelCtrl continueCtrl;
        public GameObject NewPlayerObj;
        public Ef_FadeInOut shakeOutInt;
        /// <summary>
        /// The road built by the last CreatorRoad call. In the tutorial it stays unset until
        /// GoNextLevel.
        /// </summary>
        private RoadCtrl curRoadSprite;
        protected static GameMainCtrl s_Instance;
        private bool _isGame = false;
        private int _overGamePoint;
        public static GameMainCtrl instance
        {
            get { return s_Instance; }
        }

        public int OverGamePoint
        {
            get
            {
                return _overGamePoint;
            }

            set
            {
                _overGamePoint = value;
            }
        }

        public void OnShowWinPanel(int winMoney)
        {
            // ScaleFrom plays the panel from 0.75 up to its current scale with an elastic ease;
            // the other panels open the same way.
            iTween.ScaleFrom(winPanelSprite.gameObject, iTween.Hash("scale", new Vector3(0.75f, 0.75f, 1f), "time", 0.85f, "easetype", "easeOutElastic"));
            SoundManager.GetInstance().PlayerOnShot(SoundManager.GetInstance().winSound, false);
            winPanelSprite.gameObject.SetActive(true);
            winPanelSprite.SetMoney(winMoney);
        }

        public void OpenContinuePanel()
        {
            iTween.ScaleFrom(continueCtrl.gameObject, iTween.Hash("scale", new Vector3(0.75f, 0.75f, 1f), "time", 0.85f, "easetype", "easeOutElastic"));
            continueCtrl.gameObject.SetActive(true);
            continueCtrl.OnStartDownTime();
        }

        public void OnShowFailPanel()
        {
            iTween.ScaleFrom(failPanelSprite.gameObject, iTween.Hash("scale", new Vector3(0.75f, 0.75f, 1f), "time", 0.85f, "easetype", "easeOutElastic"));
            SoundManager.GetInstance().PlayerOnShot(SoundManager.GetInstance().lassSound, false);
            failPanelSprite.gameObject.SetActive(true);
            // The reward shown on the fail panel is the road's current point total.
            failPanelSprite.SetMoney(curRoadSprite.CurPoint);
        }

        public void AddProgressValue(int curPoint,int paramPoint)
        {
            progressCtrl.AddProgressBar(curPoint,paramPoint);
        }

        public void ShakeEfInOut() {
            shakeOutInt.gameObject.SetActive(true);
            shakeOutInt.FadeInAutoOut(0f,0.35f,0.2f);
            StopCoroutine("ShakeOut");
            StartCoroutine("ShakeOut");
        }

        IEnumerator ShakeOut() {
            yield return new WaitForSeconds(0.8f);
            shakeOutInt.gameObject.SetActive(false);
        }


        /// <summary>
        /// False until a start panel sets it. CarCtrl clears it on a crash, and it gates StopMove,
        /// the crash effects and tutorial car movement.
        /// </summary>
        public bool IsGame
        {
            get
            {
                return _isGame;
            }

            set
            {
                _isGame = value;
            }
        }

        private void Awake()
        {
            AdManager.ReqShowAdvertismentType("4.2.8.9", 700004);
            Input.multiTouchEnabled = true;
            s_Instance = this;
            // The pool is created before any road is built, since roads spawn cars from it.
            RoadCarPooler.roadCarPool = new Pooler(carPrefab, 0, carPoolParent);
            int level = LocalData.GetLevelInt();
            // Saved level 0 runs the tutorial, which sends no start report here.
            if(level == 0)
            {
                CreatorNewPlayer();
            }
            else
            {
                ModuleMgr.Module<GFW_Report>().SendGameCustomEvent(level, GFW_Report.ReportGameStyle.Start, GFW_Report.ReportGameId.RoadGame);
               CreatorRoad(level);
            }
            if (PrefsData.BgMusic) {
                SoundManager.GetInstance().PlayBgm(0.5f);
            }
            else {
                SoundManager.GetInstance().StopBgm();
               SoundManager.GetInstance().StopOtherAudio();
            }
        }

        public void ShowDownSpeed() {
            curRoadSprite.ShowDownCurCar();
        }

        /// <summary>
        /// The raised level is saved before the new road is built, so a reload also opens the new
        /// level. Cars are cleared before every child of roadParent is destroyed, including the
        /// tutorial object.
        /// </summary>
        public void GoNextLevel()
        {
            int level = LocalData.GetLevelInt() + 1;
            LocalData.SetLevelInt(level);
            if (curRoadSprite != null)
            {
                curRoadSprite.ClearAllCar();
            }

            for (int a = roadParent.childCount - 1; a >= 0; a--)
            {
                Destroy(roadParent.GetChild(a).gameObject);
            }
            CreatorRoad(level);
        }

        /// <summary>
        /// Used after a fail: cars are cleared, the cooldown is reset, and points and progress go
        /// back to zero. AliveCurRoad, used on continue, keeps the points.
        /// </summary>
        public void ClearCurRoad() {
            curRoadSprite.ClearAllCar();
            curRoadSprite.SetCdTime();
            curRoadSprite.CurPoint = 0;
            progressCtrl.ResetProgress();
        }

        public void AliveCurRoad() {
            curRoadSprite.ClearAllCar();
            curRoadSprite.SetCdTime();
        }

        void CreatorRoad(int level)
        {
            // Prefabs repeat every 11 levels; level 12 uses prefab 1. curRoadSprite is assigned
            // even if the prefab has no RoadCtrl.
            int index = level % 11;
            GameObject roadObj = Instantiate(roadPrefabs[index]);
            roadObj.transform.SetParent(roadParent, false);
            roadObj.transform.localPosition = Vector3.zero;
            roadObj.transform.localEulerAngles = Vector3.zero;
            RoadCtrl roadCtrl = roadObj.GetComponent<RoadCtrl>();
            curRoadSprite = roadCtrl;
            if (roadCtrl != null)
            {
                RoadDataModel dataRoad = GetRoadDataModel(level);
                if (dataRoad != null)
                {
                    roadCtrl.OnInit(dataRoad);

                    progressCtrl.ReStartGame(level, dataRoad.overpoint);
                }
            }
        }

        /// <summary>
        /// Levels up to 60 read the table directly. Above 60, overpoint is index²/4 + 10·index in
        /// integer math: level 61 gives 3721/4 = 930, plus 610, so 1540, and levellow = 1540/25 =
        /// 61.
        /// </summary>
        private RoadDataModel GetRoadDataModel(int index)
        {
            if (index <= 60)
            {
                return DataManager.RoadDataDic[index];
            }
            else
            {
                int overpoint = (index * index) / 4 + 10 * index;
                // Wraps the level into 1..60 by repeatedly subtracting 60: 61 becomes 1, 120
                // becomes 60, 121 becomes 1.
                while(index > 60)
                {
                    index -= 60;
                }
                var roadData = DataManager.RoadDataDic[index];
                // Speed, cooldown randomness and rate are fixed at 260, 80 and 5 for every level
                // above 60.
                roadData.roadspeed = 260;
                roadData.overpoint = overpoint;
                roadData.cdrandom = 80;
                roadData.ratenum = 5;
                 roadData.levellow = overpoint /25;
                return roadData;
            }
        }

        private void CreatorNewPlayer()
        {
            GameObject roadObj = Instantiate(NewPlayerObj);
            roadObj.transform.SetParent(roadParent, false);
            roadObj.transform.localPosition = Vector3.zero;
            roadObj.transform.localEulerAngles = Vector3.zero;
        }
    }
}
