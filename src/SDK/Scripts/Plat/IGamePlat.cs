/*
 * Declares IGamePlat, an interface that has no members.
 */
namespace SDK.Scripts.Plat
{
	public interface IGamePlat
	{
	}
}
