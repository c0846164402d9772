// Stand-in for UnityEngine.Collider, BoxCollider, Physics, RaycastHit, LayerMask: hosts; nothing collides, rays hit nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		// a box of BoxCollider.size (else 1,1,1) around the object's position
		public Bounds bounds
		{
			get
			{
				BoxCollider box = this as BoxCollider;
				return box != null ? new Bounds(transform.TransformPoint(box.center), Vector3.Scale(box.size, transform.lossyScale)) : new Bounds(transform.position, transform.lossyScale);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Transform transform { get; set; }
		public float distance { get; set; }
		public Vector3 point { get; set; }
	}

	public class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public struct LayerMask
	{
		static readonly List<string> s_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water" };

		public int value;

		// Unity's built-in layers; any other name gets the next user layer (8, 9, ...) as the project's settings would hold it
		public static int NameToLayer(string layerName)
		{
			int i = s_Layers.IndexOf(layerName);
			if (i >= 0) return i;
			while (s_Layers.Count < 8) s_Layers.Add("");
			s_Layers.Add(layerName);
			return s_Layers.Count - 1;
		}

		public static string LayerToName(int layer) { return layer >= 0 && layer < s_Layers.Count ? s_Layers[layer] : ""; }
	}
}
