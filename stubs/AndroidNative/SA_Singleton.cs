// Stand-in for the Android plug-in's SA_Singleton<T>: Instance makes a kept GameObject carrying T
// when there is none (or it was destroyed, e.g. between runs of the program in one process). The
// plug-in's answers come from the device on a later frame: Later queues them here.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T mInstance;
    private readonly List<KeyValuePair<float, Action>> mLater = new List<KeyValuePair<float, Action>>();

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                mInstance = go.AddComponent<T>();
            }
            return mInstance;
        }
    }

    /// <summary>Runs answer on a frame after this one (real time, so also while the game is paused).</summary>
    protected void Later(Action answer)
    {
        mLater.Add(new KeyValuePair<float, Action>(Time.realtimeSinceStartup, answer));
    }

    protected void Update()
    {
        float now = Time.realtimeSinceStartup;
        List<KeyValuePair<float, Action>> due = mLater.FindAll(p => p.Key < now);
        mLater.RemoveAll(p => p.Key < now);
        foreach (KeyValuePair<float, Action> p in due)
        {
            p.Value();
        }
    }

    /// <summary>
    /// Fire calls each handler of an event, except those on destroyed objects: they were added by an
    /// earlier run of the program in this process, whose objects are gone.
    /// </summary>
    private static Delegate[] _Alive(Delegate handlers)
    {
        return handlers == null ? new Delegate[0]
            : Array.FindAll(handlers.GetInvocationList(), h => !(h.Target is UnityEngine.Object o && o == null));
    }

    protected static void Fire(Action handlers)
    {
        foreach (Action h in _Alive(handlers))
        {
            h();
        }
    }

    protected static void Fire<A>(Action<A> handlers, A a)
    {
        foreach (Action<A> h in _Alive(handlers))
        {
            h(a);
        }
    }

    protected static void Fire<A, B>(Action<A, B> handlers, A a, B b)
    {
        foreach (Action<A, B> h in _Alive(handlers))
        {
            h(a, b);
        }
    }
}
