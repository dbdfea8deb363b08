using UnityEngine;
using System;
using System.Collections.Generic;

public class CSyllabaryData {
	
	public string eng;
	public string Hiragana;
	public string Katakana;
	
	
	static List<CSyllabaryData> mDataList = new List<CSyllabaryData>();
	
	
	public static CSyllabaryData GetData( string eng )
	{
		CSyllabaryData data = mDataList.Find( ( CSyllabaryData d ) => { return d.eng==eng; } );
		if( data==null )
		{
			Debug.LogError( "CSyllabaryData: 找不到資料！eng=" + eng );
		}
		
		return data;
	}
	
	
	public static void LoadFile()
	{
		// 讀取檔案
		TextAsset txtAsDict = (TextAsset)Resources.Load( "Txt/syllabary_dictionary" );
		
		
		string[] rows_dict = txtAsDict.text.Split( Const.SPLIT_NEW_LINE, StringSplitOptions.RemoveEmptyEntries );
		
		
		mDataList.Clear();
		
		// 由 index 1 開始跑，略過第一行 col name
		for( int i=1; i<rows_dict.Length; ++i )
		{
			string[] cols_dict = rows_dict[i].Split( '\t' );	// 0:key 1:hiragana 2:katakana
			
			CSyllabaryData data = new CSyllabaryData();
			data.eng       = cols_dict[0];
			data.Hiragana  = cols_dict[1];
			data.Katakana  = cols_dict[2];
			
			mDataList.Add( data );
		}
	}
	
}
