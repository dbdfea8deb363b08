// Stand-in for NGUI's EventDelegate: a call to a callback added in code, or to a method (no
// arguments, public or private) of a target wired in the inspector.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [NonSerialized] Callback mCallback;

    public EventDelegate(Callback callback)
    {
        mCallback = callback;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    /// <summary>The callback, or else the target's method (a destroyed target is not called).</summary>
    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
        else if (mTarget != null)
        {
            MethodInfo m = mTarget.GetType().GetMethod(mMethodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            ((Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, m))();
        }
    }

    object _Target { get { return mCallback != null ? mCallback.Target : mTarget; } }
    string _Name { get { return mCallback != null ? mCallback.Method.Name : mMethodName; } }

    /// <summary>Same callback, or same target and method name.</summary>
    bool _Same(EventDelegate o)
    {
        if (mCallback != null && o.mCallback != null)
        {
            return mCallback.Equals(o.mCallback);
        }
        return _Target == o._Target && _Name == o._Name;
    }

    public static void Add(List<EventDelegate> list, Callback callback)
    {
        Add(list, new EventDelegate(callback));
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (!list.Exists(ev._Same))
        {
            list.Add(ev);
        }
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list.RemoveAll(new EventDelegate(callback)._Same) > 0;
    }
}
