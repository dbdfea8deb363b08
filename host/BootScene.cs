// Builds scene 0 ("Boot"): the managers (kept by DontDestroyOnLoad; RecordMgr first, its Awake loads the
// tables and the record), CStart, and the shared prefabs and clips that ResourceMgr hands out (loading
// overlay, store with its item, achievement pop-up, message box), wired as Unity's inspector would.
using UnityEngine;

public static class BootScene
{
    public static void Build()
    {
        Kit.Make<RecordMgr>().IsSaveEncrypt = true;
        ResourceMgr res = Kit.Make<ResourceMgr>();
        Kit.Make<GlobalData>();
        Kit.Make<GaMgr>().BundleVersion = "1.0.0";
        Kit.Make<GIapMgr>();
        Kit.Make<GConnectMgr>();
        Kit.Make<GSaveMgr>().SaveName = "Record";
        AdMgr ad = Kit.Make<AdMgr>();
        ad.BAdId = "banner-unit";
        ad.IAdId = "interstitial-unit";
        Kit.Make<RewardAdmob>();
        Kit.Make<TimerMgr>();
        Kit.Make<RandomMgr>();
        SoundMgr snd = Kit.Make<SoundMgr>();
        snd.SoundAudioArr = new[] { _Audio(snd), _Audio(snd) };
        snd.WordAudioArr = new[] { _Audio(snd), _Audio(snd) };
        snd.BgMusicAudio = _Audio(snd);
        snd.BgMusicAudio.loop = true;
        Kit.Make<CStart>();

        res.NormalBgClip = _Clip("NormalBg");
        res.Remain10sBgClip = _Clip("Remain10sBg");
        res.AchievementClip = _Clip("Achievement");
        res.RightClip = _Clip("Right");
        res.ErrorClip = _Clip("Error");
        res.TreasureClip = _Clip("Treasure");
        for (int i = 0; i < 8; i++)
        {
            res.DoReMiAudioClipArr[i] = _Clip("DoReMi" + i);
        }

        LoadingUI loading = PlayerLoop.Prefab("LoadingUI").AddComponent<LoadingUI>();
        Kit.Vis(loading, out loading.VisibleRoot, false, 50);
        res.LoadingUiPrefab = loading.gameObject;

        AchievementReachUI reach = PlayerLoop.Prefab("AchievementReachUI").AddComponent<AchievementReachUI>();
        reach.TextLabel = Kit.Make<UILabel>("TextLabel", Kit.Vis(reach, out reach.VisibleRoot, true));
        reach.AutoCloseTime = 2f;
        res.AchievementReachUiPrefab = reach.gameObject;

        res.StoreUiPrefab = _Store();
        res.MsgBoxUiPrefab = _MsgBox();
    }

    // The store: diamonds and tips, a scroll view whose grid gets one StoreItem per offer (one item
    // prefab serves the four item types).
    static GameObject _Store()
    {
        StoreUI ui = PlayerLoop.Prefab("StoreUI").AddComponent<StoreUI>();
        Transform v = Kit.Vis(ui, out ui.VisibleRoot, true, 30);
        ui.DiamondLabel = Kit.Make<UILabel>("DiamondLabel", v);
        ui.TipLabel = Kit.Make<UILabel>("TipLabel", v);
        ui.SV = Kit.Make<UIScrollView>("SV", v);
        ui.Grid = Kit.Make<UIGrid>("Grid", ui.SV);
        StoreItem item = PlayerLoop.Prefab("StoreItem").AddComponent<StoreItem>();
        item.FrontLabel = Kit.Make<UILabel>("FrontLabel", item);
        item.BackLabel = Kit.Make<UILabel>("BackLabel", item);
        item.BuyBtn = Kit.Button(Kit.Obj("BuyBtn", item), item, "Click").GetComponent<UIButton>();
        ui.GoldPlusPos = Kit.Obj("GoldPlusPos", v);
        ui.GoldPlusPrefab = Kit.GoldPlusPrefab();
        GameObject p = item.gameObject;
        ui.ItemPrefabArr = new[] { p, p, p, p };
        return ui.gameObject;
    }

    // The message box: text, page number, its six buttons, and a chapter's words (5 cards at most).
    static GameObject _MsgBox()
    {
        MsgBoxUI ui = PlayerLoop.Prefab("MsgBoxUI").AddComponent<MsgBoxUI>();
        Transform v = Kit.Vis(ui, out ui.VisibleRoot, true, 40);
        ui.TextLabel = Kit.Make<UILabel>("TextLabel", v);
        ui.PageLabel = Kit.Make<UILabel>("PageLabel", v);
        ui.OkBtn = Kit.Button(Kit.Obj("OkBtn", v), ui, "OnOk");
        ui.CancelBtn = Kit.Button(Kit.Obj("CancelBtn", v), ui, "OnCancel");
        ui.StoreBtn = Kit.Button(Kit.Obj("StoreBtn", v), ui, "OnStore");
        ui.AdBtn = Kit.Button(Kit.Obj("AdBtn", v), ui, "OnAd");
        ui.NextBtn = Kit.Button(Kit.Obj("NextBtn", v), ui, "OnNext");
        ui.CloseBtn = Kit.Button(Kit.Obj("CloseBtn", v), ui, "OnClose");
        ui.ChapRoot = Kit.Obj("ChapRoot", v);
        ui.ChapSpriteArr = new UISprite[5];
        for (int i = 0; i < 5; i++)
        {
            ui.ChapSpriteArr[i] = Kit.Make<UISprite>("ChapSprite", ui.ChapRoot.transform);
        }
        return ui.gameObject;
    }

    static AudioSource _Audio(Component c)
    {
        return c.gameObject.AddComponent<AudioSource>();
    }

    static AudioClip _Clip(string name)
    {
        return new AudioClip { name = name };
    }
}
