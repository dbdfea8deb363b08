/*
 * Holds one player's answer cards, score label and ready and exam widgets. Setting Scores also
 * updates the label.
 */
using UnityEngine;

public class MutiExam_Player : MonoBehaviour
{
    //！ 當前的玩家array
    public MutiExam_Cards[] Cards;

    private int score;
	public UILabel Score;
    public TweenAlpha label1;
    public TweenAlpha label2;
    public UIWidget Ready_Widget;
    public UIWidget Exam_Widget;

    //！ 當前的分數
    public int Scores 
    {
        get { return score; }

        set
        {
            score = value;
            Score.text = value.ToString();
        }
    }
}
