using UnityEngine;

/// <summary>
/// 關卡時間條：顯示剩餘時間 / MaxTime，剩不到 10 秒閃紅並換警告音樂
/// </summary>
public class DesTime : MonoBehaviour
{
    public float MaxTime;
    public GameObject RedFlashObj;

    private bool mIsWarning;

    private void Update()
    {
        float remainTime = GlobalData.Instance.LevelRemainTime;
        GetComponent<UISlider>().value = Mathf.Clamp01(remainTime / MaxTime);

        bool isWarning = remainTime < 10f;
        if (isWarning == mIsWarning)
        {
            return;
        }
        mIsWarning = isWarning;
        RedFlashObj.SetActive(isWarning);
        if (isWarning)
        {
            LevelStatusUI.Instance.WarningSound();
        }
        else
        {
            LevelStatusUI.Instance.NormalSound();
        }
    }
}
