// Stands in for Unity's engine: PlayerPrefs (a file under persistentDataPath) and JsonUtility (Unity's field rules).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static Dictionary<string, KeyValuePair<char, string>> sData;
		static string sDir;

		static string _File { get { return Path.Combine(sDir, "PlayerPrefs.txt"); } }

		static Dictionary<string, KeyValuePair<char, string>> _Data()
		{
			if (sData != null && sDir == Application.persistentDataPath) return sData;
			sDir = Application.persistentDataPath;
			sData = new Dictionary<string, KeyValuePair<char, string>>();
			if (File.Exists(_File))
			{
				foreach (string line in File.ReadAllLines(_File, Encoding.UTF8))
				{
					string[] p = line.Split('\t');
					if (p.Length == 3) sData[_Unesc(p[0])] = new KeyValuePair<char, string>(p[1][0], _Unesc(p[2]));
				}
			}
			return sData;
		}

		static void _Set(string key, char type, string value)
		{
			_Data()[key] = new KeyValuePair<char, string>(type, value);
			Save();
		}

		static string _Get(string key, char type)
		{
			return _Data().TryGetValue(key, out KeyValuePair<char, string> v) && v.Key == type ? v.Value : null;
		}

		static string _Esc(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string _Unesc(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				b.Append(c);
			}
			return b.ToString();
		}

		public static void SetInt(string key, int value) { _Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = _Get(key, 'i');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v = _Get(key, 'f');
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}
		public static string GetString(string key, string defaultValue = "") { return _Get(key, 's') ?? defaultValue; }
		public static bool HasKey(string key) { return _Data().ContainsKey(key); }
		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> e in _Data())
				b.Append(_Esc(e.Key)).Append('\t').Append(e.Value.Key).Append('\t').Append(_Esc(e.Value.Value)).Append('\n');
			Directory.CreateDirectory(sDir);
			File.WriteAllText(_File, b.ToString(), new UTF8Encoding(false));
		}
	}

	public static class JsonUtility
	{
		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			StringBuilder b = new StringBuilder();
			_Write(b, obj, obj.GetType(), prettyPrint, 0);
			return b.ToString();
		}

		public static T FromJson<T>(string json)
		{
			if (string.IsNullOrEmpty(json)) return default(T);
			Type type = typeof(T);
			if (type.IsPrimitive || type == typeof(string) || type.IsArray || typeof(IList).IsAssignableFrom(type))
				throw new ArgumentException("JSON must represent an object type.");
			object o = PlayerLoop.Create(type);
			_Fill(_Parse(json), o);
			return (T)o;
		}

		static JsonElement _Parse(string json)
		{
			try
			{
				using (JsonDocument d = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				{
					if (d.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
					return d.RootElement.Clone();
				}
			}
			catch (JsonException)
			{
				throw new ArgumentException("JSON parse error: Invalid value.");
			}
		}

		static void _Fill(JsonElement e, object o)
		{
			foreach (FieldInfo f in PlayerLoop.SerFields(o.GetType()))
				if (!typeof(Object).IsAssignableFrom(_Elem(f.FieldType)) && e.TryGetProperty(f.Name, out JsonElement v))
					f.SetValue(o, _Read(v, f.FieldType, f.GetValue(o)));
		}

		static Type _Elem(Type t)
		{
			return t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : t;
		}

		static object _Read(JsonElement v, Type t, object old)
		{
			try
			{
				if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : old;
				if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False ? v.GetBoolean() : old;
				if (t.IsEnum) return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, v.GetInt64()) : old;
				if (t.IsPrimitive)
				{
					if (v.ValueKind != JsonValueKind.Number) return old;
					return t == typeof(float) || t == typeof(double) ? Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture)
						: v.TryGetInt64(out long l) ? Convert.ChangeType(l, t, CultureInfo.InvariantCulture)
						: Convert.ChangeType(Math.Round(v.GetDouble()), t, CultureInfo.InvariantCulture);
				}
				if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					if (v.ValueKind != JsonValueKind.Array) return old;
					Type et = _Elem(t);
					List<object> items = new List<object>();
					foreach (JsonElement x in v.EnumerateArray()) items.Add(_Read(x, et, et.IsValueType ? Activator.CreateInstance(et) : null));
					if (t.IsArray)
					{
						Array a = Array.CreateInstance(et, items.Count);
						for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
						return a;
					}
					IList list = (IList)Activator.CreateInstance(t);
					foreach (object x in items) list.Add(x);
					return list;
				}
				if (v.ValueKind != JsonValueKind.Object) return old;
				object o = old ?? PlayerLoop.Create(t);
				_Fill(v, o);
				return o;
			}
			catch (Exception x) when (x is OverflowException || x is InvalidCastException || x is FormatException)
			{
				return old;
			}
		}

		static void _Write(StringBuilder b, object v, Type t, bool pretty, int depth)
		{
			if (t == typeof(string)) { _Str(b, (string)v ?? ""); return; }
			if (t == typeof(bool)) { b.Append((bool)v ? "true" : "false"); return; }
			if (t.IsEnum) { b.Append(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
			if (t == typeof(float) || t == typeof(double))
			{
				string s = t == typeof(float) ? ((float)v).ToString("R", CultureInfo.InvariantCulture) : ((double)v).ToString("R", CultureInfo.InvariantCulture);
				b.Append(s.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0 ? s + ".0" : s);
				return;
			}
			if (t == typeof(char)) { b.Append((int)(char)v); return; }
			if (t.IsPrimitive) { b.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
			bool list = t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
			List<KeyValuePair<string, Action>> parts = new List<KeyValuePair<string, Action>>();
			if (list)
			{
				Type et = _Elem(t);
				if (v != null)
					foreach (object x in (IEnumerable)v) parts.Add(new KeyValuePair<string, Action>(null, () => _Write(b, x, et, pretty, depth + 1)));
			}
			else
			{
				if (v == null) v = PlayerLoop.Create(t);
				foreach (FieldInfo f in PlayerLoop.SerFields(t))
				{
					if (typeof(Object).IsAssignableFrom(_Elem(f.FieldType))) continue;
					object fv = f.GetValue(v);
					parts.Add(new KeyValuePair<string, Action>(f.Name, () => _Write(b, fv, f.FieldType, pretty, depth + 1)));
				}
			}
			b.Append(list ? '[' : '{');
			for (int i = 0; i < parts.Count; i++)
			{
				if (i > 0) b.Append(',');
				if (pretty) b.Append('\n').Append(' ', 4 * (depth + 1));
				if (parts[i].Key != null)
				{
					_Str(b, parts[i].Key);
					b.Append(pretty ? ": " : ":");
				}
				parts[i].Value();
			}
			if (pretty && parts.Count > 0) b.Append('\n').Append(' ', 4 * depth);
			b.Append(list ? ']' : '}');
		}

		static void _Str(StringBuilder b, string s)
		{
			b.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': b.Append("\\\""); break;
					case '\\': b.Append("\\\\"); break;
					case '\n': b.Append("\\n"); break;
					case '\r': b.Append("\\r"); break;
					case '\t': b.Append("\\t"); break;
					default:
						if (c < ' ') b.Append("\\u").Append(((int)c).ToString("x4"));
						else b.Append(c);
						break;
				}
			}
			b.Append('"');
		}
	}
}
