/*
 * Shows one picture tile in a scrollable grid. SetData fills the sprite and shows the new marker,
 * and SendToggle asks Root to select this tile. beenClick plays the word, hides the marker, shows
 * the frame, scales up and clears the new status.
 */
using UnityEngine;

public class ClearPicBlockItem : MonoBehaviour
{
    public UISprite PicBlock;
    public UISprite Frame;
    public GameObject Root
    {
        get;
        set;
    }
    public GameObject NewIcon;

    // Use this for initialization
    void Start()
    {
       
    }

    public void beenClick()
    {
        string spriteName = PicBlock.spriteName;

        SoundMgr.Instance.PlayWord(spriteName);
        
        NewIcon.SetActive(false);
        Frame.gameObject.SetActive(true);
        GetComponent<TweenScale>().PlayForward();




        //若該圖為狀態為new 圖片，則更改success
        if (RecordMgr.IsNewWord(spriteName, false))
        {
            RecordMgr.DelNewWord(spriteName);
        }
        
    }

    public void SendToggle()
    {
        // Root must be set first. GameClearMode sets it to its own object, so this broadcast
        // reaches its ChangeClick with this tile as the argument.
        Root.BroadcastMessage("ChangeClick", gameObject);
    }
	
    public void SetData(string spriteName)
    {
        PicBlock.gameObject.SetActive(true);
        PicBlock.spriteName = spriteName;

        if (RecordMgr.IsNewWord(spriteName, false))
        {
            NewIcon.SetActive(true);
        }
    }

    public void BeCanel()
    {
        GetComponent<TweenScale>().PlayReverse();
    }
}
