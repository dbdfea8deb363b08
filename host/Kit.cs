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

    /// <summary>go, made inactive.</summary>
    public static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>A tween on c's object as the inspector leaves it: still until played, unless it plays on its own when shown.</summary>
    public static T Tw<T>(Component c, bool autoPlay = false) where T : UITweener
    {
        T t = c.gameObject.AddComponent<T>();
        t.enabled = autoPlay;
        return t;
    }

    /// <summary>A screen's VisibleRoot child, hidden until the screen shows it; fade: a UIPanel that a still TweenAlpha fades in from 0 over 0.3 s.</summary>
    public static Transform Vis(Component ui, out GameObject visibleRoot, bool fade = false)
    {
        visibleRoot = Off(Obj("VisibleRoot", ui));
        if (fade)
        {
            TweenAlpha ta = Tw<TweenAlpha>(visibleRoot.AddComponent<UIPanel>());
            ta.from = 0f;
            ta.duration = 0.3f;
        }
        return visibleRoot.transform;
    }

    /// <summary>The "+N diamonds" effect prefab, its number in Label01.</summary>
    public static GameObject GoldPlusPrefab()
    {
        GoldPlus gp = PlayerLoop.Prefab("GoldPlus").AddComponent<GoldPlus>();
        gp.Label01 = Make<UILabel>("Label01", gp);
        return gp.gameObject;
    }

    /// <summary>A tween's onFinished wired in the inspector to target.method.</summary>
    public static void OnFinished(UITweener tween, MonoBehaviour target, string method)
    {
        EventDelegate.Add(tween.onFinished, new EventDelegate(target, method));
    }
}
