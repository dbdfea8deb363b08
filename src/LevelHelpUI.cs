/*
 * Three-page help panel that LevelGameStart opens on the first level start. Open stores a callback
 * and shows the panel, which always starts on page one; each OnStory method shows one page and
 * restarts its fade-in tween. OnBack, also bound to the Escape key in Start, hides the panel and
 * then calls the stored callback, which reveals the board.
 */
using UnityEngine;
using System;

public class LevelHelpUI : BaseUI2 {
	#region Public-Property
	public static LevelHelpUI Instance { get; private set; }
    #endregion

	#region Public-Field
	public GameObject Obj1;
	public GameObject Obj2;
    public GameObject Obj3;

	#endregion

	#region Private-Field
	Action mEndCb;
	#endregion

	#region Private-Property
    protected override bool Visible
    {
        get { return VisibleRoot.activeSelf; }
        set
        {
            VisibleRoot.SetActive(value);
            // Each show or hide also updates InputMgr's layer for this object.
            InputMgr.Instance.UpdateLayer(gameObject, value);

            if (value)
            {
                _OnOpen();
            }
        }
    }
	#endregion


	#region Operator-Function
	void Awake()
	{
        Instance = this;
	}

    void Start()
	{
        InputMgr.Instance.RegEscKeyUp(gameObject, OnBack);
	}

	#region Private-Function
    void _OnOpen()
    {
        OnStory01();
    }
	#endregion
	#endregion


	#region Public-Function
	public void OnStory01()
	{
		Obj1.GetComponent<TweenAlpha>().ResetToBeginning();
		Obj1.GetComponent<TweenAlpha>().PlayForward();
		Obj1.SetActive(true);
		Obj2.SetActive(false);
        Obj3.SetActive(false);
	}
	
	public void OnStory02()
	{
		Obj2.GetComponent<TweenAlpha>().ResetToBeginning();
		Obj2.GetComponent<TweenAlpha>().PlayForward();
		Obj1.SetActive(false);
		Obj2.SetActive(true);
        Obj3.SetActive(false);
	}

    public void OnStory03()
    {
        Obj3.GetComponent<TweenAlpha>().ResetToBeginning();
		Obj3.GetComponent<TweenAlpha>().PlayForward();
		Obj1.SetActive(false);
		Obj2.SetActive(false);
        Obj3.SetActive(true);
    }

    // Common Button
    public void OnBack()
    {
        Visible = false;
        if(mEndCb != null)
        {
            mEndCb();
        }
    }

    //-------------
    public void Open(Action endCb)
    {
        mEndCb = endCb;
        Visible = true;
    }
	#endregion

	#region Public-Class
	#endregion
}
