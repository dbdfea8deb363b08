/*
 * Holds shared game state as public fields on one persistent object, plus a debug helper for
 * auto-play. Awake publishes the object through Instance and keeps it alive across scene loads, so
 * other code should only read Instance after Awake has run. AutoPractice runs a callback through
 * TimerMgr only when both IsDebug and IsAutoPlay are on. When the timer fires, it skips the
 * callback if a message box or the level-quit dialog is showing.
 */
using UnityEngine;

public class GlobalData : MonoBehaviour
{
    /// <summary>
    /// Stays null until an Awake runs; if a second GlobalData wakes, its Awake overwrites this
    /// reference.
    /// </summary>
    public static GlobalData             Instance                    { get; private set; }

    // Debug settings
    public bool                          IsDebug                     = false;
    public bool                          IsAutoPlay                  = false;
    public float                         AutoPlayDelayTime           = 1f;

    // Game info
    public int                           Chap                        = 0;
    public int                           Lv                          = 0;
    public int                           LvCount                     = 0;
    public float                         LevelRemainTime             = 0f;
    public bool                          AdSwitch                    = false;
    public int                           GameStat                    = 0;
    public bool                          Moving                      = false;
    public bool                          Supply                      = false;
    public bool                          GetReward                   = false;
    public bool                          InitStars                   = false;
    public bool                          GameEnd                     = false;
    public bool                          Load                        = false;
    public bool                          Jump                        = false;
    public int                           Score                       = 0;
    public int                           BaseScore                   = 0;
    public bool                          OnStore                     = false;
    public int                           LevelLength                 = 0;
    public float                         GameTimer                   = 0f;
    public bool                          Next                        = false;
    public EScene                        LastScene;
    public bool                          AutoRead                    = false;
    public bool                          AutoSave                    = false;
    public bool                          ContinueGame                = false;

    #region MonoBehaviour Callback
    void Awake()
    {
        // MAIN THREAD
        Instance = this;

        // Keeps this object and its field values when a new scene loads, rather than resetting
        // them.
        DontDestroyOnLoad(this);
    }

    // Start is called before the first frame update
    void Start()
    {

    }
    #endregion MonoBehaviour Callback

    public void AutoPractice(System.Action runFunc, float delayTime = -1f)
    {
        // DEBUG
        if (!IsDebug || !IsAutoPlay)
            return;

        // A negative delayTime means use the default: AutoPractice(f) waits AutoPlayDelayTime (1
        // by default), while AutoPractice(f, 0) waits 0.
        float time = (delayTime < 0) ? AutoPlayDelayTime : delayTime;
        TimerMgr.Instance.CreateTimer(() =>
        {
            // Check Pause or not
            if ((MsgBoxUI.IsInit && MsgBoxUI.Instance.Visible) ||
                (LevelQuitUI.Instance && LevelQuitUI.Instance.Visible))
            {
                // The callback is dropped here, not retried, so that auto-play step never runs.
                return;
            }
            runFunc();
        }, time);
    }
}
