// Stands in for Unity's engine: Time, Debug, Input, Application, Screen, yield instructions and the enums the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)PlayerLoop.sTime; } }
		public static float deltaTime { get { return PlayerLoop.sDelta; } }
		public static float unscaledDeltaTime { get { return (float)PlayerLoop.Step; } }
		public static float smoothDeltaTime { get { return PlayerLoop.sDelta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get { return PlayerLoop.sTimeScale; } set { PlayerLoop.sTimeScale = Math.Max(0f, value); } }
		public static float realtimeSinceStartup { get { return (float)PlayerLoop.sReal; } }
		public static float unscaledTime { get { return (float)PlayerLoop.sReal; } }
		public static int frameCount { get { return PlayerLoop.sFrame; } }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		static string _S(object m) { return m == null ? "Null" : m.ToString(); }
		public static void Log(object message) { Console.Out.WriteLine(_S(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Console.Out.WriteLine("[Warning] " + _S(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Console.Out.WriteLine("[Error] " + _S(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception e)
		{
			string at = "";
			foreach (string l in (e.StackTrace ?? "").Split('\n'))
				if ((at = " " + l.Trim()).Length > 1 && !l.Contains(" System.")) break;
			LogError(e.GetType().Name + ": " + e.Message + at);
		}
		public static void LogException(Exception e, Object context) { LogException(e); }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + _S(message)); }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return PlayerLoop.sKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return PlayerLoop.sKeys.Contains(key); }
		public static bool GetKey(KeyCode key) { return PlayerLoop.sKeys.Contains(key); }
		public static bool anyKeyDown { get { return PlayerLoop.sKeys.Count > 0; } }
		public static bool anyKey { get { return PlayerLoop.sKeys.Count > 0; } }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static bool multiTouchEnabled { get; set; }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
		ChineseTraditional, Unknown, Hungarian = 18
	}

	public static class Application
	{
		static string sData = Path.Combine(Path.GetTempPath(), "unity-standin");
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath { get { return sData; } set { sData = value; } }
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string productName { get; set; } = "Game";
		public static string companyName { get; set; } = "";
		public static string identifier { get; set; } = "com.company.game";
		public static string version { get; set; } = "1.0";
		public static string unityVersion { get { return "2017.4"; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static void Quit() { PlayerLoop.sQuit = true; }
		public static void Quit(int exitCode) { Quit(); }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo c = CultureInfo.CurrentUICulture;
				if (c.TwoLetterISOLanguageName == "zh")
				{
					string n = c.Name;
					return n.Contains("Hant") || n.EndsWith("TW") || n.EndsWith("HK") || n.EndsWith("MO") ? SystemLanguage.ChineseTraditional
						: n == "zh" ? SystemLanguage.Chinese : SystemLanguage.ChineseSimplified;
				}
				while (!c.IsNeutralCulture && c.Parent != c && !Equals(c.Parent, CultureInfo.InvariantCulture)) c = c.Parent;
				string e = c.EnglishName.Split(' ')[0];
				return Enum.TryParse(e, out SystemLanguage l) && e != "Unknown" ? l : SystemLanguage.Unknown;
			}
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static float dpi { get { return 320f; } }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}
	public class WaitForSecondsRealtime : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSecondsRealtime(float time) { mSeconds = time; }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> mPredicate;
		public WaitUntil(Func<bool> predicate) { mPredicate = predicate; }
		public override bool keepWaiting { get { return !mPredicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> mPredicate;
		public WaitWhile(Func<bool> predicate) { mPredicate = predicate; }
		public override bool keepWaiting { get { return mPredicate(); } }
	}
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public bool allowSceneActivation { get; set; } = true;
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal string mName;
		internal IEnumerator mRoot;
		internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal int mKind, mFrame;	// kind: 0 next frame, 1 scaled time, 2 real time, 3 end of frame, 4 another coroutine
		internal double mDue;
		internal Coroutine mWait;
		internal bool mDone;
	}
}
