/*
 * Static helpers built on UnityEngine.Random: a 1–100 percent roll, an in-place shuffle that uses
 * SwapListData, uniform picks from lists and arrays, comma-joined debug logging, and cloning a
 * prefab under a parent. All random results come from Unity's shared random state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MyApi {

    /// <summary>
    /// 依value進行機率判斷
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool CheckRandom100(int value)
    {
        // The integer Range excludes its maximum, so val runs from 1 to 100. A value of 30
        // succeeds for 30 of the 100 outcomes, and any value of 100 or more always succeeds.
        int val = UnityEngine.Random.Range(1, 101);  // 1 ~ 100
        if (value > 0)
        {
            return val <= value;
        }
        else
        {
            //參數為0或負值時，一律不成立
            return false;
        }
    }

    /// <summary>
    /// print出所有list資料
    /// </summary>
    public static void PrintListData<T>(List<T> list)
    {
        // Builds a string such as "[a,b,c]", adding a comma after every element except the last;
        // an empty list logs "[]".
        string str = "[";
        for (int i = 0; i < list.Count; i++)
        {
            if (i == list.Count-1)
                str += list[i];
            else
                str += list[i] + ",";
        }
        Debug.Log(str += "]");
    }

    /// <summary>
    /// print出所有陣列資料
    /// </summary>
    public static void PrintArrData<T>(T[] arr)
    {
        List<T> list = new List<T>(arr);
        PrintListData<T>(list);
    }

    /// <summary>
    /// (泛型)交換List兩筆資料
    /// </summary>
    public static void SwapListData<T>(List<T> list, int idx1, int idx2)
    {
        T objTemp = list[idx1];
        list[idx1] = list[idx2];
        list[idx2] = objTemp; 
    }

    /// <summary>
    /// (泛型)List資料洗牌
    /// </summary>
    public static void ShuffleListData<T>(List<T> list)
    {
        // Walks n down from the last index to 1 and swaps slot n with a random index from 0 to n
        // inclusive. For three items, n=2 picks k from 0–2, then n=1 picks k from 0–1. Lists with
        // 0 or 1 item are left unchanged.
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);  // 0 ~ n
            SwapListData(list, n, k);
        }
    }

    /// <summary>
    /// (泛型)隨機從List取出一個資料
    /// </summary>
    public static T RndGetListData<T>(List<T> list)
    {
        // An empty list has no valid index, so the lookup throws.
        int rnd = UnityEngine.Random.Range(0, list.Count);  // 0 ~ list.Count-1
        return list[rnd];
    }

    /// <summary>
    /// (泛型)隨機從Array取出一個資料
    /// </summary>
    public static T RndGetArrayData<T>(T[] arr)
    {
        int rnd = UnityEngine.Random.Range(0, arr.Length);  // 0 ~ arr.Length-1
        return arr[rnd];
    }

    /// <summary>
    /// 添加子物件
    /// </summary>
    /// <param name="isSameLayer">子物件是否使用父物件的layer,預設都要</param>
    public static GameObject AddChild(GameObject parent, GameObject prefab, bool isSetTrans = true, bool isSameLayer = true)
    {
        // When parent is null, the clone is returned without a parent. Setting t.parent keeps the
        // world pose, so isSetTrans resets the local values to place the clone at the parent's
        // origin. The layer is copied only to the root object, not to its children.
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            if (isSetTrans == true)
            {
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
            }
            if (isSameLayer == true)
            {
                go.layer = parent.layer;
            }
        }
        return go;
    }
}
