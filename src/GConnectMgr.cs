/*
 * Wraps GooglePlayConnection events into a connected flag and a one-shot result callback.
 * StartConnect or Disconnect stores the callback and starts the request. The result or disconnect
 * event then sets IsConnect, runs the callback once and clears it.
 */
using System;
using UnityEngine;

/// <summary>
/// Google 平台連線管理器
/// </summary>
public class GConnectMgr : MonoBehaviour
{
    /// <summary>
    /// 管理器實例
    /// </summary>
    public static GConnectMgr Instance { get; private set; }

    /// <summary>
    /// 是否連線
    /// </summary>
    public bool IsConnect { get; private set; }

    /// <summary>
    /// 回呼
    /// </summary>
    private Action<bool> mCb;

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
        // The subscriptions are made in Awake, so they are in place before any StartConnect call.
        GooglePlayConnection.ActionPlayerConnected += _OnConnected;
        GooglePlayConnection.ActionPlayerDisconnected += _OnDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived += _OnConnectionResultReceived;
    }

    private void Start()
    {
    }

    /// <summary>
    /// 連線成功
    /// </summary>
    private void _OnConnected()
    {
        // Only the flag changes here; the pending callback waits for the connection result event.
        this.IsConnect = true;
    }

    /// <summary>
    /// 連線結果取得了
    /// </summary>
    /// <param name="res"></param>
    private void _OnConnectionResultReceived(GooglePlayConnectionResult res)
    {
        this.IsConnect = res.IsSuccess;
        if (this.mCb != null)
        {
            this.mCb(res.IsSuccess);
        }
        // Cleared after each use, so each stored callback runs at most once.
        this.mCb = null;
    }
    /// <summary>
    /// 斷線成功
    /// </summary>
    private void _OnDisconnected()
    {
        this.IsConnect = false;
        if (this.mCb != null)
        {
            this.mCb(false);
        }
        this.mCb = null;
    }

    public void StartConnect(Action<bool> cb = null)
    {
        // A newer request replaces any pending callback, so only the latest caller is notified.
        this.mCb = cb;
        this.IsConnect = false;
        GooglePlayConnection.Instance.Connect();
    }

    public void Disconnect(Action<bool> cb = null)
    {
        this.mCb = cb;
        this.IsConnect = false;
        GooglePlayConnection.Instance.Disconnect();
    }
}
