// Helpers that the scene builders use to lay out objects as Unity's inspector would wire them.
using UnityEngine;

static class Kit
{
    /// <summary>A new active object named name under parent (a root when parent is null).</summary>
    public static GameObject Obj(string name, Component parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        return go;
    }

    /// <summary>A new object named name under parent, carrying the component T.</summary>
    public static T Make<T>(string name, Component parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>A new object named after T under parent, carrying T.</summary>
    public static T Make<T>(Component parent = null) where T : Component
    {
        return Make<T>(typeof(T).Name, parent);
    }

    /// <summary>A tween's onFinished wired in the inspector to target.method.</summary>
    public static void OnFinished(UITweener tween, MonoBehaviour target, string method)
    {
        EventDelegate.Add(tween.onFinished, new EventDelegate(target, method));
    }
}
