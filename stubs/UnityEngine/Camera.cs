// Stand-in for the Unity engine (UnityEngine): orthographic cameras and their screen <-> world mapping (nothing is
// drawn). Rendering and sound are not rebuilt.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		/// <summary>Half the view height in world units.</summary>
		public float orthographicSize { get; set; } = 5f;
		/// <summary>The viewport, as fractions of the screen.</summary>
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public TransparencySortMode transparencySortMode { get; set; }

		/// <summary>The viewport in screen pixels.</summary>
		public Rect pixelRect
		{
			get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
		}

		/// <summary>The first enabled camera tagged "MainCamera" on an active object, or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
					if (c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		/// <summary>The enabled cameras on active scene objects.</summary>
		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (GameObject go in Engine.sceneObjects)
				{
					Camera c = go.GetComponent<Camera>();
					if (!(c is null) && c.enabled && go.activeInHierarchy)
						list.Add(c);
				}
				return list.ToArray();
			}
		}

		/// <summary>Screen pixels (z: distance ahead of the camera) to world, orthographically (cameras are never turned).</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect r = pixelRect;
			float hh = orthographicSize, hw = hh * r.width / r.height;
			var local = new Vector3(((p.x - r.x) / r.width * 2f - 1f) * hw, ((p.y - r.y) / r.height * 2f - 1f) * hh, p.z);
			return transform.position + local;
		}

		/// <summary>World to screen pixels (z: distance ahead of the camera), orthographically.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Rect r = pixelRect;
			float hh = orthographicSize, hw = hh * r.width / r.height;
			Vector3 local = p - transform.position;
			return new Vector3(r.x + (local.x / hw + 1f) / 2f * r.width, r.y + (local.y / hh + 1f) / 2f * r.height, local.z);
		}
	}

	public enum TransparencySortMode
	{
		Orthographic = 2
	}
}
