/*
 * Receiver for the switch-info request: OnReqSwitchRet stores the return code and the Switch data,
 * saves the switch through PrefsData, and then calls InfoCallBack if a listener is attached.
 */
using System;
using static SDK.Scripts.App.GameSDK;

public class WebData: IWeb
{

	public int mRet;
	public Switch mSwitch;

	public Action InfoCallBack;

	public WebData ()
	{

	}

	public void OnReqSwitchRet (int ret, Switch info)
	{
        mRet = ret;
        mSwitch = info;
        PrefsData.SetSwitch (info);
		if (InfoCallBack != null) {
            UnityEngine.Debug.Log ("InfoCallBack------------");
            InfoCallBack();
		} else {
			UnityEngine.Debug.Log ("InfoCallBack == null");
		}
	}


}
