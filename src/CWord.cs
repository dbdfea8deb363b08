using UnityEngine;
using System.Collections.Generic;


public class CWord {
	
	public CWord( string str )
	{
		// 數字類會有 "number10_s" 比較特別
		if( str.Contains( "_" ) )
		{
			Word = str.Split( '_' )[1].ToLower();
		}
		else
		{
			Word = str.ToLower();
		}
		
		HiraSprite = "hira_" + Word;
		KataSprite = "kata_" + Word;
	}
	public string Word { get; private set; }
	
	// 存放的 file key
	public string HiraSprite;
	public string KataSprite;
	
	
	public string GallerySprite
	{
		get{ return AutoGetSprite( 0 ); }
	}
	
	
	/// <summary>
	/// Automatically gets the name of the sprite.
	/// </summary>
	/// <returns>The sprite name.</returns>
	/// <param name="mixValue">0:固定hira 1:固定kata -1:random. default=0 (hira) </param>
	public string AutoGetSprite( int mixValue=0 )
	{
		string lang = RecordMgr.Instance.Language;
		
		if( lang == "hira+kata" )
		{
			if( mixValue == -1 )
			{
				// random;
				mixValue = Random.Range( 0,2 );
			}
			
			if( mixValue % 2 == 0 )
			{
				return HiraSprite;
			}
			else
			{
				return KataSprite;
			}
		}
		else
		{
			// 複合語有 X_xxxx 的格式
			return lang + "_" + Word;
		}
	}
	
	
	/// <summary>
	/// Automatically gets the sprite name.
	/// </summary>
	/// <returns>The sprite name.</returns>
	/// <param name="str">String.</param>
	/// <param name="mixValue">0:固定hira 1:固定kata -1:random. default=0 (hira) </param>
	public static string AutoGetSprite( string str, int mixValue=0 )
	{
		return new CWord( str ).AutoGetSprite( mixValue );
	}
	
	
	/// <summary>
	/// Gets the collection word.
	/// </summary>
	/// <returns>The collection word.</returns>
	/// <param name="word">Word.</param>
	public static string GetCollectionWord( string word )
	{
		return new CWord( word ).Word;
	}
	
	
	
	/// <summary>
	/// Exclude mode for Study.
	/// </summary>
	/// <returns><c>true</c>, if the word is already in the list, <c>false</c> otherwise.</returns>
	/// <param name="word1">Word1.</param>
	/// <param name="wordList">Word list.</param>
	public static bool IsSameWord( string word1, List<string> wordList )
	{
		CWord target = new CWord( word1 );
		
		foreach( var w in wordList )
		{
			var word = new CWord( w );
			if( target.Word == word.Word )
			{
				return true;
			}
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Select mode for Study.
	/// </summary>
	/// <returns><c>true</c>, if the word shares an exclusive group with a listed word, <c>false</c> otherwise.</returns>
	/// <param name="word1">Word1.</param>
	/// <param name="wordList">Word list.</param>
	public static bool IsExclusiveWord( string word1, List<string> wordList )
	{
		var exclusiveList = CCommonData.Data.ExclusiveDataList;
		if( exclusiveList.Count == 0 )
		{
			return false;
		}
		
		CWord target = new CWord( word1 );
		foreach( var exclusive in exclusiveList )
		{
			if( !exclusive.Contains( target.Word ) )
			{
				continue;
			}
			
			// true 代表 word1 與 word2 是同層的東西
			foreach( var w in wordList )
			{
				var word = new CWord( w );
				if( exclusive.Contains( word.Word ) )
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
}
