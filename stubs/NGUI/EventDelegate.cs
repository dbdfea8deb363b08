// Stand-in for NGUI's EventDelegate: a call to a callback added in code, or to a method (public or
// private, with no argument or the one object parameter set in the inspector) of a target wired there.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] UnityEngine.Object mParameter;
    [NonSerialized] Callback mCallback;

    public EventDelegate(Callback callback)
    {
        mCallback = callback;
    }

    public EventDelegate(MonoBehaviour target, string methodName, UnityEngine.Object parameter = null)
    {
        mTarget = target;
        mMethodName = methodName;
        mParameter = parameter;
    }

    public MonoBehaviour target { get { return mTarget; } }
    public string methodName { get { return mMethodName; } }

    /// <summary>The callback, or else the target's method (a destroyed target is not called).</summary>
    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
        else if (mTarget != null)
        {
            MethodInfo m = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m.Invoke(mTarget, m.GetParameters().Length == 0 ? null : new object[] { mParameter });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    /// <summary>Calls each delegate of a copy of list: callbacks may remove themselves or add others.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
        {
            d.Execute();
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
