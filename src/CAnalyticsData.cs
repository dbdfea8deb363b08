using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 分析事件資料 (Txt/analytics_data)
/// </summary>
public class CAnalyticsData {
	
	public string id;
	public string category;
	public string action;
	public string analysis_id;
	
	static List<CAnalyticsData> mDataList = new List<CAnalyticsData>();
	
	
	public static CAnalyticsData GetData( string id )
	{
		CAnalyticsData data = mDataList.Find( ( CAnalyticsData d ) => { return d.id==id; } );
		if( data==null )
		{
			Debug.LogError( "CAnalyticsData: 找不到資料！id=" + id );
		}
		
		return data;
	}
	
	
	public static void LoadFile()
	{
		// 讀取檔案
		TextAsset txtAs = (TextAsset)Resources.Load( "Txt/analytics_data" );
		
		string[] rows = txtAs.text.Split( Const.SPLIT_NEW_LINE, StringSplitOptions.RemoveEmptyEntries );
		
		mDataList.Clear();
		
		// 由 index 1 開始跑，略過第一行 col name
		for( int i=1; i<rows.Length; ++i )
		{
			string[] cols = rows[i].Split( '\t' );	// 0:id 1:category 2:action 3:analysis_id
			
			CAnalyticsData data = new CAnalyticsData();
			data.id          = cols[0];
			data.category    = cols[1];
			data.action      = cols[2];
			data.analysis_id = cols[3];
			
			mDataList.Add( data );
		}
	}
}
