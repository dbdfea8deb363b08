/*
 * Sends Enter and Escape key-up events only to the topmost registered UI layer. Layers are pushed
 * and removed with UpdateLayer, and a callback for each key is stored per layer object. Update
 * reads index 0 of the layer list every frame and invokes that object's callback, if it has one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputMgr : MonoBehaviour 
{
	//--------------------------------------------
	//	Get/Set
	//--------------------------------------------
	static InputMgr mInstance;
	/// <summary>
	/// Created on first access by adding the component to a new GameObject named "#InputMgr".
	/// </summary>
	public static InputMgr Instance 
	{ 
		get 
		{
			if(mInstance == null)
			{
				GameObject obj = new GameObject("#InputMgr");
				mInstance = obj.AddComponent<InputMgr>();
			}
			return mInstance;
		}
	}
	
	//--------------------------------------------
	//	私用參數
	//--------------------------------------------
	List<GameObject> mLayerList = new List<GameObject>();
	Dictionary<GameObject, Action> mEnterDict = new Dictionary<GameObject, Action>();
	Dictionary<GameObject, Action> mEscDict = new Dictionary<GameObject, Action>();

	//--------------------------------------------
	void Start () 
	{
		
	}
	//--------------------------------------------
	void Update () 
	{
		if(mLayerList.Count == 0) return;
		
		// Index 0 holds the layer added most recently, because UpdateLayer inserts at the front.
		GameObject topObj = mLayerList[0];

		//---------------------
		// 輸入判斷
		//---------------------
		if(Input.GetKeyUp(KeyCode.Return))
		{	
			// This return also skips the Escape check for the rest of this frame whenever the top
			// layer has no Enter entry.
			if(!mEnterDict.ContainsKey(topObj)) return;
			if(mEnterDict[topObj] != null)
			{
				mEnterDict[topObj]();
			}
		}
		if(Input.GetKeyUp(KeyCode.Escape))
		{	
			if(!mEscDict.ContainsKey(topObj))
			{
				Debug.LogWarning(string.Format("找不到[{0}]註冊的Esc Cb", topObj.name));
				return;
			}
			if(mEscDict[topObj] != null)
			{
				mEscDict[topObj]();
			}
		}

	}
	//--------------------------------------------
	public void UpdateLayer(GameObject obj, bool isAdd)
	{
		if(isAdd)
		{			
			// Adding an object that is already in the list inserts it again. Remove then removes
			// only its first occurrence.
			mLayerList.Insert(0, obj);
		}else
		{
			mLayerList.Remove(obj);
		}
	}
	//--------------------------------------------
	public void RegEnterKeyUp(GameObject obj, Action cb)
	{
		// Registering again for the same object replaces the earlier callback.
		mEnterDict[obj] = cb;
	}
	//--------------------------------------------
	public void RegEscKeyUp(GameObject obj, Action cb)
	{
		mEscDict[obj] = cb;
	}
	//--------------------------------------------
	public void UnregEscKeyUp(GameObject obj)
	{
		if(!mEscDict.ContainsKey(obj))
		{
			Debug.LogWarning("重複取消註冊Esc Cb！obj.name=" + obj.name);
			return;
		}
		mEscDict.Remove(obj);
	}

}
