using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 商店資料 (Txt/shop_data)
/// ItemType 0:購買鑽石 1:鑽石換提示 2:鑽石解鎖 ("Unlockchap_N" 開第 N+1 章、"Unlock_MixMode"、"Removead_01") 3:購買解鎖全部卡片
/// </summary>
public class CShopData {
	
	public string id;
	public int ItemType;
	public string StoreId;	// 商品 SKU (0、3 類)
	public string FrontText;
	public string BackText;
	public string DescId;	// CStringData id (2、3 類)
	public int AddDiamond;
	public int CostDiamond;
	public int AddTip;
	
	static List<CShopData> mDataList = new List<CShopData>();
	
	public static List<string> IdList = new List<string>();
	public static List<string> StoreIdList = new List<string>();
	public static List<int> UnlockLvGoldList = new List<int>();	// [chap - 1]：解鎖第 chap 章的鑽石 (第 1 章為 0)
	
	
	public static CShopData GetData( string id )
	{
		CShopData data = mDataList.Find( ( CShopData d ) => { return d.id==id; } );
		if( data==null )
		{
			Debug.LogError( "CShopData: 找不到資料！id=" + id );
		}
		
		return data;
	}
	
	
	public static void LoadFile()
	{
		// 讀取檔案
		TextAsset txtAs = (TextAsset)Resources.Load( "Txt/shop_data" );
		
		string[] rows = txtAs.text.Split( Const.SPLIT_NEW_LINE, StringSplitOptions.RemoveEmptyEntries );
		
		mDataList.Clear();
		IdList.Clear();
		StoreIdList.Clear();
		UnlockLvGoldList.Clear();
		UnlockLvGoldList.Add( 0 );
		
		// 由 index 1 開始跑，略過第一行 col name
		for( int i=1; i<rows.Length; ++i )
		{
			string[] cols = rows[i].Split( '\t' );	// 0:id 1:ItemType 2:StoreId 3:FrontText 4:BackText 5:DescId 6:AddDiamond 7:CostDiamond 8:AddTip
			
			CShopData data = new CShopData();
			data.id          = cols[0];
			data.ItemType    = int.Parse( cols[1] );
			data.StoreId     = cols[2];
			data.FrontText   = cols[3];
			data.BackText    = cols[4];
			data.DescId      = cols[5];
			data.AddDiamond  = int.Parse( cols[6] );
			data.CostDiamond = int.Parse( cols[7] );
			data.AddTip      = int.Parse( cols[8] );
			
			mDataList.Add( data );
			IdList.Add( data.id );
			if( data.StoreId!=string.Empty )
			{
				StoreIdList.Add( data.StoreId );
			}
			if( data.id.StartsWith( "Unlockchap_" ) )	// 依序 Unlockchap_1、_2 ...
			{
				UnlockLvGoldList.Add( data.CostDiamond );
			}
		}
	}
}
