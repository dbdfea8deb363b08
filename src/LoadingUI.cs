/*
 * Holds the loading overlay: the first read of Instance instantiates ResourceMgr's loading prefab
 * under the first UIRoot and caches its LoadingUI, and Visible toggles VisibleRoot.
 */
using UnityEngine;

public class LoadingUI : MonoBehaviour {

    private static LoadingUI mInstance = null;

    public GameObject VisibleRoot;
    public static LoadingUI Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject obj = NGUITools.AddChild(UIRoot.list[0].gameObject, ResourceMgr.Instance.LoadingUiPrefab);
                mInstance = obj.GetComponent<LoadingUI>();
            }
            return mInstance;
        }
    }

    public bool Visible
    {
        set
        {
            VisibleRoot.SetActive(value);
        }

        get
        {
            return VisibleRoot.activeSelf;
        }
    }

    void Start()
    {
    }
}
