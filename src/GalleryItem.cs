/*
 * One card in the gallery. A "問號" card asks to be unlocked for CCommonData's diamond cost; a card
 * already shown clears its new mark and is selected in GalleryUI.
 */
using UnityEngine;
using System;

public class GalleryItem : MonoBehaviour
{
    public UISprite IconSprite;
    public BoxCollider BoxCollider;
    public GameObject NewIcon;

    public String UnlockWord { get; set; }

    //點擊事件
    public void OnClick()
    {
        string spriteName = IconSprite.spriteName;
        GalleryUI glyUI = GalleryUI.Instance;

        if (spriteName == "問號")
        {
            // 跳對話匡
            int costDiamond = CCommonData.Data.UnlockCardCost;
            string msg = string.Format(CStringData.GetString("UnlockAllCard_01"), costDiamond);


            MsgBoxUI.Instance.ShowAsk(msg, () =>
            {
                RecordMgr recordMgr = RecordMgr.Instance;
                // Diamonds are checked when the player confirms, not when asked. On success the
                // word is recorded, the card shows its gallery sprite, and GalleryUI selects it
                // and updates its unlock count.
                if (recordMgr.Diamond >= costDiamond)
                {
                    recordMgr.Diamond -= costDiamond;
                    CWord word = new CWord(UnlockWord);
                    RecordMgr.AddWord(UnlockWord);
                    IconSprite.spriteName = word.GallerySprite;
                    glyUI.OnSelItem(this);
                    glyUI.UpdateUnlockNum();
                }
                else
                {
                    // Without enough diamonds, the second callback closes the gallery and opens
                    // the store 0.1 seconds later, and the third starts a reward ad.
                    MsgBoxUI.Instance.ShowFail(null, () =>
                    {
                        glyUI.OnBack();
                        TimerMgr.Instance.CreateTimer(MenuUI.Instance.OnStore, 0.1f );
                    }, () =>
                    {
                        RewardAdmob.Instance.Reward_Admob();
                    });
                }
            });
        }
        else
        {
            // 表示他是new了
            if (RecordMgr.IsNewWord(spriteName))
            {
                RecordMgr.DelNewWord(spriteName);
            }
            NewIcon.SetActive(false);
            glyUI.OnSelItem(this);
        }


    }

    //設定表情
    public void SetData(string spriteName, bool isNewIcon)
    {
        IconSprite.spriteName = spriteName;
        BoxCollider.enabled = true;
        // A false isNewIcon leaves NewIcon as it was; only OnClick hides it.
        if (isNewIcon)
        {
            NewIcon.SetActive(true);
        }
    }
}
