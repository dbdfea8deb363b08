/*
 * Per-frame timer service used as a singleton. Each timer is a callback with a target time in real
 * seconds, stored under a rising int id; Update fires every due timer once and deletes it. Timers
 * can also be grouped under an owner key so DelAutoRegTimer removes the whole group. Using
 * realtimeSinceStartup keeps delays independent of Time.timeScale.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 每Frame要被呼叫的狀況，改用TimerMgr進行統一管理
/// </summary>
public class TimerMgr : MonoBehaviour
{
    // -------------------
    private class CData
    {
        public Action CB;
        public bool IsAutoDel;
        public float RunTime;   /// 目標執行時間

        public CData(Action callback, float delayTime, bool isAutoDel)
        {
            CB = callback;
            IsAutoDel = isAutoDel;
            // Target fixed at creation; a delay of 0 fires on the next Update.
            RunTime = Time.realtimeSinceStartup + delayTime;
        }

        /// <summary>
        /// 執行倒數
        /// </summary>
        public bool Run()
        {
            // Not due yet: the timer stays.
            if (Time.realtimeSinceStartup < RunTime)
            {
                return false;
            }

            try
            {
                if (CB != null)
                {
                    CB();
                }
            }
            catch (Exception err)
            {
                // Callback errors are logged through GaMgr and swallowed, so one failing callback
                // does not stop the others.
                GaMgr.Instance.ErrLogEvent("TimerMgr", err.ToString(), 0L, false);
            }
            // Returns true even after an error, so Update removes the timer.
            return true;
        }
    }

    static public TimerMgr Instance
    {
        get;
        private set;
    }
    
    /// <summary>
    /// Starts at 0 and increments before use, so the first id is 1 and 0 never names a timer.
    /// </summary>
    private int mSid = 0;   /// DEL掉不會回收ID避免DEL錯
    private Dictionary<int, CData> mDataDict = new Dictionary<int, CData>();
    /// <summary>
    /// Owner key to the ids created for it through CreateAutoRegTimer.
    /// </summary>
    private Dictionary<object, List<int>> mAutoRegDataDict = new Dictionary<object, List<int>>();

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(mDataDict.Count == 0)
        {
            return;
        }

        // Iterates a copy so callbacks may add or delete timers; ContainsKey skips ones deleted
        // earlier this frame, and timers created now first run next frame.
        Dictionary<int, CData> dict = new Dictionary<int, CData>(mDataDict);
        foreach (int timerId in dict.Keys)
        {
            if (mDataDict.ContainsKey(timerId))
            {
                if (mDataDict[timerId].Run())
                {
                    DelTimer(timerId);
                }
            }
        }
    }

    public int CreateTimer(Action callback, float delayTime)
    {
        CData data = new CData(callback, delayTime, true);

        mSid++;
        mDataDict[mSid] = data;

        return mSid;
    }

    public int CreateAutoRegTimer(object key, Action callback, float delayTime)
    {
        if (!mAutoRegDataDict.ContainsKey(key))
        {
            // The group list is created on the key's first timer.
            mAutoRegDataDict[key] = new List<int>();
        }

        int id = CreateTimer(callback, delayTime);
        mAutoRegDataDict[key].Add(id);
        return id;
    }

    /// <summary>
    /// 刪除TIMER
    /// 若為自動註冊進來的，該數值也會被刪除
    /// </summary>
    /// <param name="id"></param>
    public void DelTimer(int id)
    {
        if (mDataDict.ContainsKey(id))
        {
            mDataDict.Remove(id);
        }

        // Only the lists change, not the dictionary keys, so enumerating Keys here is allowed.
        foreach(object key in mAutoRegDataDict.Keys)
        {
            if(mAutoRegDataDict[key].Contains(id))
            {
                mAutoRegDataDict[key].Remove(id);
            }
        }
    }

    public void DelAutoRegTimer(object key)
    {
        // An unknown key does nothing.
        if(!mAutoRegDataDict.ContainsKey(key))
        {
            return;
        }

        foreach(int timerId in mAutoRegDataDict[key])
        {
            if(mDataDict.ContainsKey(timerId))
            {
                mDataDict.Remove(timerId);
            }
        }
        // Removes the key itself, so its later timers start a new group.
        mAutoRegDataDict.Remove(key);
    }

    public void ClearAllTimer()
    {
        // Drops every pending callback; ids go on counting from mSid.
        mDataDict.Clear();
    }
}
