/*
 * Runs the pause panel with two volume sliders. Open stores a callback and shows the panel, and
 * opening loads the saved total and music volumes into the sliders. The slider handlers write
 * changes back to RecordMgr. OnBack, which Escape also triggers, hides the panel and then runs the
 * stored callback.
 */
using UnityEngine;
 
public class LevelPauseUI : BaseUI2
{
 
    static public LevelPauseUI Instance
    {
        get;
        private set;
    }
 
    public UISlider TotalVolumeSlider;
    public UISlider BgMusicSlider;
    /// <summary>
    /// Set by Open and run by OnBack after the panel hides; when it is null, closing does nothing
    /// more.
    /// </summary>
    System.Action mEndCb;
 
    protected override bool Visible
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
    void Start()
    {
        InputMgr.Instance.RegEscKeyUp(gameObject, OnBack);
    }
 
    void _OnOpen()
    {
        AdMgr.Instance.OpenIAd(null);
        RecordMgr data = RecordMgr.Instance;
 
        TotalVolumeSlider.value = data.TotalVolume;
        BgMusicSlider.value = data.BgMusic;
    }
 
    public void ChangeListener(UISlider slider)
    {
        AudioListener.volume = slider.value;
        RecordMgr.Instance.TotalVolume = slider.value;
    }
 
    public void ChangeMusic(UISlider slider)
    {
        RecordMgr.Instance.BgMusic = slider.value;
 
        SoundMgr snd = SoundMgr.Instance;
        ResourceMgr res = ResourceMgr.Instance;
 
        // The new percent depends on the clip that is playing: 0.2 for the normal clip, 0.75 for
        // the last-ten-seconds clip, and no change for any other clip.
        AudioClip acNow = snd.BgMusicAudio.clip;
 
        if (acNow == res.NormalBgClip)
        {
            snd.SetBgMusicPercent(0.2f);
        }
        else if (acNow == res.Remain10sBgClip)
        {
            snd.SetBgMusicPercent(0.75f);
        }
    }
 
    
    public void OnBack()
    {
        Visible = false;
        if (mEndCb != null)
        {
            mEndCb();
        }
    }
 
    public void Open(System.Action endCb)
    {
        mEndCb = endCb;
        Visible = true;
    }
 
}
