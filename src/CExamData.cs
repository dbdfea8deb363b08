using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 單人測驗資料 (Txt/exam_data)，每章一筆，9999 為總複習 (題目取自收集的單字)
/// </summary>
public class CExamData {
	
	public int Chapter;
	public int PassNum;	// 答對幾題算通過
	public int QuizNum;
	public float Time;	// 每題秒數
	public string[] RoleImgArr;
	
	static List<CExamData> mDataList = new List<CExamData>();
	
	
	public static CExamData GetData( int chap )
	{
		CExamData data = mDataList.Find( ( CExamData d ) => { return d.Chapter==chap; } );
		if( data==null )
		{
			Debug.LogError( "CExamData: 找不到資料！chap=" + chap );
		}
		
		return data;
	}
	
	
	public static void LoadFile()
	{
		// 讀取檔案
		TextAsset txtAs = (TextAsset)Resources.Load( "Txt/exam_data" );
		
		string[] rows = txtAs.text.Split( Const.SPLIT_NEW_LINE, StringSplitOptions.RemoveEmptyEntries );
		
		mDataList.Clear();
		
		// 由 index 1 開始跑，略過第一行 col name；RoleImg 以 ',' 分隔
		for( int i=1; i<rows.Length; ++i )
		{
			string[] cols = rows[i].Split( '\t' );	// 0:Chapter 1:PassNum 2:QuizNum 3:Time 4:RoleImg
			
			CExamData data = new CExamData();
			data.Chapter    = int.Parse( cols[0] );
			data.PassNum    = int.Parse( cols[1] );
			data.QuizNum    = int.Parse( cols[2] );
			data.Time       = float.Parse( cols[3], CultureInfo.InvariantCulture );
			data.RoleImgArr = cols[4].Split( new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries );
			
			mDataList.Add( data );
		}
	}
}
