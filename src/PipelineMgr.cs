/*
 * Queues delayed callbacks per key and releases them one at a time. Add appends a callback and
 * delay to the key's FIFO list. Each OnUpdate call takes the next entry and schedules it with
 * TimerMgr under the same key. Clear drops the key's queue and deletes its pending timers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PipelineMgr : MonoBehaviour 
{
	//--------------------------------------------
	//	Get/Set
	//--------------------------------------------
	static PipelineMgr mInstance;
	/// <summary>
	/// Created on first access by adding the component to a new GameObject named "#PipelineMgr".
	/// </summary>
	public static PipelineMgr Instance 
	{ 
		get 
		{
			if(mInstance == null)
			{
				GameObject obj = new GameObject("#PipelineMgr");
				mInstance = obj.AddComponent<PipelineMgr>();
			}
			return mInstance;
		}
	}
	
	//--------------------------------------------
	//	私用參數
	//--------------------------------------------
	Dictionary<object, List<CData>> mDataDict = new Dictionary<object, List<CData>>();

	//--------------------------------------------
	void Start () 
	{
		
	}
	//--------------------------------------------
	public void OnUpdate(object key)
	{
		if(!mDataDict.ContainsKey(key)) return;
		List<CData> list = mDataDict[key];
		if(list.Count == 0) return;

		//---------------------
		// 呼叫函數
		//---------------------
		CData data = list[0];
		// The entry is removed before scheduling, so an entry with a null callback is consumed
		// without doing anything.
		mDataDict[key].RemoveAt(0);
		
		try
		{
			if(data.CB != null)
			{
				// Only one entry is scheduled per call. Later entries wait until OnUpdate is
				// called again with this key.
				TimerMgr.Instance.CreateAutoRegTimer(key, data.CB, data.DelayTime);
			}
		}
		catch(Exception e)
		{
			GaMgr.Instance.ErrLogEvent("PipelineMgr", string.Format("Key={0},ErrMsg={1}", key, e));
		}
	}
	//--------------------------------------------
	public void Add(object key, Action cb, float delayTime = 0)
	{
		if(!mDataDict.ContainsKey(key))
		{
			mDataDict[key] = new List<CData>();
		}
		CData data = new CData(cb, delayTime);
		mDataDict[key].Add(data);
	}
	//--------------------------------------------
	public void Clear(object key)
	{
		if(mDataDict.ContainsKey(key))
		{
			mDataDict.Remove(key);
		}
		// Pending timers are deleted even when the key had no queue.
		TimerMgr.Instance.DelAutoRegTimer(key);
	}
	//--------------------------------------------
	private class CData
	{
		public Action CB;
		public float DelayTime;

		public CData(Action callback, float delayTime)
		{
			CB = callback;
			DelayTime = delayTime;
		}
	}


}
