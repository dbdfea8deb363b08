/*
 * Shows the lost-level panel. Making it visible updates this object's input layer, sets the
 * background music to zero percent and switches to the normal clip. Escape and OnBack return to
 * the menu, and OnRetry reloads the level; both go through LevelStatusUI.
 */
using UnityEngine;
 
public class LevelLoseUI : BaseUI {
 
    static public LevelLoseUI Instance {
        get;
        private set;
    }
 
    override public bool Visible
    {
        get { return VisibleRoot.activeSelf; }
        set
        {
            VisibleRoot.SetActive(value);
            InputMgr.Instance.UpdateLayer(gameObject, value);
 
            if (value)
            {
                _OnOpen();
            }
        }
    }
 
    void Awake()
    {
        Instance = this; 
    }
 
    // Use this for initialization
    void Start () {
        InputMgr.Instance.RegEscKeyUp(gameObject, OnBack);
 
    }
	
	void _OnOpen () {
        SoundMgr snd = SoundMgr.Instance;
        ResourceMgr res = ResourceMgr.Instance;
 
        snd.SetBgMusicPercent(0.0f);
        snd.SetBgMusic(res.NormalBgClip);
    }
 
 
    public void OnBack()
    {
        LevelStatusUI.Instance.OnBackMenu();
    }
 
    public void OnRetry()
    {
        LevelStatusUI.Instance.RetryAgainGame();
    }
 
}
