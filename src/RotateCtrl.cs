/*
 * Turns the object about its local Z axis each frame at totalAngle/totalTime degrees per second
 * while isRotate is true. The direction sign is cached on enable, so a later isClockwise change
 * applies only after re-enabling.
 */
using UnityEngine;

public class RotateCtrl : MonoBehaviour {

	public bool isClockwise = false; //默认逆时针旋转
	public float totalTime = 5f; //转移时间
	public float totalAngle = 360f; //转移总角度
	public bool isRotate = true; //是否旋转
	private int clockwise = -1;

	private void OnEnable()
	{
		clockwise = isClockwise == true ? -1 : 1;
	}

	void Update () {
		RotateHandler(totalTime,totalAngle);
	}

	/// <summary>
	/// 参数:速度或时间或路程差
	/// 3个值之间存在的关系:速度=路程差/时间
	/// </summary>
	/// <param name="totalTime">总时间</param>
	/// <param name="rotateLen">路程差</param>
	private void RotateHandler(float totalTime,float rotateLen)
	{
		if(isRotate == true)
		{
			float degreesPerSecond = rotateLen / totalTime;//1秒钟走了多少度 
			// Scaling by Time.deltaTime keeps the rate independent of frame rate: the defaults
			// give 360/5 = 72 degrees per second.
			transform.Rotate(new Vector3(0,0,clockwise * degreesPerSecond) * Time.deltaTime);
		}

	}

	public void CopyDataTo(RotateCtrl tar)
	{
		tar.totalTime = totalTime;
		tar.totalAngle = totalAngle;
		tar.isRotate = isRotate;
		tar.isClockwise = isClockwise;
	}
}
