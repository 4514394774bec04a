/*
 * Tracks one level's progress: cars placed against an optional car limit, and money earned against
 * the pass target, shown as "count/target" texts and a progress bar. OnInit must run first, since
 * the other calls read the level model it stores. Each call reports through isFinish whether the
 * round ends. Reaching the money target opens the success panel, and using up the car limit short
 * of it opens the continue panel.
 */
using System;
using UnityEngine;
using DG.Tweening;
using SDK.Scripts.Plat;
using SDK.Scripts.App;
using FrameWork.Scripts.Module;
using static SDK.Scripts.App.GameSDK;


/// <summary>
/// 简易小车的管理类
/// </summary>
public class GameSceneCtrl : MonoBehaviour
{
    public tk2dTextMesh stopNumText;
    public tk2dTextMesh moneyText;
    public tk2dUIProgressBar progressBar;

    public ContinueCtrl continueCtrl;
    public SuccessCtrl successCtrl;

    LevelDataModel dataModel;

    private int recordCar = 0;
    private int recordMoney = 0;

    private int stopCarNum = 10;

    public void OnInit(LevelDataModel localModel)
    {
        recordCar = 0;
        recordMoney = 0;

        dataModel = localModel;

        // A limit of zero or less hides the car counter and stores -1. Otherwise the counter
        // starts at "0/limit".
        if (localModel.limitcar <= 0)
        {
            stopCarNum = -1;
            stopNumText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            stopCarNum = localModel.limitcar;
            stopNumText.transform.parent.gameObject.SetActive(true);
            stopNumText.text = "0/" + stopCarNum.ToString();
        }

        moneyText.text = "0/" + DataManager.passLevelMoney().ToString();
        progressBar.Value = 0;
    }

    public void OnAddLimitCar(int addCarNum)
    {
        if (dataModel.limitcar > 0)
        {
            stopCarNum += addCarNum;
            // Keeps the cars already placed and shows the new limit, so 10/10 plus 5 becomes
            // "10/15".
            stopNumText.text = recordCar.ToString() + "/" + stopCarNum.ToString();
        }
    }


    public void OnSetCar(out bool isFinish)
    {
        recordCar++;

        // Example with a limit of 10: the tenth car shows "10/10" and ends the round, opening the
        // continue panel unless the money bar is already full. Past the limit, or with a stored
        // limit of exactly zero, only the last branch matches and the result is false.
        if (dataModel != null && dataModel.limitcar > 0 && recordCar <= stopCarNum)
        {
            stopNumText.text = recordCar.ToString() + "/" + stopCarNum.ToString();

            if (recordCar >= stopCarNum)
            {
                if (progressBar.Value < 1f)
                {
                    // Reads current and target money back out of the "earned/target" text. The
                    // continue panel gets a random 3 to 8 extra cars.
                    string[] textArray = moneyText.text.Split('/');
                    int carNum = UnityEngine.Random.Range(3, 9);
                    continueCtrl.gameObject.SetActive(true);
                    continueCtrl.OnInit(carNum, int.Parse(textArray[1]), int.Parse(textArray[0]));
                }
                isFinish = true;
            }
            else
            {
                if (progressBar.Value >= 1)
                    isFinish = true;
                else
                    isFinish = false;
            }
        }
        else if (dataModel != null && dataModel.limitcar < 0)
        {
            if (progressBar.Value >= 1)
                isFinish = true;
            else
                isFinish = false;
        }
        else
        {
            isFinish = false;
        }
    }

    public void OnAddMoney(int moneyNum, out bool isFinish)
    {
        PrefsData.SetPlayerInt(moneyNum);

        recordMoney+= moneyNum;

        if (dataModel != null)
        {
            moneyText.text = recordMoney.ToString() +"/"+ DataManager.passLevelMoney().ToString();
            // Example: 150 earned against a target of 300 gives 0.5. At 300 or more the bar
            // reaches 1 and the success panel opens.
            progressBar.Value = 1.0f * recordMoney / DataManager.passLevelMoney();

            if (progressBar.Value >= 1.0f)
            {                
                successCtrl.gameObject.SetActive(true);
                successCtrl.Onint(recordMoney, DataManager.passLevelMoney());
                isFinish = true;
             }
            else
            {
                isFinish = false;
            }
        }
        else
        {
            // Without a level model, no text or bar is updated and the round is reported as
            // finished.
            isFinish = true;
        }
    }

    public string GetMoneyText()
    {
        return moneyText.text;
    }
}
