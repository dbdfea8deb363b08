/*
 * One answer card in the two-player exam. CardName holds the word and PlayerID the owner.
 * CorrectAns or ErrorAns increment a RecordMgr counter and fade in a right or wrong mark, which
 * ResetAns clears and hides again.
 */
using UnityEngine;

public class MutiExam_Cards : MonoBehaviour
{
    public string CardName;
    public UISprite CardSprite;
    public UISprite AnsSprite;
    public int PlayerID;
    public void CorrectAns()
    {
        RecordMgr.Instance.MutiExamCorrectCount++;

        AnsSprite.spriteName = "圈4";
        AnsSprite.gameObject.SetActive(true);
        AnsSprite.GetComponent<TweenAlpha>().PlayForward();
    }

    public void ResetAns()
    {
        AnsSprite.spriteName = string.Empty;
        AnsSprite.GetComponent<TweenAlpha>().ResetToBeginning();
        AnsSprite.gameObject.SetActive(false);
    }

    public void ErrorAns()
    {
        RecordMgr.Instance.MutiExamErrorCount++;

        AnsSprite.spriteName = "叉叉";
        AnsSprite.gameObject.SetActive(true);
        AnsSprite.GetComponent<TweenAlpha>().PlayForward();
    }

    // Use this for initialization
    void Start()
    {
     
    }
}
