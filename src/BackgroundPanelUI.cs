/*
 * Background panel whose Awake stores the static Instance; Visible switches the whole GameObject,
 * and ExamTowerUI hides it while that screen shows.
 */
using UnityEngine;

public class BackgroundPanelUI : MonoBehaviour
{
    public static BackgroundPanelUI Instance { get; private set; }

    #region interface properties

    public bool Visible
    {
        set
        {
            gameObject.SetActive(value);
        }

        get
        {
            return gameObject.activeSelf;
        }
    }

    #endregion

    void Awake() 
    {
        Instance = this;
    }

    void Start()
    {
    }
}
