// Stand-in for Unity's rendering, particles and audio (not Unity's code). Nothing is drawn or played:
// renderers keep their state, textures hold real pixels, the camera does its projection maths,
// particles fly and collide, audio sources keep clip, volume, loop and playing state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public enum TextureFormat { ARGB32, RGB24 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D() : this(2, 2) {}
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) {}
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public void Apply() {}
		public bool Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; return true; }
		/// <summary>The renderer is not rebuilt: the screen reads blank (black).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}
		public byte[] EncodeToPNG()
		{
			var builder = BigGustave.PngBuilder.Create(width, height, true);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					builder.SetPixel(new BigGustave.Pixel(B(c.r), B(c.g), B(c.b), B(c.a), false), x, height - 1 - y);
				}
			return builder.Save();
		}
		static byte B(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255); }
		public bool LoadImage(byte[] data)
		{
			try
			{
				var png = BigGustave.Png.Open(data);
				Resize(png.Width, png.Height);
				for (int y = 0; y < height; y++)
					for (int x = 0; x < width; x++)
					{
						var p = png.GetPixel(x, height - 1 - y);
						pixels[y * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
					}
				return true;
			}
			catch (Exception) { return false; }
		}
	}

	public class RenderTexture : Texture {}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Material() {}
		public Material(Material source)
		{
			name = source.name; color = source.color; mainTexture = source.mainTexture; mainTextureScale = source.mainTextureScale;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		/// <summary>Its transform's box.</summary>
		public Bounds bounds
		{
			get
			{
				var b = new Bounds(transform.position, Vector3.zero);
				Vector3 h = transform.lossyScale * 0.5f;
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.position + transform.rotation * new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
				return b;
			}
		}
	}
	public class MeshRenderer : Renderer {}

	public class LineRenderer : Renderer
	{
		public Vector3[] Positions = new Vector3[0];
		public void SetVertexCount(int count) { Array.Resize(ref Positions, count); }
		public void SetPosition(int index, Vector3 p) { if (index >= 0 && index < Positions.Length) Positions[index] = p; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Light : Component
	{
		public bool enabled = true;
	}

	public class Camera : Component
	{
		public bool enabled = true;
		public bool orthographic = true;
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;
		public static Camera main
		{
			get { return Engine.LiveObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.camera).FirstOrDefault(c => c != null && c.enabled); }
		}
		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(Screen.width / 2f + Vector3.Dot(d, transform.right) / HalfWidth * Screen.width / 2f,
				Screen.height / 2f + Vector3.Dot(d, transform.up) / orthographicSize * Screen.height / 2f,
				Vector3.Dot(d, transform.forward));
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return transform.position
				+ transform.right * ((s.x - Screen.width / 2f) / (Screen.width / 2f) * HalfWidth)
				+ transform.up * ((s.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize)
				+ transform.forward * s.z;
		}
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward); }
	}

	public class AudioClip : Object {}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleAnimator : Component {}

	/// <summary>Emits particles along its transform's forward each physics step; a particle that enters a
	/// collider calls OnParticleCollision on the emitter's behaviours and dies.</summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool enabled = true;
		public float minEmission = 50, maxEmission = 50;
		public float maxEnergy = 1;
		public Vector3 localVelocity = new Vector3(0, 0, 1);
		readonly List<(Vector3 position, float life)> particles = new List<(Vector3, float)>();
		float owed;
		public int particleCount { get { return particles.Count; } }

		internal static void StepAll(float dt)
		{
			foreach (var e in Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<ParticleEmitter>()).ToList())
				e.Step(dt);
		}
		void Step(float dt)
		{
			Vector3 move = transform.forward * (localVelocity.z * dt);
			for (int i = particles.Count - 1; i >= 0; i--)
			{
				var p = (particles[i].position + move, particles[i].life - dt);
				Collider hit = p.Item2 > 0 ? Physics.At(p.Item1, transform.root) : null;
				if (p.Item2 <= 0 || hit != null) particles.RemoveAt(i); else particles[i] = p;
				if (hit != null) Engine.SendToObject(gameObject, "OnParticleCollision", hit.gameObject);
			}
			if (!emit || !enabled) { owed = 0; return; }
			owed += maxEmission * dt;
			for (; owed >= 1; owed--) particles.Add((transform.position, maxEnergy));
		}
	}
}
