/*
 * Lists the words cleared in the current chapter as picture tiles and shows the pronunciation text
 * of the selected tile. Start builds the grid with wordAdd, shows the collected count against
 * CCommonData.TextCount, then selects the first tile. ChangeClick, also reached from a tile's
 * SendToggle broadcast, deselects the previous tile and runs beenClick on the new one.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameClearMode : MonoBehaviour
{
    public UIScrollView SV;
    public UIGrid Grid;
    public GameObject ItemPrefab;
    public UILabel PronunciationLabel;
	public UILabel CountLabel;

    public GameObject RootData { get; set; }
    public GameObject FirstItem { get; set; }
    private GameObject mLastClick;

    // Use this for initialization
    void Start ()
    {
        wordAdd ();
        CountLabel.text = string.Format("{0}/{1}", 
                                        RecordMgr.RData.CollectionList.Count, 
                                        CCommonData.TextCount);

        ChangeClick(FirstItem);




	}
	
	void OnEnable()
    {
        InputMgr.Instance.UpdateLayer(gameObject, true);
        InputMgr.Instance.RegEscKeyUp(gameObject, LevelWinUI.Instance.OnBack);
    }

    void OnDisable()
    {
        InputMgr.Instance.UpdateLayer(gameObject, false);
    }

    public void wordAdd()
    {
        CChapData chap = RecordMgr.GetChapData(GlobalData.Instance.Chap, false);

        List<string> wordList = new List<string>();
        for (int i=0; i < chap.ClearWordList.Count; i++)
        {
            string clearW = chap.ClearWordList[i];

            // Entries containing an underscore keep only their second underscore-separated part,
            // so x_cat becomes cat. Words repeated after that are added once.
            if (clearW.Contains("_"))
            {
                clearW = clearW.Split('_')[1];
            }

            if (!wordList.Contains(clearW))
            {
                wordList.Add(clearW);
            }
        }
    
        for (int i = 0; i < wordList.Count; i++)
        {
            GameObject obj = NGUITools.AddChild(Grid.gameObject, ItemPrefab);
            ClearPicBlockItem item = obj.GetComponent<ClearPicBlockItem>();
            item.SetData(CWord.AutoGetSprite(wordList[i], 0));
            item.Root = gameObject;

            // The first tile becomes FirstItem, which Start selects, and its word is played right
            // away.
            if (i == 0)
            {
                FirstItem = obj;
                SoundMgr.Instance.PlayWord(wordList[i]);
            }
        }
        Grid.Reposition ();
        SV.ResetPosition ();
    }

    public void ChangeClick(GameObject nowClick)
    {
        // On the first call mLastClick is still null. The empty catch absorbs the resulting
        // exception, so there is simply nothing to deselect.
        try
        {
            mLastClick.GetComponent<ClearPicBlockItem>().Frame.gameObject.SetActive(false);
            mLastClick.GetComponent<TweenScale>().PlayReverse();
        }
        catch (System.Exception)
        {

        }

        ClearPicBlockItem item = nowClick.GetComponent<ClearPicBlockItem>();
        item.beenClick();

        mLastClick = nowClick;

        string sName = item.PicBlock.spriteName;

        // The second underscore-separated part of the sprite name is the string key for the
        // pronunciation text.
        PronunciationLabel.text = CStringData.GetString(sName.Split('_')[1]);
    }
}
