// Stands in for Unity's engine: GameObject, Component, Behaviour and MonoBehaviour (messages run by PlayerLoop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComps = new List<Component>();
		internal bool mActive = true, mPrefab, mKeep;
		Transform mTransform;

		public int layer;

		public GameObject(string name)
		{
			mName = name;
			PlayerLoop.sObjects.Add(this);
			mTransform = new Transform();
			PlayerLoop.Attach(this, mTransform);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return mActive; } }
		public bool activeInHierarchy
		{
			get { return mActive && (mTransform.mParent == null || mTransform.mParent.gameObject.activeInHierarchy); }
		}
		internal bool IsPrefab { get { return transform.root.gameObject.mPrefab; } }

		public void SetActive(bool value)
		{
			if (mActive == value) return;
			mActive = value;
			PlayerLoop.Sync(this);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			PlayerLoop.Attach(this, c);
			PlayerLoop.Sync(this, c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in mComps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return _Collect<T>(false, true, false).ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			List<T> l = _Collect<T>(true, includeInactive, true);
			return l.Count > 0 ? l[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _Collect<T>(true, includeInactive, false).ToArray(); }

		List<T> _Collect<T>(bool deep, bool inactive, bool first)
		{
			List<Component> l = new List<Component>();
			_Walk(typeof(T), deep, inactive, first, l);
			List<T> r = new List<T>();
			foreach (Component c in l) r.Add((T)(object)c);
			return r;
		}
		bool _Walk(Type type, bool deep, bool inactive, bool first, List<Component> into)
		{
			if (!inactive && !activeInHierarchy) return false;
			foreach (Component c in mComps)
			{
				if (!type.IsInstanceOfType(c)) continue;
				into.Add(c);
				if (first) return true;
			}
			if (deep)
				foreach (Transform ch in transform.mChildren.ToArray())
					if (ch.gameObject._Walk(type, true, inactive, first, into)) return true;
			return false;
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!PlayerLoop.Send(this, methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in PlayerLoop.sObjects)
				if (!go.mDead && !go.IsPrefab && go.mName == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject?.transform; } }
		public override string name { get { return mGameObject?.name; } }

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (mGameObject != null) PlayerLoop.Sync(mGameObject, this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken, mOn, mStarted;

		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCo(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = PlayerLoop.FindMethod(GetType(), methodName, value, true);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator e = null;
			try { e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null); }
			catch (TargetInvocationException x) { Debug.LogException(x.InnerException); return null; }
			return PlayerLoop.StartCo(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { PlayerLoop.StopCo(this, c => c.mName == methodName); }
		public void StopAllCoroutines() { PlayerLoop.StopCo(this, c => true); }

		public void Invoke(string methodName, float time)
		{
			if (PlayerLoop.FindMethod(GetType(), methodName, null, false) == null)
			{
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			PlayerLoop.sInvokes.Add(new PlayerLoop.Pending
			{
				Obj = this, Name = methodName, Due = PlayerLoop.sTime + time, Frame = Time.frameCount
			});
		}
		public void CancelInvoke() { PlayerLoop.CancelInv(this); }
	}
}
