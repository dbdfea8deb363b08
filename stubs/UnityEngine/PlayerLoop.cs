// Stands in for Unity's engine: the player loop (simulated clock, messages, coroutines, invokes, destroys, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal const double Step = 1.0 / 30, Eps = 1e-5;
		internal sealed class Pending { public Object Obj; public string Name; public double Due; public int Frame; public bool Dead; }

		internal static readonly List<GameObject> sObjects = new List<GameObject>();
		internal static readonly List<Component> sComps = new List<Component>();
		internal static readonly List<Pending> sInvokes = new List<Pending>(), sDestroys = new List<Pending>();
		internal static readonly List<Coroutine> sCos = new List<Coroutine>();
		static readonly List<KeyValuePair<string, Action>> sScenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> sMethods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<Type, List<FieldInfo>> sFields = new Dictionary<Type, List<FieldInfo>>();
		internal static double sTime, sReal;
		internal static float sTimeScale = 1f;
		internal static int sFrame, sHold;
		internal static bool sQuit;
		internal static Scene sActive;
		internal static HashSet<KeyCode> sKeys = new HashSet<KeyCode>(), sPressed = new HashSet<KeyCode>();
		static int sNextScene = -1;
		static string sResRoot;

		public static void AddScene(string name, Action build) { sScenes.Add(new KeyValuePair<string, Action>(name, build)); }

		public static void Reset()
		{
			foreach (GameObject g in sObjects)
			{
				g.mDead = true;
				foreach (Component c in g.mComps) c.mDead = true;
			}
			sObjects.Clear(); sComps.Clear(); sInvokes.Clear(); sDestroys.Clear(); sCos.Clear(); sScenes.Clear();
			sTime = sReal = 0; sTimeScale = 1f; sFrame = sHold = 0; sQuit = false;
			sNextScene = -1; sActive = default(Scene); sKeys.Clear(); sPressed.Clear();
			SceneManager.Clear();
			PlayerPrefs.sData = null;
			Resources.sCache.Clear();
			Random.InitState(Environment.TickCount);
		}

		public static void Start(int index = 0) { _Load(index); }

		public static bool Frame()
		{
			sFrame++;
			sReal += Step;
			sTime += Step * sTimeScale;
			HashSet<KeyCode> k = sKeys; sKeys = sPressed; sPressed = k; sPressed.Clear();
			for (int i = 0; i < sComps.Count; i++)
			{
				if (sComps[i] is MonoBehaviour b && b.mOn && !b.mStarted && !b.mDead)
				{
					b.mStarted = true;
					if (Call(b, "Start") is IEnumerator e) StartCo(b, e, "Start");
				}
			}
			_Each("Update");
			_RunCos(false);
			_RunInvokes();
			_Each("LateUpdate");
			_RunCos(true);
			foreach (Pending p in sDestroys.ToArray())
			{
				if (sTime + Eps < p.Due) continue;
				sDestroys.Remove(p);
				DestroyNow(p.Obj);
			}
			if (sNextScene >= 0)
			{
				int i = sNextScene;
				sNextScene = -1;
				_Load(i);
			}
			sKeys.Clear();
			sComps.RemoveAll(c => c.mDead);
			sObjects.RemoveAll(g => g.mDead);
			return !sQuit;
		}

		public static void Press(KeyCode key) { sPressed.Add(key); }

		public static GameObject Prefab(string name) { return new GameObject(name) { mPrefab = true }; }

		public static IEnumerable<GameObject> Roots
		{
			get
			{
				List<GameObject> l = new List<GameObject>();
				foreach (GameObject g in sObjects) if (!g.mDead && !g.mPrefab && g.transform.mParent == null) l.Add(g);
				return l;
			}
		}

		public static string ResourcesRoot
		{
			get
			{
				for (string d = AppContext.BaseDirectory; sResRoot == null && d != null; d = Path.GetDirectoryName(d))
					if (Directory.Exists(Path.Combine(d, "Resources"))) sResRoot = Path.Combine(d, "Resources");
				return sResRoot;
			}
		}

		// ---- scenes
		internal static void RequestScene(int index, string name)
		{
			if (name != null) index = sScenes.FindIndex(s => s.Key == name);
			if (index < 0 || index >= sScenes.Count)
			{
				Debug.LogError(name != null
					? "Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded."
					: "Scene with build index: " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			sNextScene = index;
		}

		static void _Load(int index)
		{
			foreach (GameObject g in sObjects.ToArray())
				if (!g.mDead && g.transform.mParent == null && !g.mKeep && !g.mPrefab) DestroyNow(g);
			sActive = new Scene(sScenes[index].Key);
			sHold++;
			try { sScenes[index].Value(); }
			finally { sHold--; }
			foreach (Component c in sComps.ToArray()) _SyncOne(c);
			SceneManager.Fire(sActive, LoadSceneMode.Single);
		}

		// ---- messages
		internal static void Attach(GameObject go, Component c)
		{
			c.mGameObject = go;
			go.mComps.Add(c);
			sComps.Add(c);
		}

		internal static void Sync(GameObject go, Component only = null)
		{
			if (sHold > 0 || go.mDead) return;
			if (only != null)
			{
				_SyncOne(only);
				return;
			}
			List<Component> l = new List<Component>();
			_Tree(go, null, l);
			foreach (Component c in l) _SyncOne(c);
		}

		static bool _Live(MonoBehaviour b) { return !b.mDead && b.mGameObject.activeInHierarchy && !b.mGameObject.IsPrefab; }

		static void _SyncOne(Component c)
		{
			if (!(c is MonoBehaviour b) || b.mDead || b.mDying) return;
			if (!b.mAwoken && _Live(b))
			{
				b.mAwoken = true;
				Call(b, "Awake");
			}
			bool on = b.mAwoken && b.mEnabled && _Live(b);
			if (on != b.mOn)
			{
				b.mOn = on;
				Call(b, on ? "OnEnable" : "OnDisable");
			}
			if (!b.mDead && !_Live(b)) StopCo(b, x => true);
		}

		static void _Tree(GameObject go, List<GameObject> gos, List<Component> comps)
		{
			gos?.Add(go);
			comps?.AddRange(go.mComps);
			foreach (Transform t in go.transform.mChildren) _Tree(t.gameObject, gos, comps);
		}

		static void _Each(string msg)
		{
			int n = sComps.Count;
			for (int i = 0; i < n; i++)
				if (sComps[i] is MonoBehaviour b && b.mStarted && b.mOn && !b.mDead) Call(b, msg);
		}

		internal static object Call(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name, null, false);
			return m == null ? null : _Run(b, m, null);
		}

		static object _Run(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		// Methods of the script's own classes (public or private, base classes too) with no or one parameter.
		internal static MethodInfo FindMethod(Type t, string name, object arg, bool allowArg)
		{
			int mode = !allowArg ? 0 : arg == null ? 1 : 2;
			(Type, string, int) key = (t, name, mode);
			if (sMethods.TryGetValue(key, out MethodInfo hit)) return hit;
			MethodInfo zero = null, one = null;
			for (Type x = t; x != null && x.Assembly != typeof(PlayerLoop).Assembly; x = x.BaseType)
			{
				foreach (MethodInfo m in x.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 0 && zero == null) zero = m;
					else if (n == 1 && one == null) one = m;
				}
			}
			hit = mode == 0 ? zero : mode == 1 ? zero ?? one : one ?? zero;
			sMethods[key] = hit;
			return hit;
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			if (!go.activeInHierarchy || go.IsPrefab) return false;
			bool hit = false;
			foreach (Component c in go.mComps.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.mDead) continue;
				MethodInfo m = FindMethod(b.GetType(), name, arg, true);
				if (m == null) continue;
				hit = true;
				_Run(b, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
			}
			foreach (Transform t in go.transform.mChildren.ToArray()) hit |= Send(t.gameObject, name, arg);
			return hit;
		}

		// ---- coroutines and invokes
		internal static Coroutine StartCo(MonoBehaviour b, IEnumerator e, string name)
		{
			if (e == null) throw new NullReferenceException("routine is null");
			if (!b.mGameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { mOwner = b, mName = name };
			co.mStack.Push(e);
			sCos.Add(co);
			_Step(co);
			return co;
		}

		internal static void StopCo(MonoBehaviour b, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in sCos) if (ReferenceEquals(c.mOwner, b) && which(c)) c.mDone = true;
		}

		static void _Step(Coroutine co)
		{
			while (true)
			{
				IEnumerator top = co.mStack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					co.mDone = true;
					return;
				}
				if (co.mDone) return;
				if (!more)
				{
					co.mStack.Pop();
					if (co.mStack.Count == 0)
					{
						co.mDone = true;
						foreach (Coroutine w in sCos.ToArray())
							if (!w.mDone && w.mKind == 4 && w.mWait == co) _Step(w);
						return;
					}
					continue;
				}
				object y = top.Current;
				co.mFrame = sFrame;
				co.mKind = 0;
				co.mWait = null;
				switch (y)
				{
					case IEnumerator inner:
						co.mStack.Push(inner);
						continue;
					case WaitForSeconds w:
						co.mKind = 1;
						co.mDue = sTime + w.mSeconds;
						break;
					case WaitForEndOfFrame _:
						co.mKind = 3;
						break;
					case Coroutine c:
						co.mKind = 4;
						co.mWait = c;
						break;
				}
				return;
			}
		}

		static void _RunCos(bool endOfFrame)
		{
			foreach (Coroutine co in sCos.ToArray())
			{
				if (co.mDone) continue;
				if (co.mOwner.mDead) { co.mDone = true; continue; }
				bool due = endOfFrame ? co.mKind == 3
					: co.mKind != 3 && co.mFrame < sFrame && (co.mKind == 0
						|| co.mKind == 1 && sTime + Eps >= co.mDue
						|| co.mKind == 4 && co.mWait.mDone);
				if (due) _Step(co);
			}
			sCos.RemoveAll(c => c.mDone);
		}

		static void _RunInvokes()
		{
			List<Pending> due = sInvokes.FindAll(p => !p.Dead && p.Frame < sFrame && sTime + Eps >= p.Due);
			due.Sort((a, b) => a.Due.CompareTo(b.Due));
			foreach (Pending p in due)
			{
				if (p.Dead) continue;
				if (p.Obj.mDead) { p.Dead = true; continue; }
				p.Dead = true;
				_Run(p.Obj, FindMethod(p.Obj.GetType(), p.Name, null, false), null);
			}
			sInvokes.RemoveAll(p => p.Dead || p.Obj.mDead);
		}

		internal static void CancelInv(MonoBehaviour b)
		{
			foreach (Pending p in sInvokes) if (ReferenceEquals(p.Obj, b)) p.Dead = true;
			sInvokes.RemoveAll(p => p.Dead);
		}

		// ---- destroy
		internal static void DestroyNow(Object o)
		{
			if (o.mDead || o.mDying) return;
			if (o is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			List<GameObject> gos = new List<GameObject>();
			List<Component> comps = new List<Component>();
			if (o is GameObject go) _Tree(go, gos, comps);
			else if (o is Component c) comps.Add(c);
			o.mDying = true;
			foreach (GameObject g in gos) g.mDying = true;
			foreach (Component c in comps)
			{
				c.mDying = true;
				if (c is MonoBehaviour b && b.mOn)
				{
					b.mOn = false;
					Call(b, "OnDisable");
				}
			}
			foreach (Component c in comps)
				if (c is MonoBehaviour b && b.mAwoken) Call(b, "OnDestroy");
			foreach (Component c in comps)
			{
				c.mDead = true;
				if (c is MonoBehaviour b) StopCo(b, x => true);
			}
			foreach (GameObject g in gos) g.mDead = true;
			if (o is Component oc) oc.mGameObject.mComps.Remove(oc);
			if (o is GameObject og && og.transform.mParent != null)
			{
				og.transform.mParent.mChildren.Remove(og.transform);
				og.transform.mParent = null;
			}
			o.mDead = true;
		}

		// ---- Instantiate
		internal static Object Clone(Object original)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original.Copy();
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject root;
			sHold++;
			try
			{
				root = _CloneGo(src, pairs, map);
				for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
			}
			finally { sHold--; }
			Transform rt = root.transform;
			rt.localPosition = src.transform.position;
			rt.localRotation = src.transform.rotation;
			Sync(root);
			return (Object)map[original];
		}

		static GameObject _CloneGo(GameObject src, List<Component> pairs, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.mName) { mActive = src.mActive, layer = src.layer };
			map[src] = go;
			foreach (Component c in src.mComps)
			{
				Component n = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform)) Attach(go, n);
				map[c] = n;
				pairs.Add(c);
				pairs.Add(n);
			}
			foreach (Transform t in src.transform.mChildren)
			{
				Transform ct = _CloneGo(t.gameObject, pairs, map).transform;
				ct.mParent = go.transform;
				go.transform.mChildren.Add(ct);
			}
			return go;
		}

		internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerFields(src.GetType())) f.SetValue(dst, _Copy(f.GetValue(src), map));
		}

		static object _Copy(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string) return v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(_Copy(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList l)
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in l) nl.Add(_Copy(e, map));
				return nl;
			}
			object r = Create(t);
			CopyFields(v, r, map);
			return r;
		}

		internal static object Create(Type t)
		{
			return t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

#pragma warning disable SYSLIB0050 // the Serializable / NonSerialized marks are what Unity reads too
		// Unity's serialization rules: public or [SerializeField] instance fields (base class first) of a serializable type.
		internal static List<FieldInfo> SerFields(Type t)
		{
			if (sFields.TryGetValue(t, out List<FieldInfo> l)) return l;
			l = new List<FieldInfo>();
			List<Type> chain = new List<Type>();
			for (Type x = t; x != null && x != typeof(object) && x != typeof(ValueType); x = x.BaseType) chain.Insert(0, x);
			foreach (Type x in chain)
				foreach (FieldInfo f in x.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerType(f.FieldType))
						l.Add(f);
			sFields[t] = l;
			return l;
		}

		internal static bool SerType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && SerElem(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerElem(t.GetGenericArguments()[0]);
			return SerElem(t);
		}

		static bool SerElem(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t)
					&& !(t.Namespace ?? "").StartsWith("System");
		}

#pragma warning restore SYSLIB0050
		internal static IEnumerable<Object> Live(Type t)
		{
			foreach (GameObject g in sObjects.ToArray())
				if (t.IsInstanceOfType(g) && !g.mDead && g.activeInHierarchy && !g.IsPrefab) yield return g;
			foreach (Component c in sComps.ToArray())
				if (t.IsInstanceOfType(c) && !c.mDead && c.mGameObject.activeInHierarchy && !c.mGameObject.IsPrefab) yield return c;
		}
	}
}
