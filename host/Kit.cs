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

    /// <summary>
    /// A screen's VisibleRoot child, hidden until the screen shows it; fade: a UIPanel that a still TweenAlpha fades in
    /// from 0 over 0.3 s; over: the panel's depth for a screen opened over others, whose Background (a collider under
    /// its widgets) takes the taps meant for the screens below.
    /// </summary>
    public static Transform Vis(Component ui, out GameObject visibleRoot, bool fade = false, int over = 0)
    {
        visibleRoot = Off(Obj("VisibleRoot", ui));
        if (fade)
        {
            TweenAlpha ta = Tw<TweenAlpha>(visibleRoot.AddComponent<UIPanel>());
            ta.from = 0f;
            ta.duration = 0.3f;
        }
        if (over > 0)
        {
            (visibleRoot.GetComponent<UIPanel>() ?? visibleRoot.AddComponent<UIPanel>()).depth = over;
            Make<BoxCollider>("Background", visibleRoot.transform);
        }
        return visibleRoot.transform;
    }

    /// <summary>A lock: an object whose collider takes the taps meant for its parent while it shows.</summary>
    public static GameObject Lock(string name, Component parent)
    {
        return Make<BoxCollider>(name, parent).gameObject;
    }

    /// <summary>go as a button: a collider and a UIButton whose tap calls target's methods in turn.</summary>
    public static GameObject Button(GameObject go, MonoBehaviour target, params string[] methods)
    {
        go.AddComponent<BoxCollider>();
        UIButton b = go.AddComponent<UIButton>();
        foreach (string m in methods)
        {
            b.onClick.Add(new EventDelegate(target, m));
        }
        return go;
    }

    /// <summary>The "+N diamonds" effect prefab, its number in Label01.</summary>
    public static GameObject GoldPlusPrefab()
    {
        GoldPlus gp = PlayerLoop.Prefab("GoldPlus").AddComponent<GoldPlus>();
        gp.Label01 = Make<UILabel>("Label01", gp);
        return gp.gameObject;
    }

    /// <summary>A tween's onFinished wired in the inspector to target.method(parameter).</summary>
    public static void OnFinished(UITweener tween, MonoBehaviour target, string method, Object parameter = null)
    {
        EventDelegate.Add(tween.onFinished, new EventDelegate(target, method, parameter));
    }
}
