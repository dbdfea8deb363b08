/*
 * Runs the per-question countdown on a UISlider. StartTest starts TestOn, which polls every 0.1
 * seconds and starts TestTimer whenever no countdown runs, until testCount passes QuizNum.
 * TestTimer drains the slider from EachQuizTime and calls TimeOver if no answer arrived; NextQuiz
 * stops it and moves on.
 */
using UnityEngine;
using System.Collections;

public class ExamTimer : MonoBehaviour
{
    public bool timerRun;
    public int testCount;
    public int QuizNum;
    public float EachQuizTime;
    // 绑定总对象
    public Exam_Controller RootObject;
    public float temp_QuizTime;
    UISlider TimerSlider;

    // Use this for initialization
    void Start()
    {
        TimerSlider = GetComponent<UISlider>();
    }

    #region 按鈕控制

    public void StartTest()
    {
        Debug.Log("StartTest");
        testCount = 1;
        // Started by name so the coroutine can also be stopped by name.
        StartCoroutine("TestOn");

    }

    IEnumerator TestOn()
    {
        Debug.Log("TimerOn");
        do// 下一题
        {
            if (!timerRun)// 计时器
            {
                StartCoroutine("TestTimer");
            }
            yield return new WaitForSeconds(0.1f);
        } while (testCount <= QuizNum);
    }

    IEnumerator TestTimer()
    {
        GlobalData gd = GlobalData.Instance;
        timerRun = true;
        temp_QuizTime = 0f;
        temp_QuizTime = EachQuizTime;
        do
        {
            temp_QuizTime -= 0.1f;
            // Slider shows remaining time as a fraction: with EachQuizTime 3, the first tick
            // leaves 2.9 and sets 2.9 / 3, about 0.97.
            TimerSlider.value = temp_QuizTime / EachQuizTime;
            yield return new WaitForSeconds(0.1f);
        } while (temp_QuizTime > 0.1f && !gd.Next);
        // On timeout timerRun is cleared, so TestOn starts a fresh countdown on its next poll; if
        // Next ended the loop, timerRun stays set until NextQuiz clears it.
        if (gd.Next == false)
        {
            timerRun = false;
            RootObject.TimeOver();
        }
    }

    public void NextQuiz()
    {
        //有答题后在ExamBlock触发，计时器与下一题
        StopCoroutine("TestTimer");
        timerRun = false;
        testCount++;
        RootObject.RefreshQus(testCount);

    }
    #endregion
}
