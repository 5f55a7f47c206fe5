// Stand-in for the Unity engine: Camera and its projections.
using System;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	/// <summary>
	/// Looks along its local +z. Orthographic: orthographicSize is half the view's height in world units; perspective:
	/// fieldOfView is the vertical angle in degrees. The view fills the screen; a point's z is its distance from the
	/// camera along the view.
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float depth;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach(GameObject go in Scene.s_objects)
				{
					if(go.tag != "MainCamera" || go.m_destroyed || !go.activeInHierarchy)
						continue;
					Camera c = go.GetComponent<Camera>();
					if(c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Half the view's width and height at the given distance.</summary>
		private Vector2 halfSize(float distance)
		{
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 v = Quaternion.Inverse(t.rotation) * (position - t.position);
			Vector2 half = halfSize(v.z);
			return new Vector3(v.x / half.x * 0.5f + 0.5f, v.y / half.y * 0.5f + 0.5f, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = halfSize(position.z);
			Vector3 v = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
			Transform t = transform;
			return t.position + t.rotation * v;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if(orthographic)
				return new Ray(near, transform.forward);
			return new Ray(near, near - transform.position);
		}
	}
}
