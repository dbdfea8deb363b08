// Stand-in for the Android plug-in's Google Play sign-in (GooglePlayConnection) and saved games
// (GooglePlaySavedGamesManager): sign-in always succeeds; snapshots are files under
// Application.persistentDataPath/Snapshots, and a save meets a conflict when the file changed since
// this device last loaded or saved it. Answers come on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GooglePlayConnectionResult
{
    public bool IsSuccess { get; private set; }

    public GooglePlayConnectionResult(bool isSuccess)
    {
        IsSuccess = isSuccess;
    }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static event Action ActionPlayerConnected;
    public static event Action ActionPlayerDisconnected;
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    public void Connect()
    {
        Later(() =>
        {
            Debug.Log("Google Play: signed in");
            Fire(ActionConnectionResultReceived, new GooglePlayConnectionResult(true));
            Fire(ActionPlayerConnected);
        });
    }

    public void Disconnect()
    {
        Later(() =>
        {
            Debug.Log("Google Play: signed out");
            Fire(ActionPlayerDisconnected);
        });
    }
}

public class GP_Snapshot
{
    public string stringData = "";
}

public class GP_SpanshotLoadResult
{
    public bool IsSucceeded { get; private set; }
    public bool IsFailed { get { return !IsSucceeded; } }
    public string Message { get; private set; }
    public GP_Snapshot Snapshot { get; private set; }

    public GP_SpanshotLoadResult(bool isSucceeded, string message, GP_Snapshot snapshot)
    {
        IsSucceeded = isSucceeded;
        Message = message;
        Snapshot = snapshot;
    }
}

/// <summary>Snapshot: the one being saved; ConflictingSnapshot: the one already stored.</summary>
public class GP_SnapshotConflict
{
    private readonly string mName;
    public GP_Snapshot Snapshot { get; private set; }
    public GP_Snapshot ConflictingSnapshot { get; private set; }

    public GP_SnapshotConflict(string name, GP_Snapshot snapshot, GP_Snapshot conflicting)
    {
        mName = name;
        Snapshot = snapshot;
        ConflictingSnapshot = conflicting;
    }

    /// <summary>Stores the chosen snapshot.</summary>
    public void Resolve(GP_Snapshot snapshot)
    {
        GooglePlaySavedGamesManager.Write(mName, snapshot.stringData);
    }
}

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager>
{
    public static event Action ActionNewGameSaveRequest;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
    public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
    public static event Action<GP_SnapshotConflict> ActionConflict;

    /// <summary>What this device last loaded or saved under each snapshot name.</summary>
    private readonly Dictionary<string, string> mKnown = new Dictionary<string, string>();

    private static string _Path(string name)
    {
        return Path.Combine(Application.persistentDataPath, "Snapshots", name);
    }

    internal static void Write(string name, string data)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(_Path(name)));
        File.WriteAllText(_Path(name), data);
        Instance.mKnown[name] = data;
    }

    private static string _Read(string name)
    {
        return File.Exists(_Path(name)) ? File.ReadAllText(_Path(name)) : "";
    }

    /// <summary>A snapshot never saved loads as an empty one.</summary>
    public void LoadSpanshotByName(string name)
    {
        Later(() =>
        {
            GP_Snapshot s = new GP_Snapshot { stringData = _Read(name) };
            mKnown[name] = s.stringData;
            Debug.Log("Google Play: snapshot " + name + " loaded");
            Fire(ActionGameSaveLoaded, new GP_SpanshotLoadResult(true, "", s));
        });
    }

    public void CreateNewSnapshot(string name, string description, Texture2D image, string data, long playedTime)
    {
        Later(() =>
        {
            GP_Snapshot s = new GP_Snapshot { stringData = data };
            string stored = _Read(name);
            if (mKnown.TryGetValue(name, out string known) && known != stored)
            {
                Fire(ActionConflict, new GP_SnapshotConflict(name, s, new GP_Snapshot { stringData = stored }));
                return;
            }
            Write(name, data);
            Debug.Log("Google Play: snapshot " + name + " saved");
            Fire(ActionGameSaveResult, new GP_SpanshotLoadResult(true, "", s));
        });
    }
}
