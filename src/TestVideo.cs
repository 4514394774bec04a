/*
 * Half a second after Start, loads the VideoClip at Resources path ElegantCar/Toturial and plays
 * it on this object's VideoPlayer, which must be present; if no clip loads, nothing plays.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Video;

public class TestVideo : MonoBehaviour
{
    // Use this for initialization
	void Start ()
	{
	    StartCoroutine("LoadVideo");


    }
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator LoadVideo()
    {
        yield return new WaitForSeconds(0.5f);
        VideoClip video = Resources.Load<VideoClip>("ElegantCar/Toturial");
        if (video != null)
        {
            Debug.LogError("video != null");
            GetComponent<VideoPlayer>().clip = video;
            GetComponent<VideoPlayer>().Play();
        }
    }
}
