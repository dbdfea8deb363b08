/*
 * Holds the expandable list of levels under one chapter. SetData fills each level button's label,
 * two preview cards, pass count and crown color from the record, then collapses the panel to zero
 * height. Click turns the pressed button into a global level number and a number within the
 * chapter, stores both in the global managers, and loads the LevelGame scene. supplyDiamond and
 * SupplyFx show the diamond reward animation and effects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelTowerLvItem : MonoBehaviour
{
	#region FIELD
	//UNITY_OBJ

	public GameObject[] Levels;
	/// <summary>
	/// Blocks, the diamond arrays, card arrays, PassIconTcArr, Tips, CrownSpriteArr and
	/// PassNumLabelArr are indexed by the same level index as Levels, so each needs at least
	/// Levels.Length entries.
	/// </summary>
	public GameObject[] Blocks;
	public GameObject[] DiamondBlock;
	public GameObject[] DiamondSprite;
	public UISprite[] CardSpriteArr1;
	public UISprite[] CardSpriteArr2;
	//[LINE_SP]
	public TweenColor[] PassIconTcArr;
	public GameObject[] Tips;
	public GameObject Supply_Prefab;
	public UISprite[] CrownSpriteArr;
	public UILabel[] PassNumLabelArr;

	/// <summary>
	/// Assigned only in supplyDiamond by a scene-wide name lookup. SupplyFx parents its effects
	/// here, so supplyDiamond must run first.
	/// </summary>
	private GameObject mFxPanel;
	#endregion


	#region PROPERTY
	public int Chap {
		get;
		private set;
	}
	#endregion


	#region UNITY_MSG
	private void Start() {
	}
	#endregion


	#region DEFINE_FUNC
	/// <summary> 進入關卡  </summary>
	public void Click(GameObject obj) {
		// Chapter 3 with 10 buttons gives a base of 20, and "Level (4)" makes it 24. A name
		// matching no case adds nothing.
		var tmpLv = (Chap - 1) * Levels.Length;
		switch (obj.name) {
			case "Level (1)": tmpLv += 1; break;
			case "Level (2)": tmpLv += 2; break;
			case "Level (3)": tmpLv += 3; break;
			case "Level (4)": tmpLv += 4; break;
			case "Level (5)": tmpLv += 5; break;
			case "Level (6)": tmpLv += 6; break;
			case "Level (7)": tmpLv += 7; break;
			case "Level (8)": tmpLv += 8; break;
			case "Level (9)": tmpLv += 9; break;
			case "Level (10)": tmpLv += 10; break;
		}
		var rMgr = RecordMgr.Instance;
		rMgr.Score = 0;
		rMgr.Lv = tmpLv;

		//轉換創卡牌關卡一~十
		var curChapLv = tmpLv;
		// Subtracts the real level count of each earlier chapter. If chapters 1 and 2 have 10
		// levels each, 24 - 10 - 10 gives level 4 of chapter 3.
		for (var i = 0; i < (Chap - 1); i++) {
			curChapLv -= CLevelData.GetChapData(i + 1).Count;
		}
		LevelTowerUI.Instance.BlackPanel.SetActive(true);
		var gData = GlobalData.Instance;
		gData.Load = true;
		gData.ContinueGame = true;
		gData.LvCount = curChapLv;
		gData.Chap = Chap;

		GaMgr.Instance.LogScreen("關卡介面");
		SceneManager.LoadScene("LevelGame");
	}

	public void supplyDiamond() {
		var gData = GlobalData.Instance;
		mFxPanel = GameObject.Find("Fx_Panel");


		// Supply is consumed once: every diamond sprite is shown and scale-animated, then the flag
		// is cleared.
		if (gData.Supply) {

			for (var i = 0; i < DiamondSprite.Length; i++) {
				DiamondSprite[i].SetActive(true);
				DiamondSprite[i].GetComponent<TweenScale>().PlayForward();
			}
			gData.Supply = false;
		}

		// A collapsed panel deactivates itself.
		if (transform.localScale.y == 0) {
			gameObject.SetActive(false);
		}
	}
	
	public void SetData(int chap) {
		var chapData = RecordMgr.GetChapData(chap);
		Chap = chap;
		// Starting collapsed is what LevelTowerChapItem.AutoClick checks (y == 0) to decide
		// whether to open it.
		transform.localScale = new Vector3(1, 0, 1);

		var mixValue = 0;
		for (var i = 0; i < Levels.Length; i++) {
			// The label reads chapter~level, for example "3~4".
			Levels[i].GetComponentInChildren<UILabel>().text = string.Format("{0}~{1}", Chap, (i + 1));

			var lvIdx = (Chap - 1) * Levels.Length + (i + 1);
			var words = CLevelData.GetLvInfo(lvIdx);
			// mixValue carries over between levels, so the cards alternate across the whole
			// chapter. With two words per level, each level's first card gets 0. A level with only
			// one word shifts the pattern.
			if (words != null) {
				if (1 <= words.Length) {
					var cardSprite1 = CardSpriteArr1[i];
					cardSprite1.spriteName = CWord.AutoGetSprite(words[0], mixValue);
					mixValue = 1 - mixValue;
					cardSprite1.enabled = true;
				}
				if (2 <= words.Length) {
					var cardSprite2 = CardSpriteArr2[i];
					cardSprite2.spriteName = CWord.AutoGetSprite(words[1], mixValue);
					mixValue = 1 - mixValue;
					cardSprite2.enabled = true;
				}
			}

			// Without a chapter record, the pass labels and crowns keep their prefab state.
			if (chapData != null) {
				var curLvData = chapData.GetLvData(i + 1);

				var passNum = (curLvData != null) ? curLvData.PassNum : 0;
				var passLabel = PassNumLabelArr[i];
				// The label is hidden when the pass count is 0.
				passLabel.gameObject.SetActive(0 < passNum);
				passLabel.text = passNum.ToString();

				var crownSprite = CrownSpriteArr[i];
				// A missing record or CrownValue 1 gives grey, 2 gives orange, and any other value
				// gives the deeper orange.
				if (curLvData == null || curLvData.CrownValue == 1) {
					crownSprite.color = new Color(0.55f, 0.55f, 0.55f);
				} else if (curLvData.CrownValue == 2) {
					crownSprite.color = new Color(1, 0.5f, 0f);
				} else {
					crownSprite.color = new Color(1, 0.35f, 0f);
				}
			}
		}
	}

	public void Stop() {
	}

	public void SupplyFx() {
		for (var i = 0; i < DiamondSprite.Length; i++) {
			// Spawns one effect per diamond at the matching DiamondBlock position and destroys it
			// after 3 seconds.
			var tempObj = NGUITools.AddChild(mFxPanel, Supply_Prefab);
			tempObj.transform.position = DiamondBlock[i].transform.position;
			Destroy(tempObj, 3);
		}
	}
	#endregion

}
