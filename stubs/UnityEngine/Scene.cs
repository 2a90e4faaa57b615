// Stand-in for Unity's scene components and assets: an orthographic Camera that maps screen pixels to
// world units, 2D colliders with bounds and the Physics2D casts over them (no 3D colliders, so 3D casts
// never hit), layers named in the host's project settings, renderers and materials that only keep what
// is set, blank assets (Texture, Font, TextAsset, AudioClip) and an AudioSource that notes what plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public Color backgroundColor;

		Rect Pixels { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }

		float HalfWidth { get { Rect p = Pixels; return orthographicSize * p.width / p.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = Pixels;
			Vector3 pos = transform.position;
			float nx = (position.x - p.x) / p.width * 2f - 1f;
			float ny = (position.y - p.y) / p.height * 2f - 1f;
			return new Vector3(pos.x + nx * HalfWidth, pos.y + ny * orthographicSize, pos.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect p = Pixels;
			Vector3 pos = transform.position;
			float nx = (position.x - pos.x) / HalfWidth;
			float ny = (position.y - pos.y) / orthographicSize;
			return new Vector3(p.x + (nx + 1f) / 2f * p.width, p.y + (ny + 1f) / 2f * p.height, position.z - pos.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), Vector3.forward);
		}
	}

	/// <summary>Layer names of the project settings; the host adds its own (e.g. "Object").</summary>
	public struct LayerMask
	{
		static readonly Dictionary<string, int> s_names = new Dictionary<string, int> { { "Default", 0 }, { "UI", 5 } };

		public static void DefineLayer(int layer, string layerName) { s_names[layerName] = layer; }

		public static int NameToLayer(string layerName)
		{
			int layer;
			return s_names.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}

	public class Collider2D : Behaviour
	{
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
		public Vector2 offset;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 center = transform.position + Vector3.Scale(s, offset);
				return new Bounds(center, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
			}
		}
	}

	public struct RaycastHit { }

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			return false;
		}
	}

	public static class Physics2D
	{
		/// <summary>The enabled collider on the masked layers whose bounds hold origin; the nearest to the camera wins.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return Cast(origin, Vector2.zero, layerMask);
		}

		/// <summary>The enabled collider on the masked layers whose bounds touch the box around origin.</summary>
		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
		{
			return Cast(origin, size, layerMask);
		}

		static RaycastHit2D Cast(Vector2 origin, Vector2 box, int layerMask)
		{
			RaycastHit2D best = new RaycastHit2D();
			float bestGap = float.MaxValue, bestZ = float.MaxValue;
			foreach (GameObject go in EngineLoop.LiveObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Collider2D c in go.GetComponents<Collider2D>())
				{
					if (!c.enabled) continue;
					Bounds b = c.bounds;
					float dx = Math.Max(0f, Math.Abs(origin.x - b.center.x) - b.extents.x - box.x / 2f);
					float dy = Math.Max(0f, Math.Abs(origin.y - b.center.y) - b.extents.y - box.y / 2f);
					if (dx > 0f || dy > 0f) continue;
					float gap = Math.Abs(origin.x - b.center.x) + Math.Abs(origin.y - b.center.y);
					if (box.x == 0f) gap = 0f;
					if (gap < bestGap || (gap == bestGap && b.center.z < bestZ))
					{
						bestGap = gap;
						bestZ = b.center.z;
						Vector2 point = new Vector2(Mathf.Clamp(origin.x, b.min.x, b.max.x), Mathf.Clamp(origin.y, b.min.y, b.max.y));
						best = new RaycastHit2D { collider = c, point = point };
					}
				}
			}
			return best;
		}
	}

	public class Renderer : Component
	{
		Material m_material;
		public bool enabled = true;
		public int sortingOrder;

		public Material material
		{
			get { return m_material ?? (m_material = new Material { name = name }); }
			set { m_material = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Texture mainTexture;
	}

	public class Texture : Object { }

	public sealed class Font : Object { }

	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public sealed class AudioClip : Object { }

	/// <summary>Plays nothing; keeps which clip is playing, so the host can show it.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class Animation : Behaviour { }
}
