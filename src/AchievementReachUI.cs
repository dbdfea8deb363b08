/*
 * Shows one achievement banner at a time and queues the rest. Show fills the label and sets
 * Visible, whose setter fades the root in with a TweenAlpha, plays a sound and starts an
 * AutoCloseTime timer on TimerMgr. When that timer sets Visible to false, the fade runs in reverse
 * and _OnClose hides the root, then takes the next queued achievement after 0.1 seconds. Visible
 * reads the root's active flag, so an achievement that arrives during the fade-out is still
 * queued.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementReachUI : BaseUI2
{
    //---------------
    public UILabel TextLabel;
    public float AutoCloseTime;     /// 自動關閉時間

    //---------------
    static private AchievementReachUI mInstance;

    static public AchievementReachUI Instance
    {
        get
        {
            if (mInstance == null)
            {
                // Built on first access from the prefab, parented under the first UIRoot.
                GameObject obj = NGUITools.AddChild(UIRoot.list[0].gameObject, ResourceMgr.Instance.AchievementReachUiPrefab);
                mInstance = obj.GetComponent<AchievementReachUI>();
            }
            return mInstance;
        }
    }

    protected override bool Visible
    {
        get
        {
            return VisibleRoot.activeSelf;
        }
        set
        {
            if (value)
            {
                VisibleRoot.SetActive(value);
                // Detaches the close handler so finishing the fade-in does not close the banner;
                // it is attached again only when fading out.
                EventDelegate.Remove(Ta.onFinished, _OnClose);
                Ta.PlayForward();
                _OnOpen();
            }
            else
            {
                // _OnClose runs once the reverse fade finishes, so the root stays active and
                // Visible stays true until then.
                Ta.AddOnFinished(_OnClose);
                Ta.PlayReverse();
            }
        }
    }

    private TweenAlpha Ta
    {
        get
        {
            return VisibleRoot.GetComponent<TweenAlpha>();
        }
    }

    //---------------
    private int mTimerId;
    /// <summary>
    /// Achievements waiting while the banner is shown, handled first in, first out.
    /// </summary>
    private List<CAchievementData> mShowList = new List<CAchievementData>();

    // Use this for initialization
    void Start()
    {
    }

    void OnDestroy()
    {
        // mTimerId starts at 0 and TimerMgr ids start at 1, so before any open this deletes
        // nothing.
        TimerMgr.Instance.DelTimer(mTimerId);
    }

    private void _OnOpen()
    {
        SoundMgr.Instance.PlaySound(ResourceMgr.Instance.AchievementClip);
        // The id is kept so OnDestroy can cancel a pending auto-close.
        mTimerId = TimerMgr.Instance.CreateTimer(
            () =>
            {
                Visible = false;
            }
            , AutoCloseTime
        );
    }

    private void _OnClose()
    {
        CancelInvoke();

        VisibleRoot.SetActive(false);
        // Removes one entry per close; showing it restarts the open-close cycle, which drains the
        // queue one banner at a time.
        if (mShowList.Count > 0)
        {
            TimerMgr.Instance.CreateTimer(
                () =>
                {
                    CAchievementData data = mShowList[0];
                    mShowList.RemoveAt(0);
                    Show(data);
                }
                , 0.1f
            );
        }
    }

    public void Show(CAchievementData aData)
    {
        if(Visible)
        {
            mShowList.Add(aData);
        }
        else
        {
            // The text comes from CStringData keyed by the achievement's openfeint_id.
            TextLabel.text
                = CStringData.GetString(aData.openfeint_id);
            Visible = true;
        }
    }
}
