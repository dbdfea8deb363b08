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

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.mKeep = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)PlayerLoop.Clone(original); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> r = new List<T>();
			foreach (Object o in PlayerLoop.Live(typeof(T))) r.Add((T)o);
			return r.ToArray();
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
