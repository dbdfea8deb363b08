/*
 * One chapter's exam entry. A tap records Chap as RecordMgr's LastChap, sets GlobalData.Moving and
 * hands the item to ExamTowerUI.OnSelItem, which loads the exam scene. FullMode shows the item;
 * LockerMode shows the block and lock over a background dimmed to 0.8 alpha.
 */
using UnityEngine;

public class ExamTowerItem : MonoBehaviour
{
    public GameObject Block;
    public GameObject Item;
    public GameObject Locker;
    public GameObject BackGround;

    public UILabel Locker_Label;
    public UILabel Chap_number;

    public int Chap { get; set; }

    public void OnClick()
    {
        GlobalData.Instance.Moving = true;
        RecordMgr.Instance.LastChap = Chap;
        ExamTowerUI.Instance.OnSelItem(this);
    }

    public void FullMode()
    {
        Block.SetActive(false);
        Item.SetActive(true);
        Locker.SetActive(false);
        gameObject.SetActive(true);
        gameObject.GetComponent<UIWidget>().alpha = 1.0f;
        BackGround.GetComponent<UIWidget>().alpha = 1.0f;
    }

    public void LockerMode()
    {
        Block.SetActive(true);
        Item.SetActive(false);
        Locker.SetActive(true);
        gameObject.SetActive(true);
        gameObject.GetComponent<UIWidget>().alpha = 1.0f;
        BackGround.GetComponent<UIWidget>().alpha = 0.8f;
    }

}
