// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems): built-in
// components and assets. There is no renderer, audio or physics: they keep the state the scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
		public float farClipPlane = 1000, fieldOfView = 60;

		public static Camera main
		{
			get
			{
				GameObject g = Engine.Live().FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() != null && o.GetComponent<Camera>().enabled);
				return g == null ? null : g.GetComponent<Camera>();
			}
		}
		/// <summary>
		/// Copies only these three fields and the transform, while Unity's CopyFrom makes every
		/// camera setting match.
		/// </summary>
		public void CopyFrom(Camera other)
		{
			farClipPlane = other.farClipPlane;
			fieldOfView = other.fieldOfView;
			targetTexture = other.targetTexture;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
		}
		// A renderer is not rebuilt: rendering draws nothing.
		public void Render() { }
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = (float)Math.Tan(fieldOfView * Math.PI / 360) * l.z, w = h * Screen.width / Screen.height;
			return new Vector3(0.5f + l.x / (2 * w), 0.5f + l.y / (2 * h), l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		// A one-shot source at that point, left playing: there is no audio to end it.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			AudioSource source = new GameObject("One shot audio").AddComponent<AudioSource>();
			source.transform.position = position;
			source.clip = clip;
			source.Play();
		}
	}

	public class Rigidbody : Component { public bool useGravity, freezeRotation; }
	public class Collider : Component { }
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}
	public class MeshFilter : Component { public Mesh mesh; }
	public class Renderer : Component
	{
		public Material material;
		public bool enabled = true;
	}
	public class MeshRenderer : Renderer { }

	public class GUIText : Behaviour { public string text = ""; }
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public Rect GetScreenRect() { return pixelInset; }
		public bool HitTest(Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public enum TextureFormat { RGB24, RGBA32 }
	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// format and mipmap are ignored: every texture keeps one Color per pixel, with no mip
		/// levels.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { SetPixels(0, 0, width, height, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height) throw new ArgumentException("Texture2D.SetPixels: block is outside the texture");
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
		}
		/// <summary>
		/// No wrapping or clamping as in Unity: an x past the width reads the next row, and a y out
		/// of range throws.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		// Reads the active render texture, which the absent renderer leaves blank.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int j = 0; j < (int)source.height && destY + j < height; j++)
				for (int i = 0; i < (int)source.width && destX + i < width; i++) pixels[(destY + j) * width + destX + i] = Color.black;
		}
		public void Apply() { }
	}
	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}
	public class Material : Object
	{
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { mainTexture = source.mainTexture; name = source.name; }
	}
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class Mesh : Object
	{
		Vector2[] uvs = new Vector2[0];
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		// Handed out as a copy, as Unity does.
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> v = new List<Vector3>();
			List<Vector2> u = new List<Vector2>();
			List<int> t = new List<int>();
			foreach (CombineInstance c in combine.Where(c => c.mesh != null))
			{
				t.AddRange(c.mesh.triangles.Select(i => i + v.Count));
				v.AddRange(c.mesh.vertices.Select(p => c.transform.MultiplyPoint3x4(p)));
				u.AddRange(c.mesh.uvs);
			}
			vertices = v.ToArray();
			uvs = u.ToArray();
			triangles = t.ToArray();
		}
	}
	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
	public interface ISelectHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler { void OnDeselect(BaseEventData eventData); }
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text = ""; }
	public class InputField : MonoBehaviour { public string text = ""; }
	public class Image : MonoBehaviour { public Sprite overrideSprite; }
}
