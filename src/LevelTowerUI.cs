/*
 * Runs the singleton chapter-tower screen. On first open it creates, for each chapter from
 * MaxChapter down to 1, a level panel and a chapter header inside Table. Both lists therefore run
 * highest chapter first, with chapter c at index Count - c. DifficultMenu_Setting and Reset_Chap
 * then apply the saved record, and later opens only call Refresh. Chap_OnClick keeps at most one
 * chapter open through mLastUp. In debug autoplay, the lowest locked chapter is remembered so
 * _OnOpen can finish an earlier chapter or unlock the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelTowerUI: BaseUI
{
	public static LevelTowerUI Instance { get; private set; }


	#region FIELD
	//UNITY_OBJ
	public UITable Table;
	public GameObject BlackPanel;
	public GameObject LevelItemPrefab;
	public GameObject ChapItemPrefab;

	public UISlider ScrollviewBar;
	public UILabel DiamondLabel;
	public UIScrollView SV;
	public GameObject CenterObj;
	//[LINE_SP]
	public GameObject GoldPlusPrefab;
	public GameObject GoldPlusPos;
	/// <summary>
	/// Parallel to mLvItemList: the same index holds a chapter's header and its level panel.
	/// </summary>
	private List<LevelTowerChapItem> mChapItemList = new List<LevelTowerChapItem>();
	private List<LevelTowerLvItem> mLvItemList = new List<LevelTowerLvItem>();
	/// <summary>
	/// The chapter whose level panel is currently open, or null when none is.
	/// </summary>
	private LevelTowerChapItem mLastUp;
	//for auto play
	private LevelTowerChapItem mAutoPlayChapItem;
	#endregion

	#region PROPERTY
	public override bool Visible {
		get { return VisibleRoot.activeSelf; }
		set {
			// The shared background panel is hidden while this screen is shown.
			BackgroundPanelUI.Instance.Visible = !value;
			InputMgr.Instance.UpdateLayer(gameObject, value);
			if (value) {
				VisibleRoot.SetActive(value);

				// Removes any close callback still pending from an earlier hide, so a finishing
				// fade cannot deactivate the root after a reopen.
				EventDelegate.Remove(Ta.onFinished, _OnClose);
				Ta.PlayForward();
				_OnOpen();
			} else {
				// Hiding fades out first. The root is deactivated only in _OnClose, once the
				// reverse tween finishes.
				Ta.AddOnFinished(_OnClose);
				Ta.PlayReverse();
			}
		}
	}

	private TweenAlpha Ta {
		get { return VisibleRoot.GetComponent<TweenAlpha>(); }
	}
	#endregion

	#region UNITY_MSG
	private void Awake() {
		Instance = this;
	}

	private void Start() {
		InputMgr.Instance.RegEscKeyUp(gameObject, OnBack);
	}

	private void _OnOpen() {
		if (mChapItemList.Count == 0) {
			for (var i = CLevelData.MaxChapter; 1 <= i; i--) {
				var lvItem = NGUITools.AddChild(Table.gameObject, LevelItemPrefab);
				var chapItem = NGUITools.AddChild(Table.gameObject, ChapItemPrefab);

				var chapItemCs = chapItem.GetComponent<LevelTowerChapItem>();
				var lvItemCs = lvItem.GetComponent<LevelTowerLvItem>();
				chapItemCs.SetData(i, lvItemCs);
				mChapItemList.Add(chapItemCs);

				lvItemCs.SetData(i);
				mLvItemList.Add(lvItemCs);
			}

			Table.Reposition();
			DifficultMenu_Setting();
			Reset_Chap();
			//[LINE_SP]
			DiamondLabel.text = RecordMgr.Instance.Diamond.ToString();
			// Reopens the LastChap chapter after half a second. _OnClose cancels this if the
			// screen closes first.
			Invoke("AutoClick", 0.5f);
		} else {
			Refresh();
		}

		//自動遊玩會自動解鎖章節並進入關卡
		var gData = GlobalData.Instance;
		if (gData.IsDebug && gData.IsAutoPlay && mAutoPlayChapItem != null) {

			var preEmptyChap = -1;
			// Scans the chapters below the locked one and stops at the first missing record. If
			// chapters 1 and 2 are cleared but 3 is not, with 4 locked, chapter 3 is shown instead
			// of unlocking 4.
			for (var chapIdx = 1; chapIdx < mAutoPlayChapItem.Chap; chapIdx++) {
				var chapData = RecordMgr.GetChapData(chapIdx);
				//未擁有的章節.
				if (chapData == null) {
					break;
				}

				if (!chapData.IsAllClear) {
					preEmptyChap = chapIdx;
					break;
				}
			}

			if (preEmptyChap != -1) {//有先前章節未清除
				OnShowChap(preEmptyChap);
			} else {
				//章節解鎖
				gData.AutoPractice(mAutoPlayChapItem.PressUnlock);
			}
		}
	}

	private void _OnClose() {
		CancelInvoke();
		VisibleRoot.SetActive(false);
	}
	#endregion


	#region DEFINE_FUNC
	public void OnBack() {
		Visible = false;
		MenuUI.Instance.Visible = true;
	}

	public void OnShowChap(int chap) {
		var cItem = mChapItemList.Find((LevelTowerChapItem d) => (d.Chap == chap));
		// An unknown chapter number is ignored.
		if (cItem == null) { return; }

		if (mLastUp != null) {
			mLastUp.BackClick();
		}
		cItem.AutoClick();
	}

	public void Chap_OnClick(LevelTowerChapItem cItem,bool trueClick) {
		GlobalData.Instance.Chap = cItem.Chap;
		cItem.LvItem.gameObject.SetActive(true);

		if (trueClick) {
			// A second tap on the open chapter has already toggled its panel shut in
			// LevelTowerChapItem.Click, so only mLastUp is cleared.
			if (cItem == mLastUp) {
				mLastUp = null;
				return;
			} else {
				if (mLastUp != null) {
					mLastUp.BackClick();
				}
			}
		}

		// The diamond refresh runs before the level status, so the Supply flag it sets decides
		// which diamonds _SetLevelStatus hides.
		_RefreshDiamond(cItem);
		_SetLevelStatus(cItem);
		mLastUp = cItem;
	}

	public void DifficultMenu_Setting() {
		var chapCount = mLvItemList.Count;
		for (var i = 0; i < chapCount; i++) {
			var chapItem = mChapItemList[i];
			var lvItem = mLvItemList[i];

			// The lists are descending, so i = 0 is the highest chapter.
			var chapData = RecordMgr.GetChapData(chapCount - i);
			if (chapData != null) {
				chapItem.gameObject.SetActive(true);
				lvItem.gameObject.SetActive(true);
				chapItem.Block.SetActive(false);

				// Unblocks levels in order up to and including the first uncleared one. With
				// levels 1 to 3 cleared, Blocks 0 to 3 are hidden and the rest keep their state.
				for (var j = 0; j < lvItem.Levels.Length; j++) {
					lvItem.Blocks[j].SetActive(false);

					var curLvData = chapData.GetLvData(j + 1);
					if (curLvData == null || !curLvData.IsClearStage) {
						break;
					}
				}
			} else {
				chapItem.gameObject.SetActive(false);
			}

			// Only the level panel of GlobalData.Chap stays active.
			if (GlobalData.Instance.Chap != chapCount - i) {
				lvItem.gameObject.SetActive(false);
			}
		}
	}

	private void Reset_Chap() {
		var chapCount = mChapItemList.Count;
		var maxChapId = 0;
		var isFloodStarted = false;

		mAutoPlayChapItem = null;
		var tmpChapId = -1;

		var chapInfo = RecordMgr.RData.ChapInfo;
		// Walks from the highest chapter down. An unlocked chapter gets FullMode. A locked one
		// gets LockerMode when it is below an unlocked chapter, or directly above one before any
		// unlocked chapter is met. With 1 and 3 unlocked out of 5: 5 skipped, 4 locked, 3 full, 2
		// locked, 1 full.
		for (var iChap = chapCount; 0 < iChap; iChap--) {
			var chapItem = mChapItemList[chapCount - iChap];
			if (chapInfo.HasChapData(iChap)) {
				//完整渲染
				chapItem.FullMode();
				maxChapId = iChap;
				isFloodStarted = true;
			} else if ((isFloodStarted && maxChapId > iChap) || (chapInfo.HasChapData(iChap - 1) && !isFloodStarted)) {
				//只渲染大綱
				chapItem.LockerMode();

				//自動遊玩紀錄最後一章沒解鎖.
				if (tmpChapId == -1 || iChap < tmpChapId) {
					tmpChapId = iChap;
					mAutoPlayChapItem = chapItem;
				}
			}
		}

		Table.enabled = true;
	}

	public void Stop() {

	}

	public void AutoClick() {
		// With 10 chapters and LastChap 3, the index is 7.
		var cItemIdx = mChapItemList.Count - RecordMgr.Instance.LastChap;
		mChapItemList[cItemIdx].AutoClick();
	}

	/// <summary>
	/// Polls forever. While the user drags and Moving is false, chapter pairs more than 2.5 units
	/// from CenterObj are deactivated, and nearer pairs come back only if IsInit. It checks every
	/// 0.01 s while dragging and every 0.1 s otherwise.
	/// </summary>
	private IEnumerator AutoEnable() {
		yield return new WaitForEndOfFrame();
		while (true) {
			if (!GlobalData.Instance.Moving && SV.isDragging) {
				for (var i = 0; i < mChapItemList.Count; i++) {
					var dist = Vector3.Distance(mChapItemList[i].transform.position, CenterObj.transform.position);
					if (Mathf.Abs(dist) > 2.5f) {
						mChapItemList[i].gameObject.SetActive(false);
						mLvItemList[i].gameObject.SetActive(false);
					} else {
						if (mChapItemList[i].IsInit) {
							mChapItemList[i].gameObject.SetActive(true);
							mLvItemList[i].gameObject.SetActive(true);
						}
					}

				}
				yield return new WaitForSeconds(0.01f);
			} else {
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	public void Refresh() {
		DifficultMenu_Setting();
		Reset_Chap();
		Table.Reposition();
		DiamondLabel.text = RecordMgr.Instance.Diamond.ToString();
	}

	private void _SetLevelStatus(LevelTowerChapItem cItem) {
		var gData = GlobalData.Instance;
		var chapData = RecordMgr.GetChapData(cItem.Chap);

		var firstLevelIdx = -1;

		var lvItem = cItem.LvItem;
		for (var lvIdx = 0; lvIdx < lvItem.Levels.Length; lvIdx++) {
			var curLvData = chapData.GetLvData(lvIdx + 1);

			var passIconTc = lvItem.PassIconTcArr[lvIdx];
			// The first uncleared level shows its tip and becomes the autoplay target. Cleared
			// levels play their pass icon forward.
			if (curLvData == null || !curLvData.IsClearStage) {
				passIconTc.PlayReverse();

				if (firstLevelIdx == -1) {
					firstLevelIdx = lvIdx;
					lvItem.Tips[lvIdx].SetActive(true);
				}
			} else {
				passIconTc.PlayForward();
			}

			var diamondObj = lvItem.DiamondSprite[lvIdx];
			// A diamond marks each level whose reward is not yet taken, unless Supply is set, in
			// which case supplyDiamond animates the diamonds in.
			if ((curLvData == null || !curLvData.IsGetRewardGold) && !gData.Supply) {
				diamondObj.SetActive(true);
			} else {
				diamondObj.SetActive(false);
			}
		}

		if (-1 != firstLevelIdx) {
			// The autoplay click waits 1 second plus the configured delay.
			gData.AutoPractice(() => {
				lvItem.Click(lvItem.Levels[firstLevelIdx]);
			}, 1 + gData.AutoPlayDelayTime);

		}
	}

	private void _RefreshDiamond(LevelTowerChapItem cItem) {
		var gData = GlobalData.Instance;
		var chapData = RecordMgr.GetChapData(cItem.Chap);
		// When every reward in the chapter has been collected, Supply is raised and the rewards
		// are reset, so the diamonds return.
		gData.Supply = chapData.IsAllReward;
		string tempString = "";
		// Pads to two digits: chapter 7 sends "11007" and chapter 12 sends "11012".
		if (cItem.Chap < 10) {
			tempString = "0";
		}

		GaMgr.Instance.SendAnalytics("110" + tempString + cItem.Chap, 0);

		if (gData.Supply) {
			chapData.ClearAllReward();
		}
		RecordMgr.OnDataChange();
	}

	public void ShowGoldFx(int value) {
		GameObject tempGoldObj = NGUITools.AddChild(GoldPlusPos, GoldPlusPrefab);
		tempGoldObj.GetComponent<GoldPlus>().Label01.text = " + " + value.ToString();
		// The effect spawns at GoldPlusPos itself.
		tempGoldObj.transform.localPosition = Vector3.zero;
	}
	#endregion
}
