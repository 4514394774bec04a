/*
 * Runs one round of the parking game. A random car from the stored list spawns on a parent that
 * tweens in, then this object drives forward while the player holds the mouse to brake and physics
 * pushes the car sideways. Releasing, or holding too long, stops driving, and 0.6 s later
 * OnInstaceCar judges the stop by position and angles, paying money or sending in the police car.
 * isStop, isClick and inputTime are shared by Update, FixedUpdate and the tween callbacks, and
 * ReStart resets them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarControl : MonoBehaviour
{
  
    public TrackManager trackManager;
    /// <summary>
    /// Prefabs indexed directly by car id, so every id in the stored car list must be a valid index
    /// here.
    /// </summary>
    public GameObject[] npcCars;
    public GameObject carParent;//小车上跳父物体
    /// <summary>
    /// Judged cars are reparented here; its children are destroyed each time a new track segment is
    /// reached and on ReStart.
    /// </summary>
    public Transform stopSuccessCar;
    public GameObject policeCar;
    public GameMainCtrl gameMianCtrl;

    /// <summary>
    /// True while driving: set by CompleteCtrl when the car arrives, cleared by OnButtonUp and
    /// MovePoliceCar. Update does nothing while it is false.
    /// </summary>
    private bool isStop = false;
    /// <summary>
    /// Forward speed in units per second, set from the car's speed level on each spawn and decayed
    /// by FixedUpdate while braking.
    /// </summary>
    private float speed = 120.0f;
    /// <summary>
    /// Set once the brake has been held 0.1 s, or every frame on the guide path; FixedUpdate brakes
    /// and pushes only while both this and isStop are true.
    /// </summary>
    private bool isClick = false;
    private int curCarid = 1;
    private GameObject carNpcObj;
    /// <summary>
    /// Lets OnPlayAnimation start the shake only once until StopShakeCar sets it back 0.4 s later.
    /// </summary>
    private bool isClose = true;
    /// <summary>
    /// Sign and scale of the sideways push: 1 or -1.2, chosen from what the track reports for the
    /// car's z.
    /// </summary>
    private float leftOrRight = 1;
    private Rigidbody carRigidBody;
    private bool isDead = false;

    /// <summary>
    /// Index of the last 396-unit track segment reached.
    /// </summary>
    private int curIndex = 0;
    /// <summary>
    /// Seconds the brake has been held in the current press.
    /// </summary>
    private float inputTime = 0.0f;

    void Start()
    {
        OnInstaceCar();
    }

    public void SetDead(bool paramDead)
    {
        isDead = paramDead;
    }

    public void SetStop(bool paramStop)
    {
        isStop = paramStop;
    }

    private void FailStopCar(int carTypeId)
    {
        TrackManager.instance.SetIsStartGame(false);

        // Shows tip carTypeId at the car with no money and brings in the police car; carNpcObj
        // must not be null here.
        gameMianCtrl.OnShowCarTips(carTypeId, carNpcObj.transform.position, 0);
        MovePoliceCar();
    }

    private void OnPlayAnimation()
    {
        if (isClose)
        {
            isClose = false;
            Animator carAnimation = carParent.GetComponent<Animator>();
            carAnimation.enabled = true;
            carAnimation.Play(0);
            // Restarting StopShakeCar means the animator is switched off and smoke hidden 0.4 s
            // after the latest shake.
            StopCoroutine("StopShakeCar");
            StartCoroutine("StopShakeCar");
        }
    }

    private IEnumerator StopShakeCar()
    {
        yield return new WaitForSeconds(0.4f);
        Animator carAnimation = carParent.GetComponent<Animator>();
        carAnimation.enabled = false;
        isClose = true;
        if (carNpcObj != null)
        {
            DriveCarCtrl driveCarCtrl = carNpcObj.GetComponent<DriveCarCtrl>();
            if (driveCarCtrl != null)
            {
                driveCarCtrl.OnShowSmoke(false);
            }
        }
    }

    private void OnInstaceCar(bool isSuccessAdd = false)
    {
        if (carNpcObj != null)
        {
            // The car is moved under stopSuccessCar before any verdict. On a failure return
            // carNpcObj stays set, so ReStart destroys it.
            carNpcObj.transform.parent = stopSuccessCar;
        
            // Verdict by world x: |x| under 23.3, or isDead, fails with tip 3; |x| over 30 fails
            // with tip 2. Only 23.3–30 can succeed, and only on the delayed call with
            // isSuccessAdd. Example: x = -25 passes on to the angle checks, x = 31 fails with tip
            // 2.
            if (Mathf.Abs(carNpcObj.transform.position.x) < 23.3f || isDead)
            {
                FailStopCar(3);
                return;
            }
            else if (Mathf.Abs(carNpcObj.transform.position.x) > 30 || isDead)
            {
                TrackManager.instance.SetIsStartGame(false);
                gameMianCtrl.OnShowCarTips(2, carNpcObj.transform.position, 0);
                MovePoliceCar();
                return;
            }
            else if (isSuccessAdd)
            {
                // A car whose x angle is outside the upright ranges in isTuanRight, or whose local
                // y is 1 or more, fails with tip 4 after gravity is switched off.
                if (isTuanRight(carNpcObj.transform.localEulerAngles.x) || carNpcObj.transform.localPosition.y >= 1)
                {
                    if (carRigidBody != null)
                    {
                        carRigidBody.useGravity = false;
                    }
                    FailStopCar(4);
                    return;
                }
                else
                {
                    bool isCanShow = false;
                    // The reward is the stored money for the current car id; int.Parse throws on
                    // non-numeric text.
                    int carMoney = int.Parse(PrefsData.GetCarMoney("PlayerAllCar", curCarid.ToString()));
                    // Counts as straight when y rotation is within 3 degrees of 90 or 270: y = 268
                    // gives |268 % 180 - 90| = |88 - 90| = 2, which passes. A straight car at a
                    // perfect z earns double with tip 0; any other stop gets tip -1 and single
                    // money.
                    if (Mathf.Abs(Mathf.Abs(carNpcObj.transform.localEulerAngles.y) % 180 - 90) <= 3)
                    {
                        if (TrackManager.instance.isPerfect(carNpcObj.transform.position.z))
                        {
                            //完美驻车
                            gameMianCtrl.OnShowCarTips(0, carNpcObj.transform.position, carMoney);
                            gameMianCtrl.OnAddMoney(carMoney * 2, out isCanShow);
                        }
                        else
                        {
                            //肉眼角度
                            gameMianCtrl.OnShowCarTips(-1, carNpcObj.transform.position, carMoney);
                            gameMianCtrl.OnAddMoney(carMoney, out isCanShow);
                        }
                    }
                    else
                    {
                        //肉眼角度
                        gameMianCtrl.OnShowCarTips(-1, carNpcObj.transform.position, carMoney);
                        gameMianCtrl.OnAddMoney(carMoney, out isCanShow);
                    }
                    // OnSetCar overwrites the value from OnAddMoney. When it returns true the
                    // method exits before the sound, carNpcObj stays set and no new car is
                    // spawned.
                    gameMianCtrl.OnSetCar(out isCanShow);

                    DriveCarCtrl driveCarCtrl = carNpcObj.GetComponent<DriveCarCtrl>();
                    if (driveCarCtrl != null)
                    {
                        driveCarCtrl.OnScaleWhite();
                    }
                    if(isCanShow)
                    {
                        return;
                    }
                    //音效：每次驻车成功都会播放的   慢慢的脆音
                    SoundManager.GetInstance().PlayerOnShot(SoundManager.GetInstance().shacheChenggongClip, false);
                }
            }
            // Clearing the reference leaves the judged car under stopSuccessCar and lets the next
            // spawn proceed.
            carNpcObj = null;
        }
        // The parent is set back to 250 behind and tweened forward below.
        carParent.transform.localPosition = new Vector3(0, 0, -250f);
        carParent.transform.localEulerAngles = new Vector3(0, 0, 0);

        // Picks a random id from the '|'-separated car list. TryParse leaves curCarid 0 on bad
        // text, and the id must be a key of CarDataDic. Speed is 100 + 20 per speed level, so
        // level 2 gives 140.
        string curCarString = PrefsData.GetCurCarString("LocalCurCar");
        string[] carArray = curCarString.Split('|');
        int randomIndex = UnityEngine.Random.Range(0, carArray.Length);
        int.TryParse(carArray[randomIndex], out curCarid);
        CarDataModel tempData = DataManager.CarDataDic[curCarid];
        speed = 100 + 20 * tempData.speedlevel;

        //子物体车
        GameObject carChild = GameObject.Instantiate(npcCars[curCarid]);
        carChild.name = "NPCAR";
        carChild.transform.parent = carParent.transform;
        carChild.transform.localPosition = Vector3.zero;
        carChild.transform.localEulerAngles = new Vector3(0, 90, 0);
        carNpcObj = carChild;
        // Tweens the parent to 120 units behind this object in 0.75 s; on arrival iTween calls
        // CompleteCtrl on this object, which starts driving.
        iTween.MoveTo(carParent, iTween.Hash("position", new Vector3(0, 0, this.transform.position.z - 120f), "time", 0.75f, "easetype", "easeOutSine", "oncomplete", "CompleteCtrl", "oncompletetarget", this.gameObject));
    }

    /// <summary>
    /// True when the x angle is outside [-2, 50) and (310, 360]. Unity reports euler angles in
    /// 0–360, so 30 and 340 are upright while 90 or 200 count as overturned.
    /// </summary>
    private bool isTuanRight(float x)
    {
        if (x >= -2 && x < 50)
        {
            return false;
        }

        if (x > 310 && x <= 360)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Judges the stop 0.6 s after the brake ends, with isSuccessAdd true so the success branch can
    /// run.
    /// </summary>
    private IEnumerator OnInstanceCar()
    {
        yield return new WaitForSeconds(0.6f);
        OnInstaceCar(true);
    }

   //警车从后面出现
    public void MovePoliceCar()
    {
        // An active police car is already on its way, so a second failure doesn't restart its
        // tween.
        if (policeCar.activeSelf)
        {
            return;
        }
        SetStop(false);
        policeCar.SetActive(true);
        // Moves it to 90 behind this object in 2 s; PoliceAlive then shows the continue panel.
        iTween.MoveTo(policeCar, iTween.Hash("z", this.transform.position.z - 90f, "time", 2f, "easetype", "easeOutSine", "oncomplete", "PoliceAlive", "oncompletetarget", this.gameObject));
    }
   //重新开始
    public void ReStart()
    {
        // Hiding the police car lets MovePoliceCar run again on the next failure.
        policeCar.SetActive(false);
        carParent.transform.localPosition =new Vector3(0,0,-250f);
        carParent.transform.localEulerAngles = new Vector3(0, 0, 0);

        policeCar.transform.localPosition =new Vector3(0,0,350);
        policeCar.transform.localEulerAngles = new Vector3(0, -90f, 0);

        this.transform.localPosition = new Vector3(0, 0, 0);
        curIndex = 0;
        GameObject.Destroy(carNpcObj);

        // Destroy is deferred to the end of the frame, so childCount stays the same during the
        // loop and every child is removed.
        for (int i = 0; i < stopSuccessCar.childCount; i++)
        {
            GameObject.Destroy( stopSuccessCar.GetChild(i).gameObject);
        }

        carRigidBody = null;
        carNpcObj = null;

        isStop = false;
        isClick = false;
        isDead = false;
        OnInstaceCar();
    }

    private void PoliceAlive()
    {
        gameMianCtrl.OnShowContinue();
    }

    /// <summary>
    /// Arrival callback: resets the car's local pose, starts driving and turns on gravity on the
    /// rigidbody that FixedUpdate pushes. carNpcObj must be set, since its Rigidbody is read below.
    /// </summary>
    private void CompleteCtrl()
    {
        inputTime = 0;
        isStop = true;
        isDead = false;
        if (carNpcObj != null)
        {
            carNpcObj.transform.localPosition = Vector3.zero;
            carNpcObj.transform.localEulerAngles = new Vector3(0, 90, 0);
        }

        //音效：小车快速走动音量
        SoundManager.GetInstance().PlayerOnShot(SoundManager.GetInstance().xingshiClip,true);
        carRigidBody = carNpcObj.GetComponent<Rigidbody>();
        carRigidBody.useGravity = true;
    }

    public void SetLeftOrRight(bool isShowSmoke)
    {
        if (carNpcObj != null)
        {
            DriveCarCtrl driveCarCtrl = carNpcObj.GetComponent<DriveCarCtrl>();
            if (driveCarCtrl != null)
            {
                if (isShowSmoke)
                {
                    driveCarCtrl.OnShowSmoke(true);
                }
            }

            // The track's answer for the car's z picks a push of 1 one way or 1.2 the other.
            if (TrackManager.instance.isLeftOrRight(carNpcObj.transform.position.z))
            {
                leftOrRight = 1;
            }
            else
            {
                leftOrRight = -1.2f;
            }
        }
    }

    public void OpenSmoke()
    {
        if (carNpcObj != null)
        {
            DriveCarCtrl driveCarCtrl = carNpcObj.GetComponent<DriveCarCtrl>();
            if (driveCarCtrl != null)
            {
               driveCarCtrl.OnShowSmoke(true);
            }
        }
    }

    /// <summary>
    /// Input counts once the player is above level 1 or the guide stage is above 0.
    /// </summary>
    private bool OnClickCondition()
    {
        if (PrefsData.GetInt("PlayerLevel") > 1 || PrefsData.GetGuildInt() > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Normal braking applies above level 1 or at any guide stage but 1; at level 1 or below with
    /// guide stage 1, Update runs the guide branch instead.
    /// </summary>
    private bool OnStopClickCondition()
    {
        if (PrefsData.GetInt("PlayerLevel") > 1 || PrefsData.GetGuildInt() != 1)
        {
            return true;
        }
        return false;
    }

    void Update()
    {
        if (isStop)
        {
            if (speed <= 0)
            {
                speed = 0;
            }
            this.transform.Translate(new Vector3(0, 0, speed * Time.deltaTime));
            // Each 396 units of local z is one segment: at z = 800, 800 / 396 floors to 2, so
            // entering segment 2 recycles city pieces and clears judged cars once.
            if (Mathf.FloorToInt(this.transform.localPosition.z / 396f) > curIndex)
            {
                curIndex = Mathf.FloorToInt(this.transform.localPosition.z / 396f);

                trackManager.FreeCityToPool();
                for (int i = 0; i < stopSuccessCar.childCount; i++)
                {
                    GameObject.Destroy(stopSuccessCar.GetChild(i).gameObject);
                }
            }

            if (trackManager.GetIsStartGame())
            {
                if (OnClickCondition())
                {
                    if (OnStopClickCondition())
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            
                            // A new press resets the hold time and the shake guard, plays the
                            // brake sound and picks the push side with smoke.
                            isClose = true;
                            inputTime = 0.0f;
                            //音效：刹车踩下去音量，
                            SoundManager.GetInstance().PlayerOnShot(SoundManager.GetInstance().shacheClip,false);
                            SetLeftOrRight(true);

                        }

                        if (Input.GetMouseButton(0))
                        {
                            inputTime += Time.deltaTime;
                            // Holding 0.1 s or longer switches on braking in FixedUpdate.
                            if (inputTime >= 0.1f)
                            {
                                isClick = true;
                            }
                        }
                        // A 1.46 s hold ends the brake as if released.
                        if (inputTime >= 1.46f)
                        {
                            inputTime = 0.0f;
                            OnButtonUp();

                        }
                        if (Input.GetMouseButtonUp(0))
                        {
                            // A tap under 0.1 s only shakes the car; isClick stays false, so the
                            // drive continues.
                            if (inputTime < 0.1)
                            {
                                OnPlayAnimation();
                            }
                            inputTime = 0.0f;

                            if (isClick)
                            {
                                OnButtonUp();
                            
                            }
                        }
                    }
                    else
                    {
                        // Guide path: braking runs without input. After 0.85 s the car halts and
                        // the guide panel shows. A mouse release in that state moves the guide to
                        // stage 2 and hides the smoke.
                        inputTime += Time.deltaTime;
                        isClick = true;
                        if (inputTime >= 0.85f)
                        {
                            isClick = false;
                            speed = 0;
                            gameMianCtrl.OnShowPanel2();

                            if (Input.GetMouseButtonUp(0))
                            {
                                inputTime = 0;
                                PrefsData.SetGuildInt(2);
                                gameMianCtrl.OnClickGuild2();

                                if (carNpcObj != null)
                                {
                                    DriveCarCtrl driveCarCtrl = carNpcObj.GetComponent<DriveCarCtrl>();
                                    if (driveCarCtrl != null)
                                    {
                                        driveCarCtrl.OnShowSmoke(false);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (isStop && isClick)
        {
            // Speed loses (speed + 40) × dt per physics step: at 120 with dt 0.02 it drops by 3.2
            // to 116.8. The +40 keeps it falling near zero, and Update clamps it at 0.
            speed -= (speed + 40) * Time.deltaTime;
            // Two sideways pushes each step: an acceleration scaled by leftOrRight, and a fixed
            // 5.5 velocity change in the same direction.
            carRigidBody.AddForceAtPosition(new Vector3(5.5f * leftOrRight, 0, 0), this.transform.position, ForceMode.Acceleration);
            carRigidBody.AddForce(new Vector3((leftOrRight < 0 ? -1 : 1) * 5.5f, 0, 0), ForceMode.VelocityChange);
        }
    }

    //挤刹车松手
    public void OnButtonUp()
    {
        // Ends driving and braking, hides smoke and schedules the delayed verdict. Restarting the
        // coroutine means repeated calls lead to one verdict.
        isClick = false;
        isStop = false;
        if (carNpcObj != null)
        {
            DriveCarCtrl driveCarCtrl = carNpcObj.GetComponent<DriveCarCtrl>();
            if (driveCarCtrl != null)
            {
                driveCarCtrl.OnShowSmoke(false);
            }
        }
        StopCoroutine("OnInstanceCar");
        StartCoroutine("OnInstanceCar");
    }
}
