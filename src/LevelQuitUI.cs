/*
 * Confirm-quit dialog. Open stores an OK and a cancel callback and shows the panel. OnOk and
 * OnCancel each hide it first and then run their own callback if one was given, and Escape is
 * bound to OnCancel.
 */
using UnityEngine;
 
public class LevelQuitUI : BaseUI
{
 
    static public LevelQuitUI Instance
    {
        get;
        private set;
    }
 
    override public bool Visible
    {
        get { return VisibleRoot.activeSelf; }
        set
        {
            VisibleRoot.SetActive(value);
            InputMgr.Instance.UpdateLayer(gameObject, value);
 
            if (value)
            {
                _OnOpen();
            }
        }
    }
 
    void Awake()
    {
        Instance = this;
    }
 
    // Use this for initialization
    void Start()
    {
        InputMgr.Instance.RegEscKeyUp(gameObject, OnCancel);
 
    }
 
    void _OnOpen()
    {
    }
 
 
    /// <summary>
    /// Both callbacks are replaced on every Open, so only the latest caller's actions run.
    /// </summary>
    System.Action mOkCb;
    System.Action mCancelCb;
    public void OnOk()
    {
        Visible = false;
        if (mOkCb != null)
        {
            mOkCb();
        }
    }
 
    public void OnCancel()
    {
        Visible = false;
 
        if (mCancelCb != null)
        {
            mCancelCb();
        }
    }
 
 
    public void Open(System.Action okCb, System.Action cancelCb)
    {
        mOkCb = okCb;
        mCancelCb = cancelCb;
        Visible = true;
    }
 
 
}
