// Stands in for Unity's engine: UnityEngine.Object (null rules, Destroy, Instantiate, DontDestroyOnLoad) and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId;
		internal int mId = ++sNextId;
		internal bool mDead, mDying;
		internal string mName = "";

		internal Object Copy()
		{
			Object o = (Object)MemberwiseClone();
			o.mId = ++sNextId;
			return o;
		}

		public virtual string name { get { return mName; } set { mName = value; } }
		public int GetInstanceID() { return mId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool _Null(Object o) { return (object)o == null || o.mDead; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = _Null(a), bn = _Null(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !_Null(o); }
		public override bool Equals(object o) { return o is Object x ? this == x : o == null && mDead; }
		public override int GetHashCode() { return mId; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!_Null(obj)) PlayerLoop.sDestroys.Add(new PlayerLoop.Pending { Obj = obj, Due = PlayerLoop.sTime + t });
		}
		public static void DestroyImmediate(Object obj) { if (!_Null(obj)) PlayerLoop.DestroyNow(obj); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.mKeep = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)PlayerLoop.Clone(original, null, false); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)PlayerLoop.Clone(original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)PlayerLoop.Clone(original, parent, worldPositionStays);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Instantiate(original, position, rotation, null);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)PlayerLoop.Clone(original, parent, false, position, rotation);
		}
		public static Object Instantiate(Object original) { return PlayerLoop.Clone(original, null, false); }
		public static Object Instantiate(Object original, Transform parent) { return PlayerLoop.Clone(original, parent, false); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in PlayerLoop.Live(type)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> r = new List<T>();
			foreach (Object o in PlayerLoop.Live(typeof(T))) r.Add((T)o);
			return r.ToArray();
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
	public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class DisallowMultipleComponent : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type t) { }
		public RequireComponent(Type t, Type t2) { }
		public RequireComponent(Type t, Type t2, Type t3) { }
	}
}
