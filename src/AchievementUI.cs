/*
 * Shows the achievements screen: one AchievementItem per achievement type, each showing the entry
 * that matches its star count in the record. The first opening builds the data list and the rows;
 * later openings only re-pick entries and refresh the rows. A claim adds a star and saves, then
 * flies a coin toward a fixed point, and only then adds one diamond and refreshes. Rows, data
 * entries and RecordMgr.RData.AchievementStarList are all matched by list position.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class AchievementUI : BaseUI
{
    public UILabel DiamondLabel;
    public UIScrollView SV;
    public UIGrid Grid;

    public GameObject ItemPrefab;
    public GameObject FxStarOn;
    public GameObject FxView;

    bool mIsInit;
    private List<CAchievementData> mDataList = new List<CAchievementData>();
    private List<AchievementItem> mItemList = new List<AchievementItem>();

    public static AchievementUI Instance { get; private set; }

    public override bool Visible
    {
        set
        {
            // Showing removes _OnClose before the fade-in, so a finished fade-in can't deactivate
            // the screen. Hiding adds _OnClose, so VisibleRoot turns off only when the fade-out
            // ends.
            InputMgr.Instance.UpdateLayer(gameObject, value);
            if (value)
            {
                VisibleRoot.SetActive(value);
                EventDelegate.Remove(Ta.onFinished, _OnClose);
                Ta.PlayForward();
                _OnOpen();
            }
            else
            {
                Ta.AddOnFinished(_OnClose);
                Ta.PlayReverse();
            }
        }

        get
        {
            return VisibleRoot.activeSelf;
        }
    }

    private TweenAlpha Ta
    {
        get
        {
            return VisibleRoot.GetComponent<TweenAlpha>();
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        InputMgr.Instance.RegEscKeyUp(gameObject, OnBack);
    }

    void _OnOpen()
    {
        DiamondLabel.text = RecordMgr.Instance.Diamond.ToString();
        if (!mIsInit)
        {
            mIsInit = true;
            var gda = GlobalData.Instance;
            // InitStars stays false while rows are built, so stars already earned light without
            // effects; only stars gained later play them.
            gda.InitStars = false;
            GetAchievementData();
            _CreateItem();
            SetAchievementItemData();
            gda.InitStars = true;
        }
        else
        {
            _RefreshAchievement();
        }

        SV.ResetPosition();
    }

    void _OnClose()
    {
        CancelInvoke();
        VisibleRoot.SetActive(false);
    }


    public void OnBack()
    {
        Visible = false;
        MenuUI.Instance.Visible = true;
    }

    private void _CreateItem()
    {
        for (int i = 0; i < mDataList.Count; i++)
        {
            var itemObj = NGUITools.AddChild(Grid.gameObject, ItemPrefab);           
            var aItem = itemObj.GetComponent<AchievementItem>();
            aItem.gameObject.name = "AchievementItem_" + (i + 1);
            aItem.FxView = FxView;
            aItem.FxPos = FxStarOn.transform.parent.gameObject;
            aItem.Idx = i;
            mItemList.Add(aItem);
        }
        Grid.enabled = true;
    }

    //Get data 全第一星
    void GetAchievementData()
    {
        for (int i = 0; i < CAchievementData.MaxType; i++)
        {
            // Codes are the type number followed by "01"; for example, type 3 gives "301".
            mDataList.Add(CAchievementData.GetData((i + 1) + "01"));
        }
        // 暫時拿掉V4通關獎勵
        mDataList.RemoveAt(6);

        SetTypeData();
    }

    private void _RefreshAchievement()
    {
        SetTypeData();
        SetAchievementItemData();
    }

    //Get data 依解鎖程度跳星
    private void SetTypeData()
    {
        for (int i = 0; i < mDataList.Count; i++)
        {
            List<CAchievementData> TypeDataList = CAchievementData.GetTypeList(mDataList[i].type);
            int starNum = RecordMgr.RData.AchievementStarList[i];
            // A star count picks that entry of the type's list; for example, 2 stars gives the
            // third entry. A count of 5 or more stays on the fifth, so each list needs five
            // entries.
            if (starNum < 5)
            {
                mDataList[i] = TypeDataList[starNum];
            }
            else
            {
                mDataList[i] = TypeDataList[4];//最後一個
            }
        }
    }
    //Set Item
    private void SetAchievementItemData()
    {
        for (int i = 0; i < mItemList.Count; i++)
        {
            CAchievementData cAchievementData = mDataList[i];
            AchievementItem aItem = mItemList[i];

            aItem.goldText.text = "x1";
            int unlockNum = RecordMgr.Instance.GetAchievementValue(cAchievementData.type);
            aItem.Level_UnlockNowNum.text = unlockNum.ToString();
            aItem.Level_UnlockMaxNum.text = cAchievementData.parament.ToString();
            aItem.AchievementName.text = CStringData.GetString(cAchievementData.openfeint_id);
            int starNum = RecordMgr.RData.AchievementStarList[i];

            // A row is claimable once the recorded value reaches the entry's parament with fewer
            // than 5 stars earned, finished at 5 or more stars, and locked otherwise.
            if (unlockNum >= cAchievementData.parament)
            {
                if (starNum < 5)
                {
                    aItem.UnLockerMode();
                }
                else
                {
                    aItem.ReleaseMode();
                }
            }
            else
            {
                aItem.LockerMode();
            }

            aItem.Stars(starNum);
        }
    }

    public void GetReward(int idx)
    {
        SoundMgr.Instance.PlaySound(ResourceMgr.Instance.AchievementClip);
        RecordData rData = RecordMgr.RData;
        // The star is recorded and saved before any animation, while the diamond is only added
        // when the coin flight ends, in ContinueSetReward.
        rData.AchievementStarList[idx]++;
        RecordMgr.OnDataChange();

        // 取得獎勵星星
        mItemList[idx].Stars(rData.AchievementStarList[idx]);
        StartCoroutine("SetCoinFx", idx);
    }
    private IEnumerator SetCoinFx(int idx)
    {
        yield return new WaitForSeconds(0.3f);

        var aItem = mItemList[idx];
        var Coin_sprite = aItem.Coin_sprite;
        var Coin_Prefab = aItem.Coin_Prefab;

        aItem.UnLockMode.GetComponent<BoxCollider>().enabled = false;
        var obj = NGUITools.AddChild(Coin_sprite, Coin_Prefab);
        Coin_sprite.SetActive(false);

        var pos = obj.GetComponent<TweenPosition>();
        obj.transform.parent = FxView.transform;
        pos.from.x = obj.transform.localPosition.x;
        pos.from.y = obj.transform.localPosition.y;

        // Flight time is distance over 2500; for example, a coin 1250 units away takes 0.5
        // seconds, and its DestorySelf lifetime is set to match. from is read after re-parenting,
        // so it is in FxView's space.
        float len = Vector3.Distance(pos.transform.localPosition, new Vector3(412, 988, 0));
        var delTime = len / 2500;
        pos.duration = delTime;
        pos.PlayForward();
        obj.GetComponent<DestorySelf>().lifeTime = delTime;
        yield return new WaitForSeconds(delTime);

        _RewardFx();
    }

    private void _RewardFx()
    {
        FxStarOn.SetActive(true);
        // Stop then Play restarts the burst even if the previous one is still running.
        FxStarOn.GetComponent<ParticleSystem>().Stop();
        FxStarOn.GetComponent<ParticleSystem>().Play();
       
        ContinueSetReward();
    }

    private void ContinueSetReward() 
    {
        var rd = RecordMgr.Instance;
        rd.Diamond += 1;
        DiamondLabel.text = rd.Diamond.ToString();
        _RefreshAchievement();
    }

}
