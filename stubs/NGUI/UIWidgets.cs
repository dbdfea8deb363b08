// Stand-in for NGUI's widgets, containers and NGUITools: the components hold their values
// (alpha, color, depth, spriteName, text, value...) and draw nothing.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of UIWidget and UIPanel: what TweenAlpha fades.</summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

/// <summary>depth: panels of a higher depth are drawn over (and take the taps of) those below.</summary>
public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    public int depth;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }
}

/// <summary>
/// list holds the enabled roots, in the order they were enabled (roots left from an earlier run of
/// the program in this process, destroyed without OnDisable, are dropped).
/// </summary>
public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    private void OnEnable()
    {
        list.RemoveAll(r => r == null);
        list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }
}

public class UISlider : MonoBehaviour
{
    public float value = 1f;
}

/// <summary>Nothing is dragged here: isDragging stays false and ResetPosition moves nothing.</summary>
public class UIScrollView : MonoBehaviour
{
    public bool isDragging;

    public void ResetPosition()
    {
    }
}

/// <summary>Cells have no measured size here, so Reposition moves nothing.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellHeight = 200f;

    public void Reposition()
    {
    }
}

/// <summary>Rows have no measured size here, so Reposition moves nothing.</summary>
public class UITable : MonoBehaviour
{
    public void Reposition()
    {
    }
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public State state = State.Normal;
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>The tap that reached the button: calls each delegate of onClick while it is enabled.</summary>
    public void OnClick()
    {
        if (enabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

public static class NGUITools
{
    /// <summary>A clone of prefab under parent: local position zero, scale one, parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}
