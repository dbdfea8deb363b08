using System.Collections.Generic;

/// <summary>
/// 共用常數
/// </summary>
public static class Const
{
	// 資料表換行
	public static readonly string[] SPLIT_NEW_LINE = new string[] { "\r\n", "\n" };

	// 皇冠 1~3 的最大時間倍率、連擊時間倍率、牌回復時間增減(秒)
	public static readonly float[] CROWN_MAX_TIME_P_LIST = new float[] { 1.0f, 0.9f, 0.8f };
	public static readonly float[] CROWN_COMBO_TIME_P_LIST = new float[] { 1.0f, 0.8f, 0.6f };
	public static readonly float[] CROWN_RESTORE_TIME_LIST = new float[] { 0f, -1f, -2f };

	// 方向牌：上、下、左、右 (名稱不可有 '_')
	public static readonly List<string> BLOCK_NAME_DIR_LIST = new List<string> { "上方向牌", "下方向牌", "左方向牌", "右方向牌" };
}

public enum ESysLanguage { Auto, TW, CN, EN }

public enum EScene { Menu, LevelGame, Exam, ExamTotal, Exam2 }

public enum ERestoreType { Normal, Random, Link3, Direction }

public enum ELinkMode { User, AutoLink, CheckMode, DirMode }

public enum ELineImg { None, LineH, LineV, CornerLU, CornerRU, CornerLD, CornerRD }

public enum EPathDir { None, Up, Down, Left, Right, End }
