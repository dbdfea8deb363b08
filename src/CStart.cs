using UnityEngine;
using UnityEngine.SceneManagement;

public class CStart : MonoBehaviour 
{
	// Use this for initialization
	
	void Start ()
    {
        //-----------------
        string s = "Other";
#if UNITY_IPHONE
            s = "iOS";
#elif UNITY_ANDROID
        s = "Android";
#endif
        s += string.Format(": Start_{0}", GaMgr.Instance.BundleVersion);
        GaMgr.Instance.LogScreen(s);

        //-----------------
        GIapMgr.Instance.InitIAP(OnInitIAP);
    }

    private void OnInitIAP(bool res)
    {
        Debug.Log("初始化IAP: " + res);
        if(!RecordMgr.Instance.IsGoogleSave)
        {
            OnGoogleConnect(false);
        }
        else
        {
            GConnectMgr.Instance.StartConnect(OnGoogleConnect);
        }
    }

    private void OnGoogleConnect(bool res)
    {
        Debug.Log("Google+連線: " + res);
        if(!res)
        {
            _StartGame();
            return;
        }

        GSaveMgr.Instance.StartLoad(OnLoadGSave);
    }

    private void OnLoadGSave(bool res, int state)
    {
        Debug.Log("讀取雲端存檔: res=" + res + ",state=" + state);

        _StartGame();
    }

    private void _StartGame()
    {
        SceneManager.LoadScene(1);
    }
}
