// Stand-in for the Unity engine: the built-in components (camera, audio, animation, physics, canvas
// group), textures and Resources. No renderer: a RenderTexture's pixels stay blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	/// <summary>An orthographic camera.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			float aspect = (float)Screen.width / Screen.height;
			return transform.position + new Vector3((point.x / Screen.width * 2 - 1) * orthographicSize * aspect,
				(point.y / Screen.height * 2 - 1) * orthographicSize, point.z);
		}
	}

	public class Material
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string name, Color color) { colors[name] = color; }
		public Color GetColor(string name) { return colors[name]; }
	}

	public class Skybox : Behaviour
	{
		public Material material = new Material();
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	/// <summary>Plays in real time: playing from Play until its clip length (after any delay) has passed, unless it loops.</summary>
	public class AudioSource : Behaviour
	{
		public float clipLength;
		public bool loop;
		float end = -1;

		public bool isPlaying { get { return end >= 0 && (loop || Time.realtimeSinceStartup < end); } }

		public void Play() { PlayDelayed(0); }

		public void PlayDelayed(float delay)
		{
			end = Time.realtimeSinceStartup + delay + clipLength;
		}
	}

	public class AnimationState
	{
		public float length;
		public float speed = 1;
	}

	/// <summary>Clips and their lengths are set by the scene with AddClip.</summary>
	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();
		string playing;

		public AnimationState this[string name] { get { return clips[name]; } }

		public void AddClip(string name, float length) { clips[name] = new AnimationState { length = length }; }
		/// <summary>
		/// Stays true until another clip is played, unlike Unity, where a WrapMode.Once clip stops
		/// playing when it ends.
		/// </summary>
		public bool IsPlaying(string name) { return playing == name; }
		public void Play(string name) { playing = name; }
		public void CrossFade(string name) { playing = name; }

		internal override Component Clone()
		{
			Animation copy = (Animation)base.Clone();
			copy.clips = clips.ToDictionary(c => c.Key, c => new AnimationState { length = c.Value.length, speed = c.Value.speed });
			return copy;
		}
	}

	/// <summary>The host moves a body that is not kinematic by its velocity.</summary>
	public class Rigidbody : Component
	{
		/// <summary>
		/// Starts kinematic, unlike Unity, where a new Rigidbody is not kinematic. The host then
		/// moves it by velocity alone, with no gravity.
		/// </summary>
		public bool isKinematic = true;
		public Vector3 velocity;
	}

	/// <summary>A box of this size around the object's position.</summary>
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);

		/// <summary>
		/// Axis-aligned boxes built from position and size only. Unlike Unity's BoxCollider, the
		/// transform's scale and rotation are ignored.
		/// </summary>
		internal bool Overlaps(Collider other)
		{
			Vector3 d = transform.position - other.transform.position;
			return Math.Abs(d.x) * 2 < size.x + other.size.x && Math.Abs(d.y) * 2 < size.y + other.size.y && Math.Abs(d.z) * 2 < size.z + other.size.z;
		}
	}

	public class CanvasGroup : Component
	{
		public bool interactable = true;
	}

	public class Sprite : Object { }

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public int width, height;
		internal Color[] pixels;

		protected Texture(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth) : base(width, height) { }
	}

	public class Texture2D : Texture
	{
		TextureFormat format;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : base(width, height)
		{
			this.format = format;
		}

		/// <summary>
		/// Always copies from RenderTexture.active. Unity reads the screen when it is null, but
		/// here that throws.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					pixels[(destY + y) * width + destX + x] = RenderTexture.active.pixels[((int)source.y + y) * RenderTexture.active.width + (int)source.x + x];
		}

		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			int channels = (int)format;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = height - 1; y >= 0; y--)
				{
					zlib.WriteByte(0);
					for (int x = 0; x < width; x++)
					{
						Color c = pixels[y * width + x];
						float[] values = { c.r, c.g, c.b, c.a };
						for (int i = 0; i < channels; i++)
							zlib.WriteByte((byte)(Math.Clamp(values[i], 0, 1) * 255));
					}
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8;
			header[9] = (byte)(channels == 3 ? 2 : 6);
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] buffer, int offset, long value)
		{
			for (int i = 0; i < 4; i++)
				buffer[offset + i] = (byte)(value >> (24 - 8 * i));
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] chunk = new byte[data.Length + 12];
			BigEndian(chunk, 0, data.Length);
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
			data.CopyTo(chunk, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < data.Length + 8; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(chunk, data.Length + 8, ~crc);
			png.Write(chunk);
		}
	}

	/// <summary>Holds the assets that the host registers (prefabs); they leave the scene.</summary>
	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>
		/// A path that was never registered throws here, whereas Unity's Resources.Load returns
		/// null.
		/// </summary>
		public static Object Load(string path)
		{
			return assets[path];
		}

		public static void Register(string path, GameObject prefab)
		{
			assets[path] = prefab;
			foreach (Transform t in new[] { prefab.transform }.Concat(Descendants(prefab.transform)))
				GameObject.scene.Remove(t.gameObject);
		}

		static IEnumerable<Transform> Descendants(Transform t)
		{
			return t.children.SelectMany(c => new[] { c }.Concat(Descendants(c)));
		}
	}
}
