/*
 * One exam answer block: it plays its word's audio and shows a circle or cross icon for a correct
 * or wrong answer, or hides it.
 */
using UnityEngine;

public class ExamBlock : MonoBehaviour
{
    public UISprite actionIcon;
    public string Word_Sprite;
    private AudioClip mClip;

    // Use this for initialization
    void Start()
    {

    }

    //Click to Play Word Audio
    public void PlaySound()
    {
        // Loads from Resources/Audio only when nothing is cached or Word_Sprite has changed,
        // comparing against the loaded clip's asset name.
        if (mClip == null || mClip.name != Word_Sprite)
        {
            mClip = Resources.Load("Audio/" + Word_Sprite) as AudioClip;
        }
        // Stopping first cuts off any clip still playing before the new one starts.
        GetComponent<AudioSource>().Stop();
        GetComponent<AudioSource>().clip = mClip;
        GetComponent<AudioSource>().Play();
    }

    public void CorrectAns()
    {
        //圈圈 參考螢幕左上 資源庫
        actionIcon.spriteName = "圈4";
        actionIcon.gameObject.SetActive(true);
    }

    public void ErrorAns()
    {
        //叉叉 參考螢幕左上 資源庫
        actionIcon.spriteName = "叉叉";
        actionIcon.gameObject.SetActive(true);
    }

    public void CleanAns()
    {
        actionIcon.gameObject.SetActive(false);
    }
}
