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
 
 
    System.Action mOkCb;
    System.Action mCalcenCb;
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
 
        if (mCalcenCb != null)
        {
            mCalcenCb();
        }
    }
 
 
    public void Open(System.Action okCb, System.Action cancelCb)
    {
        mOkCb = okCb;
        mCalcenCb = cancelCb;
        Visible = true;
    }
 
 
}
