/*
 * Runs the tile-matching board of a level: it lays out a grid of PicBlockItem cells inside an
 * empty border ring, fills the inner cells with shuffled pairs, and links two matching cells when
 * a path of at most two turns through empty cells joins them. Clicks, hints and auto links all
 * reach _TestClickSuccess, which scores the link and then queues a follow-up (shuffle, slide or
 * triple auto link) on PipelineMgr; queued steps only advance from Update while IsBusy is false. A
 * timed chain refills pairs of empty cells, and a coroutine decays the combo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelBlockUI : BaseUI
{
	/// <summary>
	/// The board is 8 rows by 6 columns of cards (HEIGHT, WIDTH) inside a one-cell border, so
	/// mAllBlock is 10 by 8; the border lets link paths run around the outside of the cards.
	/// </summary>
	const int MAX_HEIGHT = 8 + 2;
	const int MAX_WIDTH = 6 + 2;
	const int HEIGHT = MAX_HEIGHT - 2;
	const int WIDTH = MAX_WIDTH - 2;

	/// <summary>
	/// Delay in seconds before a shuffle or slide queued after a link starts.
	/// </summary>
	const float CLICK_WAITING_TIME = 0.6f;

	//---------------------------------
	// Public-Property
	public static LevelBlockUI Instance { get; private set; }
	/// <summary>
	/// Showing resets the panel alpha and builds a new board through _OnOpen; hiding cancels
	/// Invokes, coroutines and this object's pipeline steps, then saves the level.
	/// </summary>
	public override bool Visible
	{
		get { return VisibleRoot.activeSelf; }
		set
		{
			VisibleRoot.SetActive(value);
			if (value)
			{
				Alpha = 1.0f;
				_OnOpen();
			}
			else
			{
				_OnClose();
			}
		}
	}
	public float Alpha
	{
		set
		{
			VisibleRoot.GetComponent<UIPanel>().alpha = value;
		}
	}
	// For combo
	public bool IsBusy { get; private set; }
	/// <summary>
	/// Links in the current combo; _SuccessLink raises it (capped at 99) and the Combo coroutine
	/// sets it back to 0 once mComboTimeCount runs out.
	/// </summary>
	public int ComboCount { get; private set; }
	/// <summary>
	/// Added to every delay of the refill chain in _OnRestoreBlock; LevelGameStart sets it from the
	/// saved level data.
	/// </summary>
	public float OffsetRecreateTime { get; set; } // recreate offset time
	//---------------------------------
	// Public-Field
	public GameObject WaitProcessing;
	public UIGrid Grid;
	public GameObject PicBlockItemPrefab;
	public GameObject ComboPanel;
	public GameObject ComboPrefab;
	public GameObject LinkFxPanel;
	public GameObject LinkFxPrefab;
	//---------------------------------
	// Private-Field
	float mComboTimeCount;
	/// <summary>
	/// Cells that held a card when the level was built; _OnRestoreBlock only refills cells from
	/// this list.
	/// </summary>
	List<PicBlockItem> mBlockList = new List<PicBlockItem>();
	/// <summary>
	/// Per picture name, the state passed to CWord.AutoGetSprite next, flipped between 0 and 1 on
	/// each pick in "hira+kata" mode.
	/// </summary>
	Dictionary<string, int> mImgStateDict = new Dictionary<string, int>(); // 前拼~後拼
	//---------------------------------
	Texture2D mLineTx;
	Texture2D mCornerTx;
	//---------------------------------
	PicBlockItem[,] mAllBlock;
	PicBlockItem[,] mCardBlock;
	/// <summary>
	/// Card Ids of pending clicks, at most two; an Id is row * WIDTH + column in mCardBlock.
	/// </summary>
	List<int> mClick = new List<int>();
	/// <summary>
	/// Shortest path found by the last _CheckPath call and the line image for each of its cells,
	/// matched by index.
	/// </summary>
	List<PicBlockItem> mPathList = new List<PicBlockItem>();
	List<ELineImg> mImgList = new List<ELineImg>();

	//---------------------------------
	bool mIsLink3;
	bool mIsLock;
	int mLink3Count;

	//---------------------------------
	int mMoveDir;

	CLevelData mLvData;
	/// <summary>
	/// Index into mLvData.RecreateTimeArr for the next refill delay.
	/// </summary>
	int mRbDataIdx;


	//---------------------------------
	// Operator-Function
	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		mLineTx = Resources.Load("Line/線") as Texture2D;
		mCornerTx = Resources.Load("Line/轉線") as Texture2D;
	}

	void Update()
	{
		// Queued steps are not advanced while a shuffle or slide has IsBusy set.
		var plMgr = PipelineMgr.Instance;
		if (!IsBusy)
		{
			plMgr.OnUpdate(this);
		}
	}

	// Private_Function
	//--------------------------------------------------------------------------
	void _OnOpen()
	{
		var gd = GlobalData.Instance;

		mLvData = CLevelData.GetLevel(gd.Lv);

		// Only moving levels use mMoveDir.
		if (mLvData.IsMove != 0)
		{
			mMoveDir = Random.Range(0, 4);
		}

		// _CreateBlock must run first, because _InitPicBlock fills the cells it creates.
		_CreateBlock();
		_InitPicBlock();

		StartCoroutine("Combo");

		// The first refill waits RecreateTimeArr[0] plus the offset; each refill then schedules
		// the next.
		if (mLvData.RecreateTimeArr.Length > 0)
		{
			mRbDataIdx = 0;
			PipelineMgr.Instance.Add(this, _OnRestoreBlock, mLvData.RecreateTimeArr[mRbDataIdx] + OffsetRecreateTime);
		}

		gd.AutoPractice(OnAutoLink, -1f);
	}

	void _OnClose()
	{
		CancelInvoke();
		StopAllCoroutines();
		PipelineMgr.Instance.Clear(this);

		// Save current Lv
		var rcMgr = RecordMgr.Instance;
		rcMgr.Lv = GlobalData.Instance.Lv;
	}

	//------------------------------------
	// public-function

	public void OnClick(int Id)
	{
		// A third click is ignored until ResetClick clears the pending pair.
		if (mClick.Count < 2)
		{
			mClick.Add(Id);
			if (mClick.Count == 2)
			{
				int id0 = mClick[0];
				// Card Id to border-inclusive grid coordinates: Id 13 gives column 13 % 6 = 1 and
				// row 13 / 6 = 2, so x1 = 2, y1 = 3 in mAllBlock.
				int x1 = (id0 % WIDTH) + 1;
				int y1 = (id0 / WIDTH) + 1;

				int id1 = mClick[1];
				int x2 = (id1 % WIDTH) + 1;
				int y2 = (id1 / WIDTH) + 1;

				// ResetClick hides it again once the attempt is judged.
				WaitProcessing.SetActive(true);
				_TestClickSuccess(x1, y1, x2, y2, ELinkMode.User);
			}
		}
	}

	/// <summary>
	/// Makes one automatic link, used for hints, debug auto play and the triple-link card. A
	/// pending triple link spends no tip; a plain hint costs one Tip, counts in HintCount, and does
	/// nothing when no tips are left.
	/// </summary>
	public void OnAutoLink()
	{
		var recMgr = RecordMgr.Instance;

		var gd = GlobalData.Instance;
		if (gd.GameEnd)
			return;

		bool isAutoPlay = gd.IsDebug && gd.IsAutoPlay;

		var plMgr = PipelineMgr.Instance;
		// While busy, a triple link or auto play retries every 0.1 s; a plain hint made while busy
		// is dropped.
		if (IsBusy)
		{
			if (mLink3Count > 0)
			{
				Invoke("OnAutoLink", 0.1f);
				return;
			}
			if (isAutoPlay)
			{
				Invoke("OnAutoLink", 0.1f);
				return;
			}
		}
		else
		{
			// Counting down: a card adding 3 gives links at 3→2 and 2→1, each queuing the next
			// after 0.3 s, and a last one at 1→0 that clears mIsLink3.
			if (mLink3Count > 0)
			{
				mLink3Count--;
				if (mLink3Count > 0)
				{
					plMgr.Add(this, OnAutoLink, 0.3f);
				}
				else
				{
					mIsLink3 = false;
				}
			}
			else
			{
				if (isAutoPlay)
				{
					gd.AutoPractice(OnAutoLink, -1f);
				}
				else
				{
					if (recMgr.Tip <= 0)
						return;

					recMgr.HintCount++;
					recMgr.Tip--;
				}
			}
			// Pending clicks are unselected first; AutoLink mode links the first matching pair
			// _CheckAllLink finds.
			_ResetAllClick();
			_CheckAllLink(ELinkMode.AutoLink);
		}
	}

	/// <summary>
	/// Timed refill: gives two random empty card cells the same new content, then schedules itself
	/// again.
	/// </summary>
	void _OnRestoreBlock()
	{
		if (GlobalData.Instance.GameEnd)
			return;

		var plMgr = PipelineMgr.Instance;
		// mIsLock is only set by a failed shuffle, which still holds IsBusy, so while it is set
		// the 0.1 s busy retry is skipped.
		if (!mIsLock)
		{
			if (IsBusy || mIsLink3)
			{
				Invoke("_OnRestoreBlock", 0.1f);
				return;
			}
		}

		// Shuffling a copy picks two random empty cells; nothing is refilled when fewer than two
		// are free.
		var shuffledList = new List<PicBlockItem>();
		shuffledList.AddRange(mBlockList);
		MyApi.ShuffleListData(shuffledList);
		PicBlockItem emptyPb1 = null;
		PicBlockItem emptyPb2 = null;

		for (int i = 0; i < shuffledList.Count; i++)
		{
			var pb = shuffledList[i];
			if (pb.SpriteName != "空白")
				continue;

			if (emptyPb1 == null)
			{
				emptyPb1 = pb;
			}
			else if (emptyPb2 == null)
			{
				emptyPb2 = pb;
				break;
			}
		}

		if (emptyPb1 != null && emptyPb2 != null)
		{
		    var rndMgr = RandomMgr.Instance;

            var common = CCommonData.Data;
            // The picked index is cast straight to ERestoreType, so the weights have to be listed
            // in the enum's order.
            int idx = rndMgr.RangeIdx("LvBcUI_BlockType", new int[] {
                common.ProbNormal,
                common.ProbRandom,
                common.ProbLink3,
                common.ProbDir,
            }, false);
            var rsType = (ERestoreType)idx;
            // A locked call always refills a Direction pair.
            if (mIsLock)
            {
                rsType = ERestoreType.Direction;
            }

			string name = string.Empty;
			int dir = -1; // direction
			// Normal gets a fresh picture name and Direction a random 0 to 3; other types keep an
			// empty name and -1.
			switch (rsType)
			{
				case ERestoreType.Normal:
					name = _GetNextBlock();
					break;
					
				case ERestoreType.Direction:
					dir = rndMgr.Range("LvBcUI_Dir", 0, 4, false);
					break;
			}

			emptyPb2.OnRestoreBlock(rsType, name, dir, null);

			// Only the first cell's callback checks the board, shuffling when the refill leaves no
			// possible link.
			emptyPb1.OnRestoreBlock(rsType, name, dir, delegate
			{
				var res = _CheckAllLink(ELinkMode.CheckMode);
				if (res == CheckLinkResEnum.NoLink)
				{
					plMgr.Add(this, delegate
					{
						_RandomBlock(CLICK_WAITING_TIME);
					}, 0f);
				}
			});
		}

		if (mIsLock)
		{
			mIsLock = false;
		}
		else
		{
			// The index stops at the last entry, so its delay repeats: times {10, 8, 5} with
			// offset -2 give waits 8, 6, 3, 3, ...; a locked call only clears the lock and
			// schedules nothing.
			if (mRbDataIdx < mLvData.RecreateTimeArr.Length - 1)
				mRbDataIdx++;
			plMgr.Add(this, _OnRestoreBlock, mLvData.RecreateTimeArr[mRbDataIdx] + OffsetRecreateTime);
		}
	}

	public void ShowUI()
	{
		Alpha = 1f;
	}

	public void HideUI()
	{
		Alpha = 0f;
	}

	//--------------------------------
	void _CreateBlock()
	{
		// Every cell starts as "空白"; border cells get Id 0 and stay empty, so paths can pass
		// through them.
		mAllBlock = new PicBlockItem[MAX_HEIGHT, MAX_WIDTH];
		mCardBlock = new PicBlockItem[HEIGHT, WIDTH];

		for (int y = 0; y < MAX_HEIGHT; y++)
		{
			for (int x = 0; x < MAX_WIDTH; x++)
			{
				var obj = NGUITools.AddChild(Grid.gameObject, PicBlockItemPrefab);
				var pbItem = obj.GetComponent<PicBlockItem>();
				pbItem.SpriteName = "空白";
				pbItem.FrameSprite.spriteName = "空白"; 
				mAllBlock[y, x] = pbItem;

				if (x == 0 || x == WIDTH + 1 || y == 0 || y == HEIGHT + 1)
				{
					pbItem.Id = 0;
				}
				else
				{
					mCardBlock[y - 1, x - 1] = pbItem;
					// Example: mAllBlock[3, 2] becomes mCardBlock[2, 1] with Id 2 * 6 + 1 = 13.
					mCardBlock[y - 1, x - 1].Id = (y - 1) * WIDTH + x - 1;
				}
			}
		}
	}

	//---------------------------
	// Combo
	IEnumerator Combo()
	{
		var gd = GlobalData.Instance;

		// Every 0.1 s, counts mComboTimeCount down while a combo runs, pausing while the store is
		// open or the board is busy, and ends the combo at 0; combo_time 2 lasts about 20 ticks.
		while (true)
		{
			if (ComboCount != 0)
			{
				if (mComboTimeCount <= 0f){
					mComboTimeCount = 0f;
					ComboCount = 0;
				}
				else if (mComboTimeCount > 0f && !gd.OnStore && !IsBusy)
				{
					mComboTimeCount -= 0.1f;
				}
			}

			yield return new WaitForSeconds(0.1f);

			// GameEnd is read after the wait, so the loop stops at most one tick after the game
			// ends.
			if(gd.GameEnd)
				break;
		}
	}

	//--------------------
	void _InitPicBlock()
	{
		//------------
		// create list
		var dataList = new List<string>();

		// Names are added in pairs, so an odd CoordinateNum still yields an even count: 5 gives 6
		// names.
		while (dataList.Count < mLvData.CoordinateNum)
		{
			string picName = _GetNextBlock();
			dataList.Add(picName);
			dataList.Add(picName);
		}

		// shuffle
		MyApi.ShuffleListData(dataList);

		//---------------
		LevelWinUI.Instance.TeachingWord = dataList[0].Split('_')[1];

		//--------------
		mBlockList.Clear();
		int dataIdx = 0;
		for (int y = 0; y < HEIGHT; y++)
		{
			for (int x = 0; x < WIDTH; x++)
			{
                var pb = mCardBlock[y, x];
                // X and Y are mAllBlock coordinates, one more than the card indices, as
                // _TestClickSuccess expects.
                pb.X = x + 1;
                pb.Y = y + 1;
				int idx = y * WIDTH + x;
				// CoordinateArr is row-major over the card cells: 1 takes the next shuffled name,
				// 2 becomes an obstacle, any other value stays empty; the count of 1s must not
				// exceed the names built above.
				switch (mLvData.CoordinateArr[idx])
				{
					case 1:
						mBlockList.Add(pb);
                        pb.SetData(dataList[dataIdx++], idx);
						break;
					case 2:
						pb.SpriteName = "障礙";
						break;
				}
				
			}
		}
	}

	/// <summary>
	/// Weighted pick from the level's pictures; in "hira+kata" mode the same name gets state 0, 1,
	/// 0, ... on successive picks.
	/// </summary>
	string _GetNextBlock()
	{
		var rnd = RandomMgr.Instance;
		int idx = rnd.RangeIdx("LvBcUI_RndBlock", mLvData.RoleImgProbArr, true);
		string name = mLvData.RoleImgArr[idx];

		var recMgr = RecordMgr.Instance;

        if (recMgr.Language == "hira+kata")
        {
            if (!mImgStateDict.ContainsKey(name))
            {
                mImgStateDict[name] = 0;
            }
            var state = mImgStateDict[name];
            mImgStateDict[name] = 1 - state;

            name = CWord.AutoGetSprite(name, state);
        }
        else
        {
            name = CWord.AutoGetSprite(name, 0);
        }
		return name;
	}

	/// <summary>
	/// Decides whether two cells link and, outside CheckMode and DirMode, performs the link. Names
	/// are compared by the segment after the first '_' (Split index 1), ignoring case, so "a_Word"
	/// and "b_word" match.
	/// </summary>
	bool _TestClickSuccess(int sX, int sY, int eX, int eY, ELinkMode linkMode)
	{
		// The same cell clicked twice clears both clicks.
		if (sX == eX && sY == eY)
		{
			if (linkMode == ELinkMode.User)
			{
				ResetClick(false);
			}
			return false;
		}

		string name1 = mAllBlock[sY, sX].SpriteName;
		if (name1.Contains("_"))
		{
			name1 = name1.Split('_')[1];
		}

		string name2 = mAllBlock[eY, eX].SpriteName;
		if(name2.Contains("_"))
		{
			name2 = name2.Split('_')[1];
		}

		// On a mismatch or no path, User mode keeps the second click as the new selection.
		if (name1.ToLower() != name2.ToLower())
		{
			if (linkMode == ELinkMode.User)
			{
				ResetClick(true);
			}
			return false;
		}

		_CheckPath(sX, sY, eX, eY);

		if (mPathList.Count == 0)
		{
			if (linkMode == ELinkMode.User)
			{
				ResetClick(true);
			}
			return false;
		}

		// Check modes stop here, so _CheckAllLink can probe pairs without changing the board;
		// mPathList stays filled until the next search clears it.
		if (linkMode == ELinkMode.CheckMode || linkMode == ELinkMode.DirMode)
		{
			return true;
		}

		// Each path cell gets its line texture and rotation from its image; None cells draw
		// nothing.
		for (int i = 0; i < mPathList.Count; i++)
		{
			var pb = mPathList[i];
			var img = mImgList[i];
			switch (img)
			{
				case ELineImg.None: continue;
				case ELineImg.LineH:
					pb.LineTx.mainTexture = mLineTx;
					pb.LineAngle = 90f;
					break;
				case ELineImg.LineV:
					pb.LineTx.mainTexture = mLineTx;
					pb.LineAngle = 0f;
					break;
				case ELineImg.CornerLU:
					pb.LineTx.mainTexture = mCornerTx;
					pb.LineAngle = 180f;
					break;
				case ELineImg.CornerRU:
					pb.LineTx.mainTexture = mCornerTx;
					pb.LineAngle = 90f;
					break;
				case ELineImg.CornerLD:
					pb.LineTx.mainTexture = mCornerTx;
					pb.LineAngle = -90f;
					break;
				case ELineImg.CornerRD:
					pb.LineTx.mainTexture = mCornerTx;
					pb.LineAngle = 0f;
					break;
			}

			pb.DrawLine();
		}

		// _SuccessLink runs before ComboFx, so the effect shows the already raised ComboCount.
		_SuccessLink();

        if (linkMode != ELinkMode.User)
        {
            // Only non-user links play the word here.
            SoundMgr.Instance.PlayWord(name1);
        }

		mPathList[0].OnLink(true);
		var lastPb = mPathList[mPathList.Count - 1];
		lastPb.ComboFx(ComboCount);
		lastPb.OnLink(linkMode == ELinkMode.AutoLink);

		// Cleared before the recheck below, which runs _CheckPath again.
		mPathList.Clear();
		mImgList.Clear();

		if (linkMode == ELinkMode.User)
		{
			ResetClick(false);
		}


		// CheckMode can't perform another link; this recheck also ends the game when the board is
		// empty.
		var checkLinkRes = _CheckAllLink(ELinkMode.CheckMode);
		if (GlobalData.Instance.GameEnd)
			return true;

		var plMgr = PipelineMgr.Instance;
		// Follow-ups depend on the linked name: "重置牌" shuffles, a name in BLOCK_NAME_DIR_LIST
		// slides toward its index in that list, "三連消牌" owes three auto links (shuffling first if
		// none exist), moving levels slide toward mMoveDir, and otherwise a board with no link is
		// shuffled.
		if (name1 == "重置牌")
		{
			plMgr.Add(this, delegate
			{
				_RandomBlock(CLICK_WAITING_TIME);
			}, 0f);
		}
		else if (Const.BLOCK_NAME_DIR_LIST.Contains(name1))
		{
			int dir = Const.BLOCK_NAME_DIR_LIST.IndexOf(name1);
			plMgr.Add(this, delegate
			{
				_MoveBlock(dir, CLICK_WAITING_TIME);
			}, 0f);
		}
		else if (name1 == "三連消牌")
		{
			if (checkLinkRes == CheckLinkResEnum.NoLink)
			{
				plMgr.Add(this, delegate
				{
					_RandomBlock(CLICK_WAITING_TIME);
				}, 0f);
			}

			// Only the first card starts _Link3; more cards while links are pending just add three
			// more.
			if (mLink3Count == 0)
			{
				plMgr.Add(this, delegate
				{
					_Link3(CLICK_WAITING_TIME);
				}, 0f);
			}
			mLink3Count += 3;
		}
		else if (mLvData.IsMove != 0)
		{
			plMgr.Add(this, delegate
			{
				_MoveBlock(mMoveDir, CLICK_WAITING_TIME);
			}, 0f);
		}
		else if (checkLinkRes == CheckLinkResEnum.NoLink)
		{
			plMgr.Add(this, delegate
			{
				_RandomBlock(CLICK_WAITING_TIME);
			}, 0f);
		}

		return true;
	}

	/// <summary>
	/// Depth-first search from (sX, sY) to (eX, eY) over mAllBlock, stepping only through "空白"
	/// cells and never reversing. turnCount counts direction changes after the first step; more
	/// than 2 is refused, so a path has at most three straight segments. Each branch gets copies of
	/// the lists, and a complete path replaces mPathList only when shorter.
	/// </summary>
	void _CheckPath(int sX, int sY, int eX, int eY, EPathDir dir = EPathDir.None, List<PicBlockItem> pathList = null, List<ELineImg> imgList = null, int turnCount = 0)
	{
		// Top-level call: clears the previous result and starts the image list with None for the
		// start cell.
		if (pathList == null)
		{
			mPathList.Clear();
			pathList = new List<PicBlockItem>();

			mImgList.Clear();
			imgList = new List<ELineImg>();
			imgList.Add(ELineImg.None);
		}


		int x = sX;
		int y = sY;
		pathList.Add(mAllBlock[y, x]);

		var testDir = EPathDir.None; // init

		var testLineImg = ELineImg.None;

		// Tries each direction value after None until End.
		while (testDir != EPathDir.End)
		{
			testDir += 1;
			if (testDir == EPathDir.End)
				break;

			switch (testDir)
			{
				case EPathDir.Up: // U
					{
						// The current cell's image depends on the direction it was entered by
						// (dir) and the one it leaves by (testDir); stepping back the way it came
						// is skipped.
						if (dir == EPathDir.Up || dir == EPathDir.None)
						{
							testLineImg = ELineImg.LineV;
						}
						else if (dir == EPathDir.Down)
						{
							continue;
						}
						else if (dir == EPathDir.Left)
						{
							testLineImg = ELineImg.CornerRU;
						}
						else if (dir == EPathDir.Right)
						{
							testLineImg = ELineImg.CornerLU;
						}

						x = sX;
						y = sY - 1;
						break;
					}
				case EPathDir.Down: // D
					{
						if (dir == EPathDir.Up)
						{
							continue;
						}
						else if (dir == EPathDir.Down || dir == EPathDir.None)
						{
							testLineImg = ELineImg.LineV;
						}
						else if (dir == EPathDir.Left)
						{
							testLineImg = ELineImg.CornerRD;
						}
						else if (dir == EPathDir.Right)
						{
							testLineImg = ELineImg.CornerLD;
						}

						x = sX;
						y = sY + 1;
						break;
					}
				case EPathDir.Left: // L
					{
						if (dir == EPathDir.Up)
						{
							testLineImg = ELineImg.CornerLD;
						}
						else if (dir == EPathDir.Down)
						{
							testLineImg = ELineImg.CornerLU;
						}
						else if (dir == EPathDir.Left || dir == EPathDir.None)
						{
							testLineImg = ELineImg.LineH;
						}
						else if (dir == EPathDir.Right)
						{
							continue;
						}
						x = sX - 1;
						y = sY;
						break;
					}
				case EPathDir.Right: // R
					{
						if (dir == EPathDir.Up)
						{
							testLineImg = ELineImg.CornerRD;
						}
						else if (dir == EPathDir.Down)
						{
							testLineImg = ELineImg.CornerRU;
						}
						else if (dir == EPathDir.Left)
						{
							continue;
						}
						else if (dir == EPathDir.Right || dir == EPathDir.None)
						{
							testLineImg = ELineImg.LineH;
						}

						x = sX + 1;
						y = sY;
						break;
					}
			}

			// Bounds are those of mAllBlock, so paths may run through the border ring but not
			// beyond it.
			if (x < 0 || x > mAllBlock.GetUpperBound(1) || y < 0 || y > mAllBlock.GetUpperBound(0))
			{
				// out of range.
				continue;
			}
			var pb = mAllBlock[y, x];

			if (x == eX && y == eY)
			{
				// Success
				int nextCount = turnCount;
				// Turn example: entered moving Up with turnCount 2, stepping Right would make 3,
				// so the branch is dropped.
				if (dir != testDir)
				{
					if(dir != EPathDir.None)
						nextCount++;

					if (nextCount > 2)
						continue;
				}

				pathList.Add(pb);
				imgList.Add(testLineImg);
				imgList.Add(ELineImg.None);
				// Only the shortest complete path is kept; once the target is reached, no other
				// direction is tried from this cell.
				if (mPathList.Count == 0 || pathList.Count < mPathList.Count)
				{
					mPathList = pathList;
					mImgList = imgList;
				}
				return;
			}

			// Skips cells already on this path so the search can't loop.
			if (pathList.Contains(pb))
				continue;

			if (pb.SpriteName == "空白")
			{
				int nextCount = turnCount;
				if (dir != testDir)
				{
					if (dir != EPathDir.None)
						nextCount++;

					if (nextCount > 2)
						continue;
				}

				var nImgList = new List<ELineImg>(imgList);
				// The start cell already has its None entry, so the first step adds no image;
				// later steps add the image of the cell being left.
				if (pathList.Count > 1)
				{
					nImgList.Add(testLineImg);
				}
				_CheckPath(x, y, eX, eY, testDir, new List<PicBlockItem>(pathList), nImgList, nextCount);
			}
		}
	}

	/// <summary>
	/// Rewards one link using the combo count before it is raised: min(ComboCount, 14) picks the
	/// time and score bonus, so TimeComboList and ScoreComboList need at least 15 entries. The time
	/// bonus is scaled by the level's ComboTimeP and capped at the time bar maximum; the combo
	/// timer restarts at combo_time.
	/// </summary>
	void _SuccessLink()
	{
		var gd = GlobalData.Instance;
		var common = CCommonData.Data;
        var lv = RecordMgr.GetLvData(mLvData.Chapter, mLvData.LevelOrder, false);


		int count = ComboCount < 14 ? ComboCount : 14;
		mComboTimeCount = common.combo_time;
        gd.LevelRemainTime += common.TimeComboList[count] * lv.ComboTimeP;
        var LvStatUI = LevelStatusUI.Instance;
        if (gd.LevelRemainTime > LvStatUI.TimeBar.MaxTime)
            gd.LevelRemainTime = LvStatUI.TimeBar.MaxTime; // limit
		gd.Score += common.ScoreComboList[count];
		gd.BaseScore += common.score_hit;
		gd.Score += common.score_hit;

		//-----------
		// play do-ReMiFaSoLa...
		var rcMgr = ResourceMgr.Instance;
		var soundMgr = SoundMgr.Instance;
		// Notes rise with the combo and stay on clip index 7 from combo 8 on.
		if (ComboCount < 8)
		{
			soundMgr.PlaySound(rcMgr.DoReMiAudioClipArr[ComboCount]);
		}
		else
		{
			soundMgr.PlaySound(rcMgr.DoReMiAudioClipArr[7]);
		}

		ComboCount++;

		const int MAX_COUNT = 99;
		if (ComboCount >= MAX_COUNT)
		{
			ComboCount = MAX_COUNT;
		}
	}

	/// <summary>
	/// Needs two pending clicks. true clears the first cell and keeps the second as the new
	/// selection; false clears both. Id 13 maps back to mCardBlock[13 / 6, 13 % 6] = [2, 1].
	/// </summary>
	public void ResetClick(bool isRemainOneClick)
	{
		if (isRemainOneClick)
		{
			mCardBlock[mClick[0] / WIDTH, mClick[0] % WIDTH].Reset();
			mClick[0] = mClick[1];
			mClick[1] = -1;
			mClick.RemoveAt(1);
		}
		else
		{
			mCardBlock[mClick[0] / WIDTH, mClick[0] % WIDTH].Reset();
			mCardBlock[mClick[1] / WIDTH, mClick[1] % WIDTH].Reset();
			mClick.Clear();
		}
		WaitProcessing.SetActive(false);
	}

	/// <summary>
	/// Unselects every pending click, however many there are; used before an automatic link.
	/// </summary>
	void _ResetAllClick()
	{
		if (mClick.Count > 0)
		{
			for (int i = 0; i < mClick.Count; i++)
			{
				mCardBlock[mClick[i] / WIDTH, mClick[i] % WIDTH].Reset();
			}
			mClick.Clear();
		}
	}

	/// <summary>
	/// Tests every unordered pair of idle cards (10 cards give 45 pairs) and returns HasLink on the
	/// first linkable one, which AutoLink mode also links. Animating cards are skipped, and their
	/// presence turns NoLink into PauseLink. A board with no cards (obstacles don't count) ends the
	/// game and schedules the win after 1 s.
	/// </summary>
	CheckLinkResEnum _CheckAllLink(ELinkMode linkMode)
	{
		bool isEmpty = true; // no Any block?
		bool hasAnim = false; // some block has Anim?
		var checkList = new List<PicBlockItem>();

		for (int y = 0; y <= mCardBlock.GetUpperBound(0); y++)
		{
			for (int x = 0; x <= mCardBlock.GetUpperBound(1); x++)
			{
				var pb = mCardBlock[y, x];
				string name = pb.SpriteName;
				if (name == "空白" || name == "障礙")
					continue;

				isEmpty = false;
				if (pb.IsAnim)
				{
					hasAnim = true;
				}
				else
				{
					checkList.Add(pb);
				}
			}
		}

		for (int i = 0; i < checkList.Count - 1; i++)
		{
			for (int j = i + 1; j < checkList.Count; j++)
			{
				var test1 = checkList[i];
				var test2 = checkList[j];
				if (_TestClickSuccess(test1.X, test1.Y, test2.X, test2.Y, linkMode))
				{
					return CheckLinkResEnum.HasLink;
				}
			}
		}

		if (hasAnim)
        {
            return CheckLinkResEnum.PauseLink;
        }

		if (isEmpty)
		{
			GlobalData.Instance.GameEnd = true;

			TimerMgr.Instance.CreateTimer(LevelStatusUI.Instance.WintheGame, 1f);
			WaitProcessing.SetActive(false);
			return CheckLinkResEnum.EndGame;
		}

		return CheckLinkResEnum.NoLink;
	}

	/// <summary>
	/// Shuffles the card contents. A positive delay re-calls it with 0 from a timer, with IsBusy
	/// already set so queued steps wait; all cards play the shuffle animation and the last one
	/// continues to _RandomBlock2 after it.
	/// </summary>
	void _RandomBlock(float delayTime)
	{
		IsBusy = true;

		if (delayTime > 0)
		{
			TimerMgr.Instance.CreateTimer(delegate
			{
				_RandomBlock(0f);
			}, delayTime);
			return;
		}

		var pbItemList = new List<PicBlockItem>();
		var spriteNameList = new List<string>();

		for (int y = 0; y <= mCardBlock.GetUpperBound(0); y++)
		{
			for (int x = 0; x <= mCardBlock.GetUpperBound(1); x++)
			{
				PicBlockItem pb = mCardBlock[y, x];
				string name = pb.SpriteName;
				if (name != "空白" && name != "障礙")
				{
					pbItemList.Add(pb);
					spriteNameList.Add(name);
				}
			}
		}

		for (int i = 0; i < pbItemList.Count; i++)
		{
			PicBlockItem pb = pbItemList[i];
			if (i == pbItemList.Count - 1)
			{
				pb.RandomAnim(true, delegate
				{
					_RandomBlock2(pbItemList, spriteNameList);
				}, 0.1f);
			}
			else
			{
				pb.RandomAnim(true, null, 0f);
			}
		}
	}

	/// <summary>
	/// Reassigns the shuffled names and, while no link exists, retries every 0.01 s with rndMaxNum
	/// counting down, so the default allows 31 shuffles (30 down to 0). When all fail, a locked
	/// refill is invoked after 0.3 s to add a Direction pair.
	/// </summary>
	void _RandomBlock2(List<PicBlockItem> pbItemList, List<string> spriteNameList, int rndMaxNum = 30)
	{
		MyApi.ShuffleListData(spriteNameList);

		for (int i = 0; i < pbItemList.Count; i++)
		{
			pbItemList[i].SpriteName = spriteNameList[i];
		}

		if (_CheckAllLink(ELinkMode.CheckMode) == CheckLinkResEnum.NoLink && rndMaxNum > 0)
		{
			TimerMgr.Instance.CreateTimer(delegate
			{
				_RandomBlock2(pbItemList, spriteNameList, rndMaxNum - 1);
			}, 0.01f);
		}
		else
		{
			if (rndMaxNum <= 0)
			{
				mIsLock = true;
				Invoke("_OnRestoreBlock", 0.3f);
			}

			// Cards play their return animation, and IsBusy clears 0.1 s later in _RandomBlock3.
			for (int i = 0; i < pbItemList.Count; i++)
			{
				PicBlockItem pb = pbItemList[i];
				pb.RandomAnim(false, null, 0f);
			}

			Invoke("_RandomBlock3", 0.1f);
		}
	}

	void _RandomBlock3()
	{
		IsBusy = false;
		WaitProcessing.SetActive(false);
	}

	// 三連消牌轉成自動連線
	void _Link3(float delayTime)
	{
		// mIsLink3 makes timed refills wait until the auto links finish.
		mIsLink3 = true;
		PipelineMgr.Instance.Add(this, OnAutoLink, delayTime);
	}

	/// <summary>
	/// Slides the cards of each column (dir 0 or 1) or row (dir 2 or 3) toward that side, through
	/// empty cells only. As in _RandomBlock, a positive delay defers the work through a timer while
	/// IsBusy is already set.
	/// </summary>
	void _MoveBlock(int dir, float delayTime)
	{
		var plMgr = PipelineMgr.Instance;

		IsBusy = true;
		if (delayTime > 0)
		{
			TimerMgr.Instance.CreateTimer(delegate
			{
				_MoveBlock(dir, 0f);
			}, delayTime);
			return;
		}


		List<PicBlockItem> pbItemList;

		switch (dir)
		{
			case 0: // Up
			case 1: // Down
				{
					for (int x = 0; x <= mCardBlock.GetUpperBound(1); x++)
					{
						pbItemList = _DirSelect(x, 0, dir);
						_MoveBlock2(pbItemList);

						foreach (var item in pbItemList)
						{
							item.BlockTweenScale.ResetToBeginning();
						}
					}
				}
				break;
			case 2: // Left
			case 3: // Right
				for (int y = 0; y <= mCardBlock.GetUpperBound(0); y++)
				{
					pbItemList = _DirSelect(0, y, dir);
					_MoveBlock2(pbItemList);

					foreach (var item in pbItemList)
					{
						item.BlockTweenScale.ResetToBeginning();
					}
				}
				break;
		}

		// DirMode only probes; IsBusy clears before the shuffle is queued so the pipeline can run
		// it.
		var checkLinkRes = _CheckAllLink(ELinkMode.DirMode);
		IsBusy = false;

		if (checkLinkRes == CheckLinkResEnum.NoLink)
		{
			plMgr.Add(this, delegate
			{
				_RandomBlock(0.1f);
			}, 0f);
		}
		else
		{
			WaitProcessing.SetActive(false);
		}
	}

	/// <summary>
	/// Lists one column or row ordered so the side the cards slide toward comes last; up, for
	/// example, walks from the bottom row to row 0.
	/// </summary>
	List<PicBlockItem> _DirSelect(int x, int y, int dir)
	{
		var pbList = new List<PicBlockItem>();

		switch (dir)
		{
			case 0: // up
				{
					for (int idx = mCardBlock.GetUpperBound(0); idx >= 0; idx--)
					{
						pbList.Add(mCardBlock[idx, x]);
					}
				}break;
			case 1: // down
				{
					for (int idx = 0; idx <= mCardBlock.GetUpperBound(0); idx++)
					{
						pbList.Add(mCardBlock[idx, x]);
					}
				}break;
			case 2: // left
				{
					for (int idx = mCardBlock.GetUpperBound(1); idx >= 0; idx--)
					{
						pbList.Add(mCardBlock[y, idx]);
					}
				}break;
			case 3: // right
				{
					for (int idx = 0; idx <= mCardBlock.GetUpperBound(1); idx++)
					{
						pbList.Add(mCardBlock[y, idx]);
					}
				}break;
		}

		return pbList;
	}

	/// <summary>
	/// Working back from the next-to-last cell, each card jumps to the farthest empty cell in the
	/// unbroken run ahead of it; an obstacle or card ends the run. Example [A, 空白, B, 空白]: B moves
	/// to the end, then A to index 2, giving [空白, 空白, A, B].
	/// </summary>
	void _MoveBlock2(List<PicBlockItem> pbList)
	{
		for (int i = pbList.Count - 2; i >= 0; i--)
		{
			var mainPb = pbList[i];
			if (mainPb.SpriteName == "空白" || mainPb.SpriteName == "障礙")
				continue;

			PicBlockItem emptyPb = null;
			for (int j = i + 1; j < pbList.Count; j++)
			{
				var tempPb = pbList[j];
				if (tempPb.SpriteName != "空白")
					break;

				emptyPb = tempPb;
			}

			if (emptyPb != null)
			{
				mainPb.Swap(emptyPb);
			}
		}
	}

	/// <summary>
	/// HasLink wins over the others; PauseLink means no link among idle cards while some still
	/// animate.
	/// </summary>
	enum CheckLinkResEnum
	{
		EndGame,
		NoLink,
		PauseLink,
		HasLink,
	}
}
