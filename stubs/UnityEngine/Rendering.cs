// Stands in for Unity's renderers, MeshFilter, and Camera: they keep what the code sets; the camera maps points plainly.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material[] sharedMaterials = new Material[0];
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	/// <summary>
	/// Maps between world and screen pixels through the camera's position and rotation: an orthographic camera shows
	/// 2 * orthographicSize units over the screen height; a perspective one, 2 * depth * tan(fieldOfView / 2).
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5, fieldOfView = 60;

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject root in EngineHost.Roots())
					foreach (Camera c in root.GetComponentsInChildren<Camera>())
						if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		float PixelsPerUnit(float depth)
		{
			return Screen.height / (2 * (orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2)));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float ppu = PixelsPerUnit(local.z);
			return new Vector3(local.x * ppu + Screen.width / 2f, local.y * ppu + Screen.height / 2f, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float ppu = PixelsPerUnit(position.z);
			Vector3 local = new Vector3((position.x - Screen.width / 2f) / ppu, (position.y - Screen.height / 2f) / ppu, position.z);
			return transform.position + transform.rotation * local;
		}
	}
}
