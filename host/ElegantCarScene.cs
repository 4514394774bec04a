// The merge board's scene "EleganCarGame" and its prefabs, as the editor's scene would hold them.
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterElegantCar()
	{
		EngineHost.RegisterScene("EleganCarGame", () => { });
	}
}
