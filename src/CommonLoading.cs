using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading screen (prefab Common/LoadingGame) shown while leaving for another scene.
/// </summary>
public class CommonLoading : MonoBehaviour
{
	public void StartLoading(string sceneName)
	{
		SceneManager.LoadSceneAsync(sceneName);
	}
}
