/*
 * Loads and saves one named Google Play saved-game snapshot and hands the data to RecordData.
 * StartLoad requests the snapshot and arms a 20-second timer. Whichever comes first, the load
 * event or the timer, reports through the stored load callback. Save is refused until a load has
 * finished and the player is connected. It then writes the current record JSON as a new snapshot
 * on the next end of frame. When local and cloud snapshots conflict, RecordData decides which one
 * to keep.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GSaveMgr : MonoBehaviour 
{
	//--------------------------------------------
	// Get/Set 
	//--------------------------------------------
	public static GSaveMgr Instance { get; private set; }

	//--------------------------------------------
	// 公開參數
	//--------------------------------------------
	public string SaveName;
	
	//--------------------------------------------
	// 私用參數
	//--------------------------------------------		
	private Action<bool, int> mLoadCb;
	/// <summary>
	/// Save is accepted only when mIsLoadEnd is true. It is set when a load event arrives or when
	/// StartLoad finds no connection, but not when the timeout fires.
	/// </summary>
	private Action<bool> mSaveCb;
	/// <summary>
	/// Holds the id of the load-timeout timer. It is set to -1 when that timer fires and reset to 0
	/// by _DelTimer.
	/// </summary>
	private int mTimerId;
	private bool mIsLoadEnd;

	//--------------------------------------------
	private void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(this);	
	}
	//--------------------------------------------
	private void Start()
	{
		mIsLoadEnd = false;
		GooglePlaySavedGamesManager.ActionNewGameSaveRequest += _OnNewGameSaveRequest;
		GooglePlaySavedGamesManager.ActionGameSaveLoaded += _OnGameSaveLoaded;
		GooglePlaySavedGamesManager.ActionGameSaveResult += _OnGameSaveResult;
		GooglePlaySavedGamesManager.ActionConflict += _OnSaveConflict;
	}
	//--------------------------------------------
	private void _OnNewGameSaveRequest()
	{
		Debug.Log("GSaveMgr._OnNewGameSaveRequest");
	}
	//--------------------------------------------
	private void _OnGameSaveLoaded(GP_SpanshotLoadResult res)
	{
		// Cancels the load timeout so the timeout path cannot also invoke mLoadCb.
		_DelTimer();
		int loadState = 0;
		if(res.IsSucceeded) 
		{
			// The int that RecordData.GLoad returns is passed unchanged as the second callback
			// argument. It stays 0 when the load failed.
			loadState = RecordData.GLoad(res.Snapshot.stringData);
		}
		mIsLoadEnd = true;
		if(mLoadCb != null) mLoadCb(res.IsSucceeded, loadState);
		mLoadCb = null;
	}
	//--------------------------------------------
	private void _OnGameSaveResult(GP_SpanshotLoadResult res)
	{
		_DelTimer();
		if(res.IsFailed)
		{
			GaMgr.Instance.ErrLogEvent("GSaveMgr._OnGameSaveResult", "msg=" + res.Message);
		}
		else
		{
			Debug.Log("儲存雲端記錄成功！");
		}

		if(mSaveCb != null) mSaveCb(res.IsSucceeded);
		mSaveCb = null;
	}
	//--------------------------------------------
	private void _OnSaveConflict(GP_SnapshotConflict conflict)
	{
		GP_Snapshot local = conflict.Snapshot;
		GP_Snapshot remote = conflict.ConflictingSnapshot;

		int state = RecordData.GSaveConflict(local.stringData, remote.stringData);
		Debug.Log("雲端存檔衝突: state=" + state);
		// A non-negative state keeps the local snapshot and a negative state keeps the remote one.
		// The else-if branch therefore covers every remaining value.
		if(state >= 0) conflict.Resolve(local);
		else if(state < 0) conflict.Resolve(remote);

		Debug.Log("處理雲端記錄衝突完成！");

		// Reports a conflict as a successful save once it has been resolved.
		if(mSaveCb != null) mSaveCb(true);
		mSaveCb = null;
	}

	//--------------------------------------------
	// 公開函數
	//--------------------------------------------
	public void StartLoad(Action<bool, int> loadCb = null)
	{
		mLoadCb = loadCb;
		// When offline, the load counts as finished with failure (false, 0), so a later Save is
		// still blocked by the connection check.
		if(!GConnectMgr.Instance.IsConnect)
		{			
			mIsLoadEnd = true;			
			if(mLoadCb != null) mLoadCb(false, 0);
			mLoadCb = null; 
			return;
		}
		SA_Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName(SaveName);
		// After 20 seconds without a load event, disconnects, turns off RecordMgr.IsGoogleSave,
		// and reports (false, 0).
		mTimerId = TimerMgr.Instance.CreateTimer(()=>
		{
			mTimerId = -1;
			GConnectMgr.Instance.Disconnect(null);
			RecordMgr.Instance.IsGoogleSave = false;
			if(mLoadCb != null) mLoadCb(false, 0);
			mLoadCb = null;
		}, 20f);
	}
	//--------------------------------------------
	public void Save(Action<bool> saveCb = null)
	{
		mSaveCb = saveCb;
		if(!GConnectMgr.Instance.IsConnect || !mIsLoadEnd)
		{
			if(mSaveCb != null) mSaveCb(false);
			mSaveCb = null; 
			return;
		}
		// The snapshot is written in a coroutine so the work runs at the end of the current frame.
		StartCoroutine(_Save2());
	}
	//--------------------------------------------
	private IEnumerator _Save2()
	{
		yield return new WaitForEndOfFrame();

		RecordMgr recMgr = RecordMgr.Instance;
    	RecordData rData = RecordMgr.RData;
		string desc = Application.productName + " (Save Data)";
    	// Creates a 1x1 texture to pass as the snapshot image. It is destroyed right after the
    	// call.
    	Texture2D tx = new Texture2D(1, 1, TextureFormat.RGB24, false);
    	string saveData = rData.JsonString;
		SA_Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot(SaveName,
    		desc,
    		tx,
    		saveData,
    		(long)(recMgr.TotalGameTime * 1000));	
		Destroy(tx);

	}
	//--------------------------------------------
	private void _DelTimer()
	{
		TimerMgr.Instance.DelTimer(mTimerId);
		mTimerId = 0;
	}

}
