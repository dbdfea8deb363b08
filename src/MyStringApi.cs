using System;
using System.Text;

/// <summary>
/// 字串工具：記錄檔的加密(與固定金鑰 XOR 後轉 Base64，可還原)與分割
/// </summary>
public static class MyStringApi
{
	static readonly byte[] KEY = Encoding.UTF8.GetBytes( "LoLj-Kana-Save" );

	static byte[] _Xor( byte[] data )
	{
		for( int i=0; i<data.Length; ++i )
		{
			data[i] ^= KEY[i % KEY.Length];
		}
		return data;
	}

	public static string Encrypt( string str )
	{
		return Convert.ToBase64String( _Xor( Encoding.UTF8.GetBytes( str ) ) );
	}

	public static string Decrypt( string str )
	{
		return Encoding.UTF8.GetString( _Xor( Convert.FromBase64String( str ) ) );
	}

	public static int[] SplitToIntArr( string str, char[] separator, StringSplitOptions options )
	{
		return Array.ConvertAll( str.Split( separator, options ), int.Parse );
	}
}
