using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 成就資料 (Txt/achievement_data)，每種類型 5 筆，id 為 "<type>01" ~ "<type>05"
/// </summary>
public class CAchievementData {
	
	public string id;
	public int type;
	public int parament;	// 要達到的數值
	public string openfeint_id;	// 名稱的 CStringData id
	
	static List<CAchievementData> mDataList = new List<CAchievementData>();
	
	public static int MaxType { get; private set; }
	
	
	public static CAchievementData GetData( string id )
	{
		CAchievementData data = mDataList.Find( ( CAchievementData d ) => { return d.id==id; } );
		if( data==null )
		{
			Debug.LogError( "CAchievementData: 找不到資料！id=" + id );
		}
		
		return data;
	}
	
	
	public static List<CAchievementData> GetTypeList( int type )
	{
		return mDataList.FindAll( ( CAchievementData d ) => { return d.type==type; } );
	}
	
	
	public static void LoadFile()
	{
		// 讀取檔案
		TextAsset txtAs = (TextAsset)Resources.Load( "Txt/achievement_data" );
		
		string[] rows = txtAs.text.Split( Const.SPLIT_NEW_LINE, StringSplitOptions.RemoveEmptyEntries );
		
		mDataList.Clear();
		MaxType = 0;
		
		// 由 index 1 開始跑，略過第一行 col name
		for( int i=1; i<rows.Length; ++i )
		{
			string[] cols = rows[i].Split( '\t' );	// 0:id 1:type 2:parament 3:openfeint_id
			
			CAchievementData data = new CAchievementData();
			data.id           = cols[0];
			data.type         = int.Parse( cols[1] );
			data.parament     = int.Parse( cols[2] );
			data.openfeint_id = cols[3];
			
			mDataList.Add( data );
			MaxType = Math.Max( MaxType, data.type );
		}
	}
}
