/*
 * Sends Google Analytics events and screen views from a persistent singleton, with IsEnable as a
 * global switch. LogScreen records recent screen titles in a short list so that LogPrevScreen can
 * pop and re-send one. ErrLogEvent always writes to the Unity error log, reports under an error
 * category tagged with BundleVersion when enabled, and can optionally throw. First_Analytics and
 * SendAnalytics turn analytics IDs into events through the CAnalyticsData table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GaMgr : MonoBehaviour 
{
	//--------------------------------------------
	//	Get/Set 
	//--------------------------------------------
	public static GaMgr Instance { get; private set; }

	//--------------------------------------------
	//	公開參數
	//--------------------------------------------	
	public string BundleVersion;
	/// <summary>
	/// When false, LogEvent, LogScreen and LogPrevScreen do nothing. ErrLogEvent still logs locally
	/// and can still throw.
	/// </summary>
	public bool IsEnable = true;
	
	//--------------------------------------------
	//	私用參數
	//--------------------------------------------
	readonly private int GaScreenTitleMaxNum = 5;

	/// <summary>
	/// Screen history, with the oldest title at index 0 and the newest at the end.
	/// </summary>
	private List<string> mGaScreenTitleList = new List<string>();
	private string mGaNowScreenTitle = string.Empty;

	//--------------------------------------------
	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(this);

		SA_Singleton<AndroidGoogleAnalytics>.Instance.StartTracking();
	}
	//--------------------------------------------
	void Start () 
	{
		
	}
	//--------------------------------------------
	public void LogEvent(string category, 
		string action, 
		string label = "", 
		long value = 0, 
		bool isAddVer = false
		)
	{
		if(!IsEnable) return;
		if(isAddVer)
		{
			// For example, category "Shop" with BundleVersion "1.2" becomes "Shop(1.2)".
			category = category + "(" + BundleVersion + ")";
		}
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent(category, 
			action, 
			label, 
			value);
	}
	//--------------------------------------------
	public void LogScreen(string title)
	{
		if(!IsEnable) return;
		mGaNowScreenTitle = title;
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView(title);
		
		mGaScreenTitleList.Add(mGaNowScreenTitle);
		// Trimming happens once the count reaches GaScreenTitleMaxNum (5), so at most 4 titles are
		// kept after each call.
		if(mGaScreenTitleList.Count >= GaScreenTitleMaxNum)
		{
			mGaScreenTitleList.RemoveAt(0);
		}
	}
	//--------------------------------------------
	public void LogPrevScreen()
	{
		if(!IsEnable) return;
		if(mGaScreenTitleList.Count == 0)
		{
			Debug.LogWarning("LogPrevScreen: mGaScreenTitleList.Count=0");
			return;
		}
		// Pops the newest entry and sends it as the current view, so each call walks one step
		// further back through the list.
		mGaNowScreenTitle = mGaScreenTitleList[mGaScreenTitleList.Count - 1];
		mGaScreenTitleList.RemoveAt(mGaScreenTitleList.Count - 1);
		SA_Singleton<AndroidGoogleAnalytics>.Instance.SendView(mGaNowScreenTitle);
	}
	//--------------------------------------------
	public void ErrLogEvent(string funcName, 
		string msg, 
		long value = 0,
		bool isException = false
		)
	{
		string err = funcName + ": " + msg;
		Debug.LogError(err);
		
		if(IsEnable)
		{
			SA_Singleton<AndroidGoogleAnalytics>.Instance.SendEvent(
				"錯誤Log" + "(" + BundleVersion + ")", 
				funcName, 
				msg, 
				value);
		}
		if(isException)
		{
			// The throw comes after both the local log and the analytics send have been done.
			throw new Exception(err);
		}
	}
	//--------------------------------------------
	public void ErrException(string funcName, string msg)
	{
		ErrLogEvent(funcName, msg, 0, true);
	}
	//--------------------------------------------
	public void First_Analytics()
	{
		RecordData rData = RecordMgr.RData;
		
		for(int i = 1; i <= CLevelData.MaxChapter; i++)
		{
			if(rData.ChapInfo.HasChapData(i))
			{
				string chapID = i.ToString();
				// Pads the chapter number to two digits. Chapter 3 sends "10003" and chapter 12
				// sends "10012".
				if(i < 10) chapID = "0"+ chapID;
				SendAnalytics("100"+chapID, 0);
				Debug.Log("第"+i+"章已解鎖");
			}
		}
		SendAnalytics("14202", RecordMgr.Instance.AllCorrectCount);
		SendAnalytics("18001", rData.CollectionList.Count);
	}
	//--------------------------------------------
	public void SendAnalytics(string ID, int value)
	{
		CAnalyticsData data = CAnalyticsData.GetData(ID);
		// The table row supplies the category and action, and its analysis_id is sent as the event
		// label.
		LogEvent(data.category, data.action, data.analysis_id, value);

	}
}
