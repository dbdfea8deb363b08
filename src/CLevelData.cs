using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 關卡資料 (Txt/level_data)
/// </summary>
public class CLevelData {
	
	int mLevel;	// 全部關卡的流水號 (由 1 開始)
	public int Chapter;
	public int LevelOrder;
	public float Time;
	public int IsMove;
	public float[] RecreateTimeArr;
	public int CoordinateNum;
	public int[] CoordinateArr;	// 6x8，0:空白 1:牌 2:障礙
	public string[] RoleImgArr;
	public int[] RoleImgProbArr;
	public int RewardDiamond;
	public int RewardHint;
	
	static List<CLevelData> mDataList = new List<CLevelData>();
	
	public static int MaxChapter { get; private set; }
	public static int MaxChapInfo { get { return MaxChapter; } }
	public static Dictionary<int, int> ChapMaxLvDict = new Dictionary<int, int>();
	
	
	public static CLevelData GetLevel( int lv )
	{
		CLevelData data = mDataList.Find( ( CLevelData d ) => { return d.mLevel==lv; } );
		if( data==null )
		{
			Debug.LogError( "CLevelData: 找不到資料！lv=" + lv );
		}
		
		return data;
	}
	
	
	public static List<CLevelData> GetChapData( int chap )
	{
		return mDataList.FindAll( ( CLevelData d ) => { return d.Chapter==chap; } );
	}
	
	
	// 章節內所有關卡的單字 (不重複)，沒有則為 null
	public static string[] GetChapInfo( int chap )
	{
		List<string> list = new List<string>();
		foreach( CLevelData d in GetChapData( chap ) )
		{
			foreach( string w in d.RoleImgArr )
			{
				if( !list.Contains( w ) )
				{
					list.Add( w );
				}
			}
		}
		
		return ( list.Count > 0 ) ? list.ToArray() : null;
	}
	
	
	// 關卡的單字，沒有此關則為 null
	public static string[] GetLvInfo( int lvIdx )
	{
		CLevelData data = mDataList.Find( ( CLevelData d ) => { return d.mLevel==lvIdx; } );
		return ( data==null ) ? null : data.RoleImgArr;
	}
	
	
	public static void LoadFile()
	{
		// 讀取檔案
		TextAsset txtAs = (TextAsset)Resources.Load( "Txt/level_data" );
		
		string[] rows = txtAs.text.Split( Const.SPLIT_NEW_LINE, StringSplitOptions.RemoveEmptyEntries );
		
		mDataList.Clear();
		ChapMaxLvDict.Clear();
		MaxChapter = 0;
		
		// 由 index 1 開始跑，略過第一行 col name；陣列以 ',' 分隔，Coordinate 為 48 個數字 (每列 6 個，'/' 分列)
		for( int i=1; i<rows.Length; ++i )
		{
			string[] cols = rows[i].Split( '\t' );	// 0:Level 1:Chapter 2:LevelOrder 3:Time 4:IsMove 5:RecreateTime 6:CoordinateNum 7:Coordinate 8:RoleImg 9:RoleImgProb 10:RewardDiamond 11:RewardHint
			
			CLevelData data = new CLevelData();
			data.mLevel          = int.Parse( cols[0] );
			data.Chapter         = int.Parse( cols[1] );
			data.LevelOrder      = int.Parse( cols[2] );
			data.Time            = float.Parse( cols[3], CultureInfo.InvariantCulture );
			data.IsMove          = int.Parse( cols[4] );
			data.RecreateTimeArr = Array.ConvertAll( cols[5].Split( new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries ), ( string s ) => { return float.Parse( s, CultureInfo.InvariantCulture ); } );
			data.CoordinateNum   = int.Parse( cols[6] );
			data.CoordinateArr   = Array.ConvertAll( cols[7].Replace( "/", "" ).ToCharArray(), ( char c ) => { return c - '0'; } );
			data.RoleImgArr      = cols[8].Split( ',' );
			data.RoleImgProbArr  = Array.ConvertAll( cols[9].Split( ',' ), int.Parse );
			data.RewardDiamond   = int.Parse( cols[10] );
			data.RewardHint      = int.Parse( cols[11] );
			
			mDataList.Add( data );
			
			ChapMaxLvDict[data.Chapter] = data.LevelOrder;	// 依序排列，最後一筆即最大關
			MaxChapter = Math.Max( MaxChapter, data.Chapter );
		}
	}
}
