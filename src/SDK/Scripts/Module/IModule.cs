namespace SDK.Scripts.Module
{
	/// <summary>
	/// Marks a module; ModuleManager creates one of each.
	/// </summary>
	public interface IModule
	{
	}

	public class BaseModule : IModule
	{
	}
}
