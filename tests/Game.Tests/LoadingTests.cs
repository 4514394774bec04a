/*
 * Loads the Loading scene, waits for the bar to fill to 100% with its pointer at 270 degrees, then
 * for the switch to the game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingTests : SceneTest
{
	[Fact]
	public void L1_BarClimbsToFullThenOpensTheBoardScene()
	{
		Load("Loading");
		var loading = Object.FindObjectOfType<Loading>();
		var text = loading.progressText;
		RunUntil(() => text.text == "100%");
		Assert.Equal(1f, loading.progressBar.fillAmount, 3);
		Assert.Equal(270f, loading.progressPointer.transform.localEulerAngles.z, 1);
		RunUntil(() => EngineHost.LoadedScene == "EleganCarGame", 2f);
	}
}
