using UnityEngine;
using System;
using System.Collections.Generic;

public class CStringData {
	
	public string id;
	public string textTw;
	public string textCn;
	public string textEn;
	
	static List<CStringData> mDataList = new List<CStringData>();
	
	
	public string Text
	{
		get
		{
			RecordMgr recordMgr = RecordMgr.Instance;
			if( recordMgr.SysLanguage == ESysLanguage.TW )
			{
				return textTw;
			}
			else if( recordMgr.SysLanguage == ESysLanguage.CN )
			{
				return textCn;
			}
			else if( recordMgr.SysLanguage == ESysLanguage.EN )
			{
				return textEn;
			}
			
			return string.Empty;
		}
	}
	
	
	public static string GetString( string id )
	{
		CStringData data = mDataList.Find( ( CStringData d ) => { return d.id==id; } );
		if( data==null )
		{
			Debug.LogError( "CStringData: 找不到資料！id=" + id );
		}
		
		// txt 檔若要換行，會改內容寫 \n，這裡要再轉回來
		string str = data.Text.Replace( "\\n", System.Environment.NewLine );
		
		str = str.Trim( new char[1] { '"' } );	// 在文字前後去除掉雙引號
		
		return str;
	}
	
	
	public static void LoadFile()
	{
		// 讀取檔案
		TextAsset txtAsTw = (TextAsset)Resources.Load( "Txt/TW_string");
		TextAsset txtAsCn = (TextAsset)Resources.Load( "Txt/CN_string");
		TextAsset txtAsEn = (TextAsset)Resources.Load( "Txt/EN_string");
		
		
		string[] rows_tw = txtAsTw.text.Split( Const.SPLIT_NEW_LINE, StringSplitOptions.RemoveEmptyEntries );
		string[] rows_cn = txtAsCn.text.Split( Const.SPLIT_NEW_LINE, StringSplitOptions.RemoveEmptyEntries );
		string[] rows_en = txtAsEn.text.Split( Const.SPLIT_NEW_LINE, StringSplitOptions.RemoveEmptyEntries );
		
		
		mDataList.Clear();
		
		// 由 index 1 開始跑，略過第一行 col name
		for( int i=1; i<rows_tw.Length; ++i )
		{
			string[] cols_tw = rows_tw[i].Split( '\t' );	// 0:key 1:content
			string[] cols_cn = rows_cn[i].Split( '\t' );	// 0:key 1:content
			string[] cols_en = rows_en[i].Split( '\t' );	// 0:key 1:content
			
			CStringData data = new CStringData();
			data.id         = cols_tw[0];
			data.textTw     = cols_tw[1];
			data.textCn     = cols_cn[1];
			data.textEn     = cols_en[1];
			
			mDataList.Add( data );
		}
	}
}
