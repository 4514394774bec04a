using UnityEngine;
using DG.Tweening;
using G_Engine;

/// <summary>
/// Empty MonoBehaviour; it has no behavior.
/// </summary>
public class UITest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
