/*
 * Shrinks tr to downScale while the mouse is pressed on this object and sets upScale on release;
 * tr defaults to this transform.
 */
using UnityEngine;

public class UIButtonScale : MonoBehaviour {

	public Transform tr;
	public Vector3 downScale = new Vector3(0.9f, 0.9f, 1f);
	public Vector3 upScale = Vector3.one;

	void Awake()
	{
		if(tr == null)
		{
			tr = transform;
		}
	}

	void OnMouseDown()
	{
		if(tr != null)
		{
			tr.localScale = downScale;
		}
	}

	void OnMouseUp()
	{
		if(tr != null)
		{
			tr.localScale = upScale;
		}
	}
}
