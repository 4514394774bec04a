// Stands in for Unity's QualitySettings: the shadow settings the code reads and sets.
namespace UnityEngine
{
	public enum ShadowQuality { Disable, All }
	public enum ShadowResolution { Low, Medium }

	public static class QualitySettings
	{
		public static ShadowQuality shadows = ShadowQuality.All;
		public static ShadowResolution shadowResolution = ShadowResolution.Medium;
	}
}
