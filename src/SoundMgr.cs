/*
 * Persistent audio manager reached through Instance. Master and background volumes are stored in
 * RecordMgr and applied on Start and by the setters. Effects and single words rotate through their
 * own AudioSource pools, and PlayWordArr queues a word sequence on TimerMgr with an id list that
 * StopPlayWordArr uses to cancel it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundMgr : MonoBehaviour
{
    //--------------------
    // Unity 可视屬性
    public AudioSource[] SoundAudioArr;
    public AudioSource[] WordAudioArr;

    public AudioSource BgMusicAudio;
    
    /// <summary>
    /// Next source to use in each pool; both wrap to 0 at the end of their array.
    /// </summary>
    private int mSAudioIdx;
    private int mWAudioIdx;

    /// <summary>
    /// Timer ids from the latest PlayWordArr, so StopPlayWordArr can cancel that sequence.
    /// </summary>
    private List<int> mTimerIdList = new List<int>();

    //--------------------
    static public SoundMgr Instance
    {
        get;
        private set;
    }

    public float TotalValue
    {
        get
        {
            // Master volume is AudioListener.volume, and the setter also saves it to RecordMgr.
            return AudioListener.volume;
        }
        set
        {
            RecordMgr.Instance.TotalVolume = value;
            AudioListener.volume = value;
        }
    }

    public float BgValue
    {
        get
        {
            return RecordMgr.Instance.BgMusic;
        }
        set
        {
            RecordMgr.Instance.BgMusic = value;
            // Background music always plays at 75% of the saved value, e.g. 0.8 gives 0.6.
            BgMusicAudio.volume = 0.75f * value;
        }
    }

    //--------------------
    private void Awake()
    {
        Instance = this;
        // Keeps the manager alive across scene loads.
        DontDestroyOnLoad(this);
    }

    private void Start()
    {
        RecordMgr recordMgr = RecordMgr.Instance;
        AudioListener.volume = recordMgr.TotalVolume;
        BgMusicAudio.volume = 0.75f * recordMgr.BgMusic;
    }

    //--------------------
    /// <summary>
    /// 播放音效
    /// </summary>
    private void _PlayAudio(AudioSource audio, AudioClip ac, bool isSameReturn = false)
    {
        // With isSameReturn a clip already assigned is left alone instead of restarted; every call
        // here leaves it false.
        if (
            isSameReturn &&
            audio.clip == ac
        )
        {
            return;
        }

        audio.Stop();
        audio.clip = ac;
        audio.Play();
    }

    public void SetBgMusicPercent(float percentage)
    {
        // Scales the saved volume directly without the 0.75 factor: 0.5 with saved 0.8 gives 0.4.
        BgMusicAudio.volume = percentage * RecordMgr.Instance.BgMusic;
    }

    public void SetBgMusic(AudioClip ac)
    {
        BgMusicAudio.Stop();
        BgMusicAudio.clip = ac;
        BgMusicAudio.Play();
    }

    public void PlayBgMusic(bool isPlay = true)
    {

        if(isPlay)
        {
            BgMusicAudio.Play();
        }
        else
        {
            BgMusicAudio.Stop();
        }
    }

    public void PlaySound(AudioClip ac)
    {
        // Rotates through the pool so new effects overlap older ones: with 3 sources, calls use 0,
        // 1, 2, then 0 again.
        _PlayAudio(SoundAudioArr[mSAudioIdx], ac);

        mSAudioIdx++;
        if(mSAudioIdx >= SoundAudioArr.Length)
        {
            mSAudioIdx = 0;
        }
    }

    public void PlayWord(string word)
    {
        if(word.Contains("_"))
        {
            // Keeps only the part between the first and second underscore, so "a_b" and "a_b_c"
            // both give "b"; the name is then lowercased.
            word = word.Split('_')[1];
        }
        AudioClip ac = (AudioClip)Resources.Load("Audio/" + word.ToLower());
        _PlayAudio(WordAudioArr[mWAudioIdx], ac);

        mWAudioIdx++;
        if(mWAudioIdx >= WordAudioArr.Length)
        {
            mWAudioIdx = 0;
        }
    }

    /// <summary>
    /// Plays voiceList[i] on WordAudioArr[i], each start offset by the lengths of the earlier clips
    /// plus their offsets: clips of 1 s and 2 s with offsets 0.5 each start at 0 and 1.5 s, and
    /// endCb fires at 4 s.
    /// </summary>
    public void PlayWordArr(List<string> voiceList, List<float> offsetTimeList, Action<int> voiceCb = null, Action endCb = null)
    {
        float allWaitTime = 0f;
        // Only this call's timer ids are kept.
        mTimerIdList.Clear();

        for (int i=0; i<voiceList.Count; i++)
        {
            AudioClip ac = (AudioClip)Resources.Load("Audio/" + voiceList[i]);
            AudioSource audSource = WordAudioArr[i];
            //--------
            if (i == 0)
            {
                _PlayAudio(audSource, ac);

                if (voiceCb != null)
                {
                    voiceCb(0);
                }
            }
            else
            {
                // A for loop shares one i across iterations, so the lambda captures this copy to
                // report the right index.
                int idx = i;
                int timerId = TimerMgr.Instance.CreateTimer(
                    () =>
                    {
                        _PlayAudio(audSource, ac);

                        if (voiceCb != null)
                        {
                            voiceCb(idx);
                        }
                    }
                    , allWaitTime
                );
                mTimerIdList.Add(timerId);
            }

            // Logs the index and both counts when offsetTimeList has no entry for this voice.
            if(i >= offsetTimeList.Count)
            {
                Debug.Log("i=" + i);
                Debug.Log("voiceList.Count=" + voiceList.Count);
                Debug.Log("offsetTimeList.Count=" + offsetTimeList.Count);
            }
            allWaitTime += ac.length + offsetTimeList[i];
        }

        // endCb fires once the last clip and its offset have elapsed.
        int endTimerId = TimerMgr.Instance.CreateTimer(
            () =>
            {
                if (endCb != null)
                {
                    endCb();
                }
            }
            , allWaitTime
        );
        mTimerIdList.Add(endTimerId);
    }

    public void StopPlayWordArr()
    {
        // Cancels only voices not yet started and the end callback; clips already playing go on.
        foreach(int id in mTimerIdList)
        {
            TimerMgr.Instance.DelTimer(id);
        }
    }
}
