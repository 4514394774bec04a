/*
 * Adds nothing, so every call uses the BaseGamePlat defaults.
 */
namespace SDK.Scripts.Plat
{
	public class GamePlatIos : BaseGamePlat
	{
		public GamePlatIos ()
		{
		}
	}
}
