/*
 * Editor helper whose context-menu action logs decimal.MaxValue.
 */
using UnityEngine;

public class TestPos : MonoBehaviour {
	public float rotate;

	[ContextMenu("ShowVers")]
	public void Test(){
		Debug.Log(decimal.MaxValue);
	}
}
