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
		public static bool GetKeyUp(KeyCode key) { return PlayerLoop.sKeys.Contains(key); }
		public static bool anyKeyDown { get { return PlayerLoop.sKeys.Count > 0; } }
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
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin");
		public static string productName { get; } = "Game";
		public static void Quit() { PlayerLoop.sQuit = true; }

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
