using UnityEngine;

/// <summary>
/// 資源管理器 (開始場景指定的預置體與音效)
/// </summary>
public class ResourceMgr : MonoBehaviour
{
    public static ResourceMgr Instance { get; private set; }

    //---------------
    // 預置體
    public GameObject LoadingUiPrefab;
    public GameObject StoreUiPrefab;
    public GameObject AchievementReachUiPrefab;
    public GameObject MsgBoxUiPrefab;

    //---------------
    // 音效
    public AudioClip NormalBgClip;
    public AudioClip Remain10sBgClip;
    public AudioClip AchievementClip;
    public AudioClip RightClip;
    public AudioClip ErrorClip;
    public AudioClip TreasureClip;
    /// <summary>
    /// 連擊音階 (Do Re Mi ... 8 個)
    /// </summary>
    public AudioClip[] DoReMiAudioClipArr = new AudioClip[8];

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }
}
