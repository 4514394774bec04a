/*
 * Shows and hides a smoke object with a short delay. It also plays a one-shot Spine animation on
 * whiteObj that hides itself when it ends.
 */
using DG;
using SDK.Scripts.App;
using System.Collections;
using System.Collections.Generic;
using SDK.Scripts.Plat;
using UnityEngine;

public class DriveCarCtrl : MonoBehaviour
{

    public GameObject driveObj;
    public SkeletonAnimation whiteObj;
    public void OnShowSmoke(bool isShow)
    {

        // Hiding waits 0.2 s, and showing again within that time stops the pending hide, so the
        // smoke stays on. Stopping by name works because the coroutine is also started by name.
        if (!isShow)
        {
            StopCoroutine("diveObjHide");
            StartCoroutine("diveObjHide");
        }
        else
        {
            StopCoroutine("diveObjHide");
            driveObj.SetActive(true);
        }

    }

    IEnumerator diveObjHide()
    {
        yield return new WaitForSeconds(0.2f);
        driveObj.SetActive(false);
    }

    public void OnScaleWhite()
    {

        GameSDK.GamePlat.DoAction(platActionID.actionShockPhone, string.Empty);
        this.name = "OverNPCar";
        whiteObj.gameObject.SetActive(true);

        // Plays on track 0 without looping, so Complete fires when it ends and OnWhiteComplete
        // hides the object.
        whiteObj.state.SetAnimation(0, "animation", false);
        // The handler is taken off before it is added, so it runs once per completion.
        whiteObj.state.Complete -= OnWhiteComplete;
        whiteObj.state.Complete += OnWhiteComplete;

    }

    void OnWhiteComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        whiteObj.gameObject.SetActive(false);
    }

}
