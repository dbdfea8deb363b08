// Stands in for Unity's engine: Resources and assets (TextAsset, AudioClip, Texture2D) and the built-in components
// the scripts touch (AudioSource, AudioListener, BoxCollider, Animator, ParticleSystem); they hold values only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			string root = PlayerLoop.ResourcesRoot;
			string dir = Path.GetDirectoryName(Path.Combine(root ?? ".", path)), name = Path.GetFileName(path);
			if (root == null || !Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string f in files)
			{
				if (Path.GetFileNameWithoutExtension(f) != name) continue;
				if (!sCache.TryGetValue(f, out Object o) || !o) o = sCache[f] = _Read(f, name);
				if (o != null) return o;
			}
			return null;
		}

		static Object _Read(string file, string name)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt":
					return new TextAsset(new UTF8Encoding(false).GetString(File.ReadAllBytes(file)).TrimStart('\uFEFF')) { name = name };
				case ".wav":
					return new AudioClip { name = name };
				case ".png":
					return new Texture2D(1, 1, TextureFormat.RGBA32, true) { name = name };
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class TextAsset : Object
	{
		readonly string mText;
		public TextAsset(string text) { mText = text; }
		public string text { get { return mText; } }
	}

	public sealed class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object { }

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { }
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] AudioClip mClip;
		[SerializeField] float mVolume = 1f;

		public AudioClip clip { get { return mClip; } set { mClip = value; } }
		public float volume { get { return mVolume; } set { mVolume = Mathf.Clamp01(value); } }
		public bool loop { set { } }
		public void Play()
		{
			if (mClip == null) return;
			Debug.Log("AudioSource.Play: " + mClip.name);
		}
		public void Stop() { }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class Collider : Component
	{
		[SerializeField] bool mEnabled = true;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
	}

	public sealed class BoxCollider : Collider { }

	public sealed class Animator : Behaviour
	{
		public void SetTrigger(string name) { }
	}

	public sealed class ParticleSystem : Component
	{
		public void Play() { }
		public void Stop() { }
	}
}
