// Stands in for Unity's QualitySettings: the shadow settings the code reads and sets.
namespace UnityEngine
{
	public enum ShadowQuality { Disable, HardOnly, All }
	public enum ShadowResolution { Low, Medium, High, VeryHigh }

	public static class QualitySettings
	{
		public static ShadowQuality shadows = ShadowQuality.All;
		public static ShadowResolution shadowResolution = ShadowResolution.Medium;
	}
}
