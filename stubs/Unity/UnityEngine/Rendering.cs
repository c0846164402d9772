// Stand-in for UnityEngine.Renderer (MeshRenderer, SkinnedMeshRenderer), Camera and ParticleSystem: hosts keeping values.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		// Unity gives the renderer its own copy of the shared material on first use
		Material m_Material;
		public Material material
		{
			get
			{
				if (m_Material == null && sharedMaterial != null) m_Material = new Material(sharedMaterial);
				return m_Material ?? sharedMaterial;
			}
			set { m_Material = value; sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 1f;
		public int cullingMask = -1;
		public float depth;

		// the first enabled camera tagged "MainCamera" in the scene
		public static Camera main
		{
			get
			{
				foreach (Object o in World.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		// no projection: every point is at the middle of the view, at its distance from the camera
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			return new Vector3(0.5f, 0.5f, Vector3.Distance(position, transform.position));
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}

	public sealed class ParticleSystem : Component
	{
		bool m_Playing;
		public bool playOnAwake = true;
		public float emissionRate = 10f;
		public float startSpeed = 5f;
		public bool isPlaying { get { return m_Playing; } }
		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
	}
}
