/*
 * Three serializable key/value tables (int to int, int to string, string to string) that Unity can
 * store and show in the editor, because each one keeps its data in two plain public lists. Keys go
 * in KeyList and values in ValueList at the same index. Every operation finds a key with
 * List.IndexOf and then reads, writes or removes at that index in both lists, so each lookup scans
 * the whole table. The two lists must stay the same length and in step. Editing them directly,
 * whether in the Inspector or through Keys and Values, can break that pairing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary> MySerializableDict.cs
/// 常用字典封装,此类是为了解決序列化无法在Inspector显示字典类型数据的问题.
/// 详见: http://answers.unity3d.com/questions/460729/how-do-i-serialize-a-dictionary-so-that-it-is-visi.html
/// </summary>

#region Dictionary<int, int>
[System.Serializable]
public class MySerializableDictIntInt
{
    /// <summary>
    /// Index i of KeyList pairs with index i of ValueList. Keys stay unique only because the
    /// indexer setter overwrites an existing key instead of appending it again. If duplicates are
    /// entered in the editor, IndexOf always finds the first one.
    /// </summary>
    public List<int> KeyList = new List<int>();
    public List<int> ValueList = new List<int>();

    public MySerializableDictIntInt() { }

    /// <summary>
    /// The getter throws a plain System.Exception naming the missing key, so call ContainsKey first
    /// when the key may be absent. The setter overwrites a value in place, or appends a new pair at
    /// the end: setting key 7 on keys [3,5] gives keys [3,5,7].
    /// </summary>
    public int this[int key]
    {
        get
        {
            int index = KeyList.IndexOf(key);
            if (index != -1)
            {
                return ValueList[index];
            }
            else
            {
                throw new System.Exception("MySerializableDictIntInt: 找不到Key！key=" + key);
            }
        }
        set
        {
            int index = KeyList.IndexOf(key);
            if (index != -1)
            {
                ValueList[index] = value;
            }
            else
            {
                KeyList.Add(key);
                ValueList.Add(value);
            }
        }
    }

    public int Count { get { return KeyList.Count; } }
    /// <summary>
    /// Keys and Values return the live backing lists, not copies, so adding or removing through
    /// them changes the table and can misalign the pairs.
    /// </summary>
    public List<int> Keys { get { return KeyList; } }
    public List<int> Values { get { return ValueList; } }

    /// <summary>
    /// ContainsKey and ContainsValue are linear scans; a value may appear under several keys.
    /// </summary>
    public bool ContainsKey(int key)
    {
        return KeyList.Contains(key);
    }

    public bool ContainsValue(int value)
    {
        return ValueList.Contains(value);
    }

    /// <summary>
    /// The same index is removed from both lists, so later pairs shift down together and stay
    /// aligned. A missing key returns false and changes nothing.
    /// </summary>
    public bool Remove(int key)
    {
        int index = KeyList.IndexOf(key);
        if (index == -1)
        {
            return false;
        }
        KeyList.RemoveAt(index);
        ValueList.RemoveAt(index);
        return true;
    }

    /// <summary>
    /// Both lists are cleared together so that Count, which reads KeyList only, stays true for
    /// ValueList as well.
    /// </summary>
    public void Clear()
    {
        KeyList.Clear();
        ValueList.Clear();
    }
}
#endregion

#region Dictionary<int, string>
/// <summary>
/// Same parallel-list scheme as the int-to-int table, with string values.
/// </summary>
[System.Serializable]
public class MySerializableDictIntString
{
    public List<int> KeyList = new List<int>();
    public List<string> ValueList = new List<string>();

    public MySerializableDictIntString() { }

    /// <summary>
    /// A missing key throws, while a stored null value is returned as null.
    /// </summary>
    public string this[int key]
    {
        get
        {
            int index = KeyList.IndexOf(key);
            if (index != -1)
            {
                return ValueList[index];
            }
            else
            {
                throw new System.Exception("MySerializableDictIntString: 找不到Key！key=" + key);
            }
        }
        set
        {
            int index = KeyList.IndexOf(key);
            if (index != -1)
            {
                ValueList[index] = value;
            }
            else
            {
                KeyList.Add(key);
                ValueList.Add(value);
            }
        }
    }

    public int Count { get { return KeyList.Count; } }
    public List<int> Keys { get { return KeyList; } }
    public List<string> Values { get { return ValueList; } }

    public bool ContainsKey(int key)
    {
        return KeyList.Contains(key);
    }

    public bool ContainsValue(string value)
    {
        return ValueList.Contains(value);
    }

    public bool Remove(int key)
    {
        int index = KeyList.IndexOf(key);
        if (index == -1)
        {
            return false;
        }
        KeyList.RemoveAt(index);
        ValueList.RemoveAt(index);
        return true;
    }

    public void Clear()
    {
        KeyList.Clear();
        ValueList.Clear();
    }
}
#endregion

#region Dictionary<string, string>
/// <summary>
/// Same parallel-list scheme with string keys, which IndexOf matches by ordinary, case-sensitive
/// string equality.
/// </summary>
[System.Serializable]
public class MySerializableDictStringString
{
    public List<string> KeyList = new List<string>();
    public List<string> ValueList = new List<string>();

    public MySerializableDictStringString() { }

    public string this[string key]
    {
        get
        {
            int index = KeyList.IndexOf(key);
            if (index != -1)
            {
                return ValueList[index];
            }
            else
            {
                throw new System.Exception("MySerializableDictStringString: 找不到Key！key=" + key);
            }
        }
        set
        {
            int index = KeyList.IndexOf(key);
            if (index != -1)
            {
                ValueList[index] = value;
            }
            else
            {
                KeyList.Add(key);
                ValueList.Add(value);
            }
        }
    }

    public int Count { get { return KeyList.Count; } }
    public List<string> Keys { get { return KeyList; } }
    public List<string> Values { get { return ValueList; } }

    public bool ContainsKey(string key)
    {
        return KeyList.Contains(key);
    }

    public bool ContainsValue(string value)
    {
        return ValueList.Contains(value);
    }

    /// <summary>
    /// Removing by key deletes the matching slot from both lists, as in the other tables.
    /// </summary>
    public bool Remove(string key)
    {
        int index = KeyList.IndexOf(key);
        if (index == -1)
        {
            return false;
        }
        KeyList.RemoveAt(index);
        ValueList.RemoveAt(index);
        return true;
    }

    public void Clear()
    {
        KeyList.Clear();
        ValueList.Clear();
    }
}
#endregion
