/*
 * Draws random integers per key without repeats until a range is used up. The first Range or
 * RangeIdx call for a key creates a CRndData that remembers the values already drawn. Later calls
 * reuse it and ignore any new bounds. Keys registered with isChangeSceneAutoUnreg are dropped on
 * the next scene load, and their sequences start fresh afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RandomMgr : MonoBehaviour 
{
	//--------------------------------------------
	//	Get/Set 
	//--------------------------------------------
	public static RandomMgr Instance { get ; private set; }
	
	//--------------------------------------------
	//	私用參數
	//--------------------------------------------
	private Dictionary<object, CRndData> mDataList = new Dictionary<object, CRndData>();
	private List<object> mAutoUnregList = new List<object>();


	//--------------------------------------------
	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(this);
	}
	//--------------------------------------------
	void Start () 
	{
		// Seeds Unity's global random generator from a new Guid's hash, so the sequences differ
		// between runs.
		UnityEngine.Random.InitState(Guid.NewGuid().GetHashCode());
		SceneManager.sceneLoaded += OnLevelFinishedLoading;
	}
	//--------------------------------------------
	private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
	{
		// 場景轉換時，自動註銷亂數數列
		if(mAutoUnregList.Count == 0) return;
		foreach(object key in mAutoUnregList)
		{
			_UnregRndTable(key);
		}
		mAutoUnregList.Clear();
	}
	//--------------------------------------------
	private void _RegRndTable(object key, int min, int max, bool isChangeSceneAutoUnreg = false)
	{
		if(mDataList.ContainsKey(key)) return;
		CRndData data = new CRndData(min, max);
		mDataList[key] = data;

		if(isChangeSceneAutoUnreg)
		{
			mAutoUnregList.Add(key);
		}
	}
	//--------------------------------------------
	private void _RegRndTable(object key, float prob)
	{
		if(mDataList.ContainsKey(key)) return;
		// The probability is turned into an exclusive upper bound. For example, 0.25 gives a range
		// of 0 to 24.
		int max = Mathf.RoundToInt(prob * 100);
		CRndData data = new CRndData(0, max);
		mDataList[key] = data;
	}
	//--------------------------------------------
	private void _UnregRndTable(object key)
	{
		mDataList.Remove(key);
	}
	//--------------------------------------------
	private int _GetNext(object key)
	{
		if(mDataList.ContainsKey(key))
		{
			return mDataList[key].Next();	
		}
		// Returns -1 for an unregistered key.
		return -1;
	}
	
	//--------------------------------------------
	// 公開函數
	//--------------------------------------------
	public int Range(object key, int min, int max, bool isChangeSceneAutoUnreg = false)
	{
		// The range is fixed when the key is first registered. Later min/max values for the same
		// key have no effect.
		_RegRndTable(key, min, max, isChangeSceneAutoUnreg);
		return _GetNext(key);
	}
	//--------------------------------------------
	public int RangeIdx(object key, int[] argArr, bool isChangeSceneAutoUnreg = false)
	{
		if(!mDataList.ContainsKey(key))
		{
			int all = 0;
			for(int i = 0; i < argArr.Length; i++)
			{
				all += argArr[i];
			}
			// For weights {3,1,2} the table draws from 0 to 5 without repeats. Over each cycle of
			// 6 draws, index i comes up exactly argArr[i] times.
			_RegRndTable(key, 0, all, isChangeSceneAutoUnreg);
		}
		int next = _GetNext(key);

		int sum = 0;
		for(int i = 0; i < argArr.Length; i++)
		{
			// Maps the value to the slot whose cumulative range contains it. For weights {3,1,2}
			// and next=4, slot 0 covers 0 to 2, slot 1 covers 3, and slot 2 covers 4 to 5, so the
			// result is 2.
			if(next >= sum && next < sum + argArr[i])
			{
				return i;
			}
			sum += argArr[i];
		}
		return 0;
	}

	//--------------------------------------------
	public class CRndData
	{
		public int Min;
		public int Max;
		
		private List<int> mHistoryList = new List<int>();

		public CRndData(int min, int max)
		{
			Min = min;
			Max = max;
		}
		//--------------------------------------------
		public int Next()
		{	
		
			int value;
			
			try
			{
				//---------------------
				// 迴圈直到未抽到頭
				int i = 0;
				do
				{
					i++;
					if(i > 10000)
					{
						GaMgr.Instance.ErrException("CRndData.Next", "錯誤！Min="+Min+",Max="+Max);
					}
					// Random.Range with int arguments excludes Max, so values fall between Min and
					// Max-1.
					value = UnityEngine.Random.Range(Min, Max);					

				}while(mHistoryList.Contains(value));

				//---------------------
				// 登錄抽圓歷史紀錄
				mHistoryList.Add(value);
				// The history is cleared once every one of the Max-Min values has been drawn. For
				// Min=0 and Max=3, three draws such as 2, 0, 1 use up the range and the next cycle
				// starts over.
				if(mHistoryList.Count >= Max - Min)
				{
					mHistoryList.Clear();
				}
			}
			catch
			{
				Debug.Log("###");
				// If the loop threw, for example through ErrException after 10000 attempts, it
				// falls back to one plain draw and restarts the history.
				value = UnityEngine.Random.Range(Min, Max);
				mHistoryList.Clear();
			}
			
			return value;

		}
	}

}
