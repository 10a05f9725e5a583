// Stand-in for the Unity engine (UnityEngine): vectors, colours, rectangles, bounds, planes, Mathf and
// GeometryUtility, as far as the scripts use them.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}

		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }

		public static implicit operator Color32(Color c)
		{
			return new Color32((byte)Math.Round(Mathf.Clamp01(c.r) * 255), (byte)Math.Round(Mathf.Clamp01(c.g) * 255),
				(byte)Math.Round(Mathf.Clamp01(c.b) * 255), (byte)Math.Round(Mathf.Clamp01(c.a) * 255));
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public Vector2 size { get { return new Vector2(width, height); } }
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }
	}

	/// <summary>A plane whose normal points to the inside; distance is that of the origin.</summary>
	public struct Plane
	{
		public Vector3 normal;
		public float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			// The normal is kept as given, not normalised as Unity does, so distances scale with
			// its length; the planes built below all use unit axes.
			normal = inNormal;
			distance = -(inNormal.x * inPoint.x + inNormal.y * inPoint.y + inNormal.z * inPoint.z);
		}

		public float GetDistanceToPoint(Vector3 p) { return normal.x * p.x + normal.y * p.y + normal.z * p.z + distance; }
	}

	public static class GeometryUtility
	{
		/// <summary>
		/// The six planes of an orthographic camera (size 5) at its transform's position, looking along
		/// +z, near 0.3 and far 1000: left, right, bottom, top, near, far.
		/// </summary>
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			// Unlike Unity, which builds the planes from the camera's world matrix and projection,
			// this stub uses the local position, ignores rotation and perspective and always looks
			// along +z. With orthographicSize 5 and a full rect on the fixed 1080×1920 screen, the
			// half width is 5 × 1080 / 1920 = 2.8125.
			Vector3 p = camera.transform.localPosition;
			float h = camera.orthographicSize;
			float w = h * Screen.width * camera.rect.width / (Screen.height * camera.rect.height);
			return new[] {
				new Plane(new Vector3(1, 0, 0), p + new Vector3(-w, 0, 0)),
				new Plane(new Vector3(-1, 0, 0), p + new Vector3(w, 0, 0)),
				new Plane(new Vector3(0, 1, 0), p + new Vector3(0, -h, 0)),
				new Plane(new Vector3(0, -1, 0), p + new Vector3(0, h, 0)),
				new Plane(new Vector3(0, 0, 1), p + new Vector3(0, 0, camera.nearClipPlane)),
				new Plane(new Vector3(0, 0, -1), p + new Vector3(0, 0, camera.farClipPlane)),
			};
		}

		/// <summary>False when the box lies wholly behind any one of the planes.</summary>
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 min = bounds.min, max = bounds.max;
			foreach (Plane plane in planes)
			{
				var farthest = new Vector3(plane.normal.x >= 0 ? max.x : min.x, plane.normal.y >= 0 ? max.y : min.y, plane.normal.z >= 0 ? max.z : min.z);
				if (plane.GetDistanceToPoint(farthest) < 0)
					return false;
			}
			return true;
		}
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static float Clamp01(float f) { return f < 0 ? 0 : f > 1 ? 1 : f; }
	}
}
