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

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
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
				if (o != null && systemTypeInstance.IsInstanceOfType(o)) return o;
			}
			return null;
		}

		static Object _Read(string file, string name)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt": case ".bytes": case ".json": case ".csv": case ".xml":
					byte[] b = File.ReadAllBytes(file);
					return new TextAsset(new UTF8Encoding(false).GetString(b).TrimStart('\uFEFF')) { mBytes = b, name = name };
				case ".wav": case ".ogg": case ".mp3":
					return new AudioClip { name = name };
				case ".png": case ".jpg": case ".jpeg":
					byte[] p = File.ReadAllBytes(file);
					bool png = p.Length >= 24 && p[1] == 'P' && p[2] == 'N' && p[3] == 'G';
					return new Texture2D(png ? _Be(p, 16) : 1, png ? _Be(p, 20) : 1) { name = name };
			}
			return null;
		}
		static int _Be(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		public static void UnloadAsset(Object assetToUnload) { }
	}

	public class TextAsset : Object
	{
		readonly string mText;
		internal byte[] mBytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { mText = text; }
		public string text { get { return mText; } }
		public byte[] bytes { get { return mBytes ?? Encoding.UTF8.GetBytes(mText); } }
		public override string ToString() { return mText; }
	}

	public sealed class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			format = textureFormat;
		}
		public TextureFormat format { get; private set; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void SetPixel(int x, int y, Color color) { }
		public Color GetPixel(int x, int y) { return Color.clear; }
		public void Apply() { }
		public byte[] EncodeToPNG() { return new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A }; }
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] AudioClip mClip;
		[SerializeField] float mVolume = 1f, mPitch = 1f;
		[SerializeField] bool mLoop, mMute, mPlayOnAwake = true;
		bool mPlaying;

		public AudioClip clip { get { return mClip; } set { mClip = value; } }
		public float volume { get { return mVolume; } set { mVolume = Mathf.Clamp01(value); } }
		public float pitch { get { return mPitch; } set { mPitch = value; } }
		public bool loop { get { return mLoop; } set { mLoop = value; } }
		public bool mute { get { return mMute; } set { mMute = value; } }
		public bool playOnAwake { get { return mPlayOnAwake; } set { mPlayOnAwake = value; } }
		public bool isPlaying { get { return mPlaying; } }
		public float time { get; set; }
		public void Play()
		{
			if (mClip == null) return;
			mPlaying = true;
			Debug.Log("AudioSource.Play: " + mClip.name);
		}
		public void Stop() { mPlaying = false; }
		public void Pause() { mPlaying = false; }
		public void UnPause() { mPlaying = mClip != null; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) Debug.Log("AudioSource.PlayOneShot: " + clip.name); }
	}

	public sealed class AudioListener : Behaviour
	{
		static float sVolume = 1f;
		public static float volume { get { return sVolume; } set { sVolume = value; } }
		public static bool pause { get; set; }
	}

	public class Collider : Component
	{
		[SerializeField] bool mEnabled = true;
		[SerializeField] bool mTrigger;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public bool isTrigger { get { return mTrigger; } set { mTrigger = value; } }
	}

	public sealed class BoxCollider : Collider
	{
		[SerializeField] Vector3 mSize = Vector3.one, mCenter;
		public Vector3 size { get { return mSize; } set { mSize = value; } }
		public Vector3 center { get { return mCenter; } set { mCenter = value; } }
	}

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, object> mValues = new Dictionary<string, object>();
		public float speed { get; set; } = 1f;
		public string state { get; private set; }
		public void Play(string stateName) { state = stateName; }
		public void Play(string stateName, int layer) { state = stateName; }
		public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
		public void SetTrigger(string name) { mValues[name] = true; }
		public void ResetTrigger(string name) { mValues.Remove(name); }
		public void SetBool(string name, bool value) { mValues[name] = value; }
		public bool GetBool(string name) { return mValues.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetInteger(string name, int value) { mValues[name] = value; }
		public int GetInteger(string name) { return mValues.TryGetValue(name, out object v) && v is int i ? i : 0; }
		public void SetFloat(string name, float value) { mValues[name] = value; }
		public float GetFloat(string name) { return mValues.TryGetValue(name, out object v) && v is float f ? f : 0f; }
	}

	public sealed class ParticleSystem : Component
	{
		bool mPlaying;
		public bool isPlaying { get { return mPlaying; } }
		public bool isStopped { get { return !mPlaying; } }
		public void Play() { mPlaying = true; }
		public void Play(bool withChildren) { mPlaying = true; }
		public void Stop() { mPlaying = false; }
		public void Stop(bool withChildren) { mPlaying = false; }
		public void Pause() { mPlaying = false; }
		public void Clear() { }
	}
}
