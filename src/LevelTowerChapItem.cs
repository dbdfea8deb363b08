/*
 * Shows one chapter header in the level tower. The header displays the chapter number and preview
 * cards, opens or closes the paired LevelTowerLvItem by toggling its TweenScale, and runs the
 * diamond unlock flow. SetData must run first, because Chap, LvItem and mUnlockCost are read by
 * every other method. FullMode and LockerMode switch between the unlocked and locked looks. Open
 * and close requests go through LevelTowerUI.Chap_OnClick, which tracks the single open chapter.
 */
using UnityEngine;

public class LevelTowerChapItem : MonoBehaviour
{
	#region FIELD
	//UNITY_OBJ
	public GameObject Block;
	public GameObject Item;
	public GameObject Locker;
	public GameObject LockSpriteObj;
	public GameObject BackGround;
	public UILabel ChapLabel;
	public UILabel Chap_number;
	public UISprite[] CardSpriteArr;

	/// <summary>
	/// The unlock price, read in SetData from UnlockLvGoldList at index chap - 1, so chapter 1 uses
	/// entry 0. _PressUnlock2 checks it against Diamond and subtracts it.
	/// </summary>
	private int mUnlockCost;
	#endregion


	#region PROPERTY
	/// <summary>
	/// Set only by FullMode and LockerMode. LevelTowerUI.AutoEnable re-activates only items that
	/// have it set.
	/// </summary>
	public bool IsInit {
		get;
		set;
	}

	public int Chap {
		get;
		set;
	}

	//UNITY_OBJ
	public LevelTowerLvItem LvItem {
		get;
		set;
	}
	#endregion


	#region UNITY_MSG
	private void Start() {
	}
	#endregion


	#region DEFINE_FUNC

	public void Click() {
		// Moving is read by LevelTowerUI.AutoEnable, which skips its distance culling while the
		// flag is true.
		GlobalData.Instance.Moving = true;
		// Recording LastChap lets LevelTowerUI.AutoClick reopen this chapter the next time the
		// tower opens.
		RecordMgr.Instance.LastChap = Chap;
		LvItem.GetComponent<TweenScale>().Toggle();

		// Passing true marks a real tap, so Chap_OnClick can treat a second tap on the open
		// chapter as a close.
		LevelTowerUI.Instance.Chap_OnClick(this, true);
	}

	public void Stop() {
	}

	public void SetData(int chap, LevelTowerLvItem lvItem) {
		LvItem = lvItem;
		Chap = chap;
		Chap_number.text = chap.ToString();
		mUnlockCost = CShopData.UnlockLvGoldList[chap - 1];

		var words = CLevelData.GetChapInfo(Chap);
		if (words == null) { return; }

		var mixValue = 0;
		// Both arrays bound the loop: with 3 sprites and 5 words only 3 cards show, and with 2
		// words the third sprite is left untouched. mixValue alternates 0, 1, 0 across cards.
		for (var i = 0; i < CardSpriteArr.Length; i++) {
			if (i >= words.Length) { break; }

			var cardSprite = CardSpriteArr[i];
			cardSprite.spriteName = CWord.AutoGetSprite(words[i], mixValue);
			mixValue = 1 - mixValue;
			cardSprite.enabled = true;
		}
	}

	public void BackClick() {
		GlobalData.Instance.Moving = true;
		LvItem.GetComponent<TweenScale>().Toggle();
	}

	public void AutoClick() {
		// The level panel starts at y scale 0 (LevelTowerLvItem.SetData), so this only opens a
		// closed panel and never toggles an open one shut. False skips the tap-to-close logic.
		if (LvItem.transform.localScale.y == 0) {
			LvItem.GetComponent<TweenScale>().Toggle();
			LevelTowerUI.Instance.Chap_OnClick(this, false);
		}
	}

	public void PressUnlock() {
		var gData = GlobalData.Instance;
		var lvTowerUI = LevelTowerUI.Instance;

		// The debug autoplay path unlocks the chapter without a prompt and without charging
		// diamonds.
		if (gData.IsDebug && gData.IsAutoPlay) {
			gData.AutoPractice(() => {
				RecordMgr.Instance.LastChap = Chap;
				RecordMgr.RData.ChapInfo.AddChapData(Chap);
				RecordMgr.OnDataChange();
				lvTowerUI.Refresh();
				lvTowerUI.OnShowChap(Chap);
			});
			return;
		}

		var askStr = string.Format(CStringData.GetString("UnlockString"), mUnlockCost, Chap);
		// Chapters up to MaxChapInfo get the chapter-aware prompt, which also receives Chap.
		// Higher chapters get the plain prompt.
		if (Chap <= CLevelData.MaxChapInfo) {
			MsgBoxUI.Instance.ShowAskChap(askStr, Chap, _PressUnlock2);
		} else {
			MsgBoxUI.Instance.ShowAsk(askStr, _PressUnlock2);
		}
	}

	private void _PressUnlock2() {
		var recMgr = RecordMgr.Instance;
		var lvTowerUI = LevelTowerUI.Instance;
		// Equal balances pass: 50 diamonds against a cost of 50 unlocks and leaves 0.
		if (recMgr.Diamond >= mUnlockCost) {
			//分析 & 設定
			recMgr.Diamond -= mUnlockCost;
			// The chapter is padded to two digits, so chapter 3 sends "10003".
			GaMgr.Instance.SendAnalytics(string.Format("100{0:00}", Chap), 0);

			RecordMgr.RData.ChapInfo.AddChapData(Chap);
			RecordMgr.OnDataChange();

			var msgStr = string.Format(CStringData.GetString("UnlockSuccess"), Chap);
			MsgBoxUI.Instance.ShowSuccess(msgStr, () => {
				recMgr.LastChap = Chap;
				lvTowerUI.Refresh();
				lvTowerUI.OnShowChap(Chap);
			});
		} else {
			// The first callback opens the store and hides the tower, showing the menu again when
			// the store closes. The second callback runs the reward ad.
			MsgBoxUI.Instance.ShowFail(null,()=> {
				GlobalData.Instance.OnStore = true;
				lvTowerUI.Visible = false;
				StoreUI.Instance.Open(() => { MenuUI.Instance.Visible = true; });
				},() => {
				RewardAdmob.Instance.Reward_Admob();
			});
		}
	}

	public void FullMode() {
		IsInit = true;
		Block.SetActive(false);
		Item.SetActive(true);
		Locker.SetActive(false);
		LockSpriteObj.SetActive(false);
		gameObject.SetActive(true);
		//[LINE_SP]
		gameObject.GetComponent<UIWidget>().alpha = 1;
		BackGround.GetComponent<UIWidget>().alpha = 1;
	}

	public void LockerMode() {
		IsInit = true;
		Block.SetActive(true);
		Item.SetActive(false);
		Locker.SetActive(true);
		//[LINE_SP]
		LockSpriteObj.SetActive(true);
		ChapLabel.text = Chap.ToString();
		gameObject.SetActive(true);
		//[LINE_SP]
		gameObject.GetComponent<UIWidget>().alpha = 1;
		// The locked look dims the background to 0.8 alpha, while FullMode restores it to 1.
		BackGround.GetComponent<UIWidget>().alpha = 0.8f;
	}
	#endregion

}
