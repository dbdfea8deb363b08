/*
 * Prepares a level when its scene starts, then shows the board. Start records the start time and
 * volume, reloads the saved level when continuing, and sets the level's starting time (at least 10
 * s: Time 60 times MaxTimeP 0.1 gives 6, raised to 10), refill offset and the level total of
 * chapters up to gd.Chap. _StartGame shows the help panel on the first visit, revealing the board
 * and status panels when it closes, or reveals them at once.
 */
using UnityEngine;

public class LevelGameStart : MonoBehaviour
{
    //-------------------------------
    // Public-Field
    public GameObject BlockSprite;

	void Start()
    {
        var recordMgr = RecordMgr.Instance;
        var gd = GlobalData.Instance;
        gd.GameTimer = Time.time;
        AudioListener.volume = recordMgr.TotalVolume;

        BlockSprite.SetActive(true);

        // Continue The Last game
        if (gd.Load)
        {
            gd.Lv = recordMgr.Lv;
            gd.Score = 0;
            gd.BaseScore = 0;
            gd.Load = false;
        }

        var lv = CLevelData.GetLevel(gd.Lv);
        var lvData = RecordMgr.GetLvData(lv.Chapter, lv.LevelOrder, true);

        gd.LevelRemainTime = lv.Time * lvData.MaxTimeP;
        if (gd.LevelRemainTime < 10f)
        {
            gd.LevelRemainTime = 10f; // limit
        }

        LevelBlockUI.Instance.OffsetRecreateTime = lvData.RestoreTimeDec;

        var count = 0;
        for (int i = 0; i < gd.Chap; i++)
        {
            count += CLevelData.GetChapData(i + 1).Count;
        }
        gd.LevelLength = count;
        gd.LastScene = EScene.LevelGame;



        // A zero-delay Invoke runs _StartGame on a later frame, after this Start returns.
        Invoke("_StartGame", 0);
	}

    void _StartGame()
    {
        GlobalData.Instance.GameEnd = false;

        Destroy(BlockSprite);

        var rcMgr = RecordMgr.Instance;
        if (!rcMgr.IsShowLevelHelp)
        {
            rcMgr.IsShowLevelHelp = true;
            LevelHelpUI.Instance.Open(_ShowUI);
        }
        else
        {
            _ShowUI();
        }
    }

    void _ShowUI()
    {
        LevelBlockUI.Instance.Visible = true;
        LevelStatusUI.Instance.Visible = true;
    }
}
