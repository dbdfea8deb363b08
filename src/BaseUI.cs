using UnityEngine;

/// <summary>
/// 介面基底 (公開的可視性，BaseUI2 為受保護的版本)
/// </summary>
public class BaseUI : MonoBehaviour
{
    public GameObject VisibleRoot;

    public virtual bool Visible
    {
        get;
        set;
    }
}
