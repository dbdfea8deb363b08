using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 共用資料 (Txt/common_data，只有一筆)
/// </summary>
public class CCommonData {
	
	public int UnlockCardCost;
	public int UnlockMixModeCost;
	public int UnlockMonochromeCost;
	public int UnlockCrown;
	public int exam_score;
	public int quiz_num;
	public float exam_time;
	public float combo_time;
	public List<float> TimeComboList;
	public List<int> ScoreComboList;
	public int score_hit;
	public int ProbNormal;
	public int ProbRandom;
	public int ProbLink3;
	public int ProbDir;
	public List<string> CollectionList;	// 圖鑑排列，"0" 為空格
	public List<List<string>> ExclusiveDataList = new List<List<string>>();	// 同音等互斥的單字群組
	
	public static CCommonData Data { get; private set; }
	public static int TextCount { get; private set; }	// 圖鑑單字數 (不含 "0")
	
	
	public static void LoadFile()
	{
		// 讀取檔案
		TextAsset txtAs = (TextAsset)Resources.Load( "Txt/common_data" );
		
		string[] rows = txtAs.text.Split( Const.SPLIT_NEW_LINE, StringSplitOptions.RemoveEmptyEntries );
		
		// index 0 為 col name，資料在 index 1；陣列以 ',' 分隔，互斥群組以 '|' 分隔
		string[] cols = rows[1].Split( '\t' );	// 0:UnlockCardCost 1:UnlockMixModeCost 2:UnlockMonochromeCost 3:UnlockCrown 4:exam_score 5:quiz_num 6:exam_time 7:combo_time 8:TimeComboList 9:ScoreComboList 10:score_hit 11:ProbNormal 12:ProbRandom 13:ProbLink3 14:ProbDir 15:CollectionList 16:ExclusiveDataList
		
		CCommonData data = new CCommonData();
		data.UnlockCardCost       = int.Parse( cols[0] );
		data.UnlockMixModeCost    = int.Parse( cols[1] );
		data.UnlockMonochromeCost = int.Parse( cols[2] );
		data.UnlockCrown          = int.Parse( cols[3] );
		data.exam_score           = int.Parse( cols[4] );
		data.quiz_num             = int.Parse( cols[5] );
		data.exam_time            = float.Parse( cols[6], CultureInfo.InvariantCulture );
		data.combo_time           = float.Parse( cols[7], CultureInfo.InvariantCulture );
		data.TimeComboList        = new List<float>( Array.ConvertAll( cols[8].Split( ',' ), ( string s ) => { return float.Parse( s, CultureInfo.InvariantCulture ); } ) );
		data.ScoreComboList       = new List<int>( Array.ConvertAll( cols[9].Split( ',' ), int.Parse ) );
		data.score_hit            = int.Parse( cols[10] );
		data.ProbNormal           = int.Parse( cols[11] );
		data.ProbRandom           = int.Parse( cols[12] );
		data.ProbLink3            = int.Parse( cols[13] );
		data.ProbDir              = int.Parse( cols[14] );
		data.CollectionList       = new List<string>( cols[15].Split( ',' ) );
		foreach( string group in cols[16].Split( new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries ) )
		{
			data.ExclusiveDataList.Add( new List<string>( group.Split( ',' ) ) );
		}
		
		Data = data;
		TextCount = data.CollectionList.FindAll( ( string w ) => { return w!="0"; } ).Count;
	}
}
