/*
 * Shows one achievement row for AchievementUI: its locked, claimable or finished state and a row
 * of stars. Stars lights only stars not yet lit. A tap on the claimable state disables that tap
 * and asks AchievementUI.GetReward to pay out for this row's Idx.
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour
{
    public TweenAlpha[] temp_Star;
    public GameObject LockMode;
    public GameObject UnLockMode;
    public UILabel goldText;
    public UILabel Level_UnlockNowNum;
    public UILabel Level_UnlockMaxNum;
    public UILabel AchievementName;
    public GameObject Reward_Widget;
    public GameObject Coin_Prefab;
    public GameObject Coin_sprite;
    public GameObject StarFx;

    private int mStar;
    private int mLastStar;

    public int Idx { get; set; }
    public GameObject FxView { get; set; }
    public GameObject FxPos { get; set; }

    void Start()
    {
        mStar = 0;
        mLastStar = 0;
    }

    #region

    public void Click_LockMode()
    {
    }

    public void Click_UnLockMode()
    {
        // The collider goes off first, so a second tap can't claim again before the row is
        // refreshed.
        UnLockMode.GetComponent<BoxCollider>().enabled = false;
        AchievementUI.Instance.GetReward(Idx);
    }
    #endregion
    /// <summary>
    /// Stars only ever rise: from 1 star, Stars(3) lights indices 1 and 2, and any value not above
    /// the current count does nothing. temp_Star needs as many entries as the highest count passed.
    /// </summary>
    public void Stars(int starNum)
    {
        if (starNum > mStar)
        {
            mStar = starNum;
            if (mLastStar < mStar)
            {
                for (int i = mLastStar; i < mStar; i++)
                {
                    StarOn(i);
                }
                mLastStar = mStar;
            }
        }
    }
    private void StarOn(int idx)
    {
        temp_Star[idx].enabled = true;
        temp_Star[idx].GetComponent<TweenScale>().PlayForward();
        // InitStars is false while AchievementUI builds the rows, so stars already earned light
        // without the burst. The burst is moved under FxPos and put on layer 10.
        if (GlobalData.Instance.InitStars)
        {
            GameObject obj = NGUITools.AddChild(temp_Star[idx].gameObject, StarFx);
            obj.transform.parent = FxPos.transform;
            obj.layer = 10;
        }
    }
    public void LockerMode()
    {
        LockMode.GetComponent<TweenAlpha>().PlayForward();
        LockMode.GetComponent<BoxCollider>().enabled = true;
        UnLockMode.GetComponent<TweenAlpha>().PlayReverse();
        UnLockMode.GetComponent<BoxCollider>().enabled = false;
    }

    public void UnLockerMode()
    {
        LockMode.GetComponent<TweenAlpha>().PlayReverse();
        LockMode.GetComponent<BoxCollider>().enabled = false;
        UnLockMode.GetComponent<TweenAlpha>().PlayForward();
        UnLockMode.GetComponent<BoxCollider>().enabled = true;
        Coin_sprite.SetActive(true);
    }

    /// <summary>
    /// Same look as UnLockerMode but with both colliders off and the reward hidden, leaving a
    /// finished row that takes no taps.
    /// </summary>
    public void ReleaseMode() 
    {
        LockMode.GetComponent<TweenAlpha>().PlayReverse();
        LockMode.GetComponent<BoxCollider>().enabled = false;
        UnLockMode.GetComponent<TweenAlpha>().PlayForward();
        UnLockMode.GetComponent<BoxCollider>().enabled = false;
        Reward_Widget.SetActive(false);
    }

}
