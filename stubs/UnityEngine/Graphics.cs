// Stand-in for the Unity engine (UnityEngine): cameras, textures, sprites, renderers, sound, animation
// and immediate-mode GUI. Nothing is drawn or played: they keep their state, and the art is blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }

		public static Camera[] allCameras
		{
			get { return Engine.ActiveObjects().SelectMany(go => go.GetComponents<Camera>()).Where(c => c.enabled).ToArray(); }
		}

		/// <summary>
		/// Draws nothing in this stub, so targetTexture gets no image, unlike Unity, which renders
		/// the camera's view into it.
		/// </summary>
		public void Render()
		{
		}

		/// <summary>Orthographic: one world unit is Screen.height / (2 * size) pixels, centred on the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = Screen.height / (2 * orthographicSize);
			Vector3 p = transform.localPosition;
			return new Vector3((position.x - Screen.width / 2f) / unit + p.x, (position.y - Screen.height / 2f) / unit + p.y, position.z + p.z);
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Texture2D : Texture
	{
		readonly byte[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

		/// <summary>
		/// The format and mipmap arguments are ignored: every texture keeps three bytes per pixel,
		/// so EncodeToPNG writes RGB with no alpha, where Unity keeps the alpha of an RGBA32
		/// texture.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		/// <summary>Nothing is rendered, so the pixels read from the active target stay blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		/// <summary>A real PNG (8-bit RGB) of the texture's pixels.</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = 0; y < height; y++)
			{
				raw.WriteByte(0);
				raw.Write(pixels, y * width * 3, width * 3);
			}
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
				raw.WriteTo(z);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			var n = new byte[4];
			WriteInt(n, 0, data.Length);
			s.Write(n, 0, 4);
			s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteInt(n, 0, (int)~crc);
			s.Write(n, 0, 4);
		}
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class Renderer : Component
	{
		public Bounds bounds;
	}

	public class AudioClip : Object
	{
	}

	/// <summary>State only: there is no sound device.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		[NonSerialized] public int oneShots;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Only counts the call; clip and volumeScale are ignored, where Unity plays the clip once
		/// through this source.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots++; }
	}

	public class Animator : Behaviour
	{
		[NonSerialized] public string state;

		public void Play(string stateName) { state = stateName; }
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		/// <summary>Records the label for this frame; the host prints them.</summary>
		public static void Label(Rect position, string text, GUIStyle style)
		{
			Engine.guiLabels.Add(text);
		}
	}
}
