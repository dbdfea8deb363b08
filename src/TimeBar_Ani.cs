/*
 * Drives the two-player time bar. ResetTimer restarts Bar_Controller, which enables the cards and
 * shrinks temp's x scale by Timer/MaxTimer every RefreashTime seconds. If time runs out while
 * TimeBarState is still true, it calls CheckAns(null).
 */
using UnityEngine;
using System.Collections;

public class TimeBar_Ani : MonoBehaviour
{
    //! 最大秒數
    public float MaxTimer;
    private float Timer;

    //! 更新秒數
    public float RefreashTime;

    public GameObject temp;

    public MutiExam_Controller RootObject;

	// Use this for initialization
	void Start () {
	}
	
    public void FullTimer()
    {
        temp.transform.localScale = new Vector3(1, 1, 1);
    }

    public void ResetTimer()
    {
        StopCoroutine("Bar_Controller");
        Timer = MaxTimer;
        StartCoroutine("Bar_Controller");
    }

    IEnumerator Bar_Controller()
    {
        TriigerOn();

        do
        {
            //計算時間比例
            float Scale_x = Timer / MaxTimer;
            //改變長度
            temp.transform.localScale = new Vector3(Scale_x, 1, 1);

            // With MaxTimer 5 and RefreashTime 0.5, the bar takes ten steps, from scale 1 down to
            // 0.1.
            Timer -= RefreashTime;

            yield return new WaitForSeconds(RefreashTime);

        }
        while (Timer > 0 && RootObject.TimeBarState);

        if (RootObject.TimeBarState)
        {
			RootObject.CheckAns(null);
        }
    }

	private void TriigerOn()
    {
        RootObject.CardTriiger (true);
    }
}
