/*
 * Base for UI panels: subclasses decide how showing and hiding VisibleRoot works through Visible.
 */
using UnityEngine;

public class BaseUI2 : MonoBehaviour
{
    static public GameObject NowUI;

    public GameObject VisibleRoot;

    protected virtual bool Visible
    {
        get;
        set;
    }
}
