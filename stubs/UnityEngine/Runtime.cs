// Stands in for Unity's engine: Time, Debug, Input, Application, yield instructions and the enums the scripts use.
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
		public static float unscaledDeltaTime { get { return (float)PlayerLoop.Step; } }
		public static float timeScale { get { return PlayerLoop.sTimeScale; } set { PlayerLoop.sTimeScale = Math.Max(0f, value); } }
		public static float realtimeSinceStartup { get { return (float)PlayerLoop.sReal; } }
		public static int frameCount { get { return PlayerLoop.sFrame; } }
	}

	public static class Debug
	{
		static string _S(object m) { return m == null ? "Null" : m.ToString(); }
		public static void Log(object message) { Console.Out.WriteLine(_S(message)); }
		public static void LogWarning(object message) { Console.Out.WriteLine("[Warning] " + _S(message)); }
		public static void LogError(object message) { Console.Out.WriteLine("[Error] " + _S(message)); }
		public static void LogException(Exception e)
		{
			string at = "";
			foreach (string l in (e.StackTrace ?? "").Split('\n'))
				if ((at = " " + l.Trim()).Length > 1 && !l.Contains(" System.")) break;
			LogError(e.GetType().Name + ": " + e.Message + at);
		}
	}

	public enum KeyCode { Return = 13, Escape = 27, Space = 32 }

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key) { return PlayerLoop.sKeys.Contains(key); }
		public static bool anyKeyDown { get { return PlayerLoop.sKeys.Count > 0; } }
	}

	public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, Unknown }

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin");
		public static string productName { get; } = "Game";
		public static void Quit() { PlayerLoop.sQuit = true; }

		public static SystemLanguage systemLanguage
		{
			get
			{
				string n = CultureInfo.CurrentUICulture.Name;
				if (n != "zh" && !n.StartsWith("zh-")) return SystemLanguage.Unknown;
				return n.Contains("Hant") || n.EndsWith("TW") || n.EndsWith("HK") || n.EndsWith("MO") ? SystemLanguage.ChineseTraditional
					: n == "zh" ? SystemLanguage.Chinese : SystemLanguage.ChineseSimplified;
			}
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}
	public class AsyncOperation : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal string mName;
		internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal int mKind, mFrame;	// kind: 0 next frame, 1 scaled time, 3 end of frame, 4 another coroutine
		internal double mDue;
		internal Coroutine mWait;
		internal bool mDone;
	}
}
