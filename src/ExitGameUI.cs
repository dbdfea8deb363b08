/*
 * Quits the game in a fixed order: showing the screen raises the loading overlay and saves. The
 * save callback drops the overlay and opens an ad, whatever res reports. Once the ad closes, any
 * key quits at once, or a timer quits after one second.
 */
using UnityEngine;

public class ExitGameUI : BaseUI
{
    bool mIsAnyKeyQuitApp;

    public static ExitGameUI Instance { get; private set; }

    public override bool Visible
    {
        set
        {
            VisibleRoot.SetActive(value);
            if (value)
            {
                _OnOpen();
            }
        }

        get
        {
            return VisibleRoot.activeSelf;
        }
    }

    void Awake()
    {
        Instance = this;
    }

	void Start ()
    {		
	}

	void Update()
	{
		if (mIsAnyKeyQuitApp && Input.anyKeyDown) 
		{
			Debug.Log("Application.Quit");
			Application.Quit();			
		}
	}
	
    void _OnOpen()
    {
		LoadingUI.Instance.Visible = true;       
        GSaveMgr.Instance.Save(_OnGSave);
    }
	
	void _OnGSave(bool res)
	{		
		LoadingUI.Instance.Visible = false;
        AdMgr.Instance.OpenIAd(_OnAdClose);
	}
	
	void _OnAdClose()
	{		
		mIsAnyKeyQuitApp = true;
		TimerMgr.Instance.CreateTimer( () => {
			Debug.Log("Application.Quit");
			Application.Quit();			
		}, 1.0f);		
	}
}
