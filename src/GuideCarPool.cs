/*
 * Garage tutorial overlay with five step panels, each paired with a pointer object. Each Run
 * method shows exactly one panel, hides the other four and starts that panel's pointer bobbing 10
 * units down and back every half second; Rest hides all five. CarPoolCtrl picks the step: round 1
 * first, then round 2, 4 or 5 by filled-slot count, and RunStop (round 3) after round 2.
 */
using UnityEngine;
using FrameWork.Scripts.Module;

public class GuideCarPool : MonoBehaviour
{
    public GameObject round1, round2, round3, round4, round5;
    public GameObject round1Fight, round2Fight, round3Fight, round4Fight, round5Fight;
    public CarPoolCtrl carPoolSprite;
    //引导一
    public void RunRound1()
    {
        // pingPong loops without end between the pointer's current world y and 10 below it.
        iTween.MoveTo(round1Fight, iTween.Hash("y", round1Fight.transform.position.y - 10f, "time", 0.5f, "easetype", "easeOutSine", "looptype", iTween.LoopType.pingPong));
        round1.SetActive(true);
        round2.SetActive(false);
        round3.SetActive(false);
        round4.SetActive(false);
        round5.SetActive(false);
    }
    //4个车时候的引导
    public void RunRound4()
    {
        iTween.MoveTo(round4Fight, iTween.Hash("y", round4Fight.transform.position.y - 10f, "time", 0.5f, "easetype", "easeOutSine", "looptype", iTween.LoopType.pingPong));
        round1.SetActive(false);
        round2.SetActive(false);
        round3.SetActive(false);
        round4.SetActive(true);
        round5.SetActive(false);
    }
    //5个车时候的引导
    public void RunRound5()
    {
        iTween.MoveTo(round5Fight, iTween.Hash("y", round5Fight.transform.position.y - 10f, "time", 0.5f, "easetype", "easeOutSine", "looptype", iTween.LoopType.pingPong));
        round1.SetActive(false);
        round2.SetActive(false);
        round3.SetActive(false);
        round4.SetActive(false);
        round5.SetActive(true);
    }
    //引导二
    public void RunRound2()
    {
        iTween.MoveTo(round2Fight, iTween.Hash("y", round2Fight.transform.position.y - 10f, "time", 0.5f, "easetype", "easeOutSine", "looptype", iTween.LoopType.pingPong));
        round1.SetActive(false);
        round2.SetActive(true);
        round3.SetActive(false);
        round4.SetActive(false);
        round5.SetActive(false);
    }

    public void RunStop()
    {
        iTween.MoveTo(round3Fight, iTween.Hash("y", round3Fight.transform.position.y - 10f, "time", 0.5f, "easetype", "easeOutSine", "looptype", iTween.LoopType.pingPong));
        round1.SetActive(false);
        round2.SetActive(false);
        round3.SetActive(true);
        round4.SetActive(false);
        round5.SetActive(false);
        // Puts slot depths back to z = 0, undoing the forward pull CarPoolCtrl made for the guide.
        carPoolSprite.RestItemsPosition();
    }

    public void Rest()
    {
        round1.SetActive(false);
        round2.SetActive(false);
        round3.SetActive(false);
        round4.SetActive(false);
        round5.SetActive(false);
    }

}
