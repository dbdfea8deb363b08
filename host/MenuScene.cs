// Builds the "Menu" scene (index 1): under its own UI Root the menu and the screens it opens (learning
// mode, level map, exam map, gallery, achievements, options, credits, exit), with the item prefabs they
// clone, wired as Unity's inspector would.
using UnityEngine;

public static class MenuScene
{
    public static void Build()
    {
        UIRoot root = Kit.Make<UIRoot>("UI Root");
        Kit.Obj("Fx_Panel", root);
        Kit.Make<BackgroundPanelUI>(root);

        MenuUI menu = Kit.Make<MenuUI>(root);
        Transform v = Kit.Vis(menu, out menu.VisibleRoot, true);
        menu.MenuFxObj = Kit.Off(Kit.Obj("MenuFxObj", menu));
        menu.VersionLabel = Kit.Make<UILabel>("VersionLabel", v);
        string[] btns = { "StartGame", "Exam", "TotalExam", "TwoPlayerExam", "Gallery", "Achievement", "Store", "Option" };
        menu.AnimObjArr = new GameObject[btns.Length];
        for (int i = 0; i < btns.Length; i++)
        {
            menu.AnimObjArr[i] = Kit.Tw<TweenAlpha>(Kit.Obj(btns[i] + "Btn", v).transform).gameObject;
        }
        Kit.Button(menu.AnimObjArr[1], menu, "OnExam");
        Kit.Button(menu.AnimObjArr[2], menu, "OnTotalExam");
        Kit.Button(menu.AnimObjArr[3], menu, "OnTwoPlayerExam");
        menu.ExamBlock = Kit.Lock("ExamBlock", menu.AnimObjArr[1].transform);
        menu.TotalExamBlock = Kit.Lock("TotalExamBlock", menu.AnimObjArr[2].transform);
        menu.TwoPlayerExamBlock = Kit.Lock("TwoPlayerExamBlock", menu.AnimObjArr[3].transform);
        menu.GalleryNewIcon = Kit.Off(Kit.Obj("GalleryNewIcon", menu.AnimObjArr[4].transform));

        SetLangUI lang = Kit.Make<SetLangUI>(root);
        v = Kit.Vis(lang, out lang.VisibleRoot);
        lang.LangObjArr = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            lang.LangObjArr[i] = Kit.Obj("Selected", Kit.Obj("WordBtn" + (i + 1), v).transform);
        }
        lang.LockObj = Kit.Obj("LockObj", lang.LangObjArr[2].transform.parent);

        _LevelTower(root);

        ExamTowerUI exam = Kit.Make<ExamTowerUI>(root);
        exam.Table = Kit.Make<UITable>("Table", Kit.Vis(exam, out exam.VisibleRoot, true));
        ExamTowerItem ei = PlayerLoop.Prefab("ExamTowerItem").AddComponent<ExamTowerItem>();
        ei.gameObject.AddComponent<UIWidget>();
        ei.Block = Kit.Lock("Block", ei);
        ei.Item = Kit.Obj("Item", ei);
        ei.Chap_number = Kit.Make<UILabel>("Chap_number", ei.Item.transform);
        ei.Locker = Kit.Obj("Locker", ei);
        ei.Locker_Label = Kit.Make<UILabel>("Locker_Label", ei.Locker.transform);
        ei.BackGround = Kit.Make<UISprite>("BackGround", ei).gameObject;
        exam.ItemPrefab = ei.gameObject;

        _Gallery(root);
        _Achievement(root);
        _Option(root);
        OptionCreditUI credit = Kit.Make<OptionCreditUI>(root);
        Kit.Vis(credit, out credit.VisibleRoot);
        ExitGameUI exit = Kit.Make<ExitGameUI>(root);
        Kit.Vis(exit, out exit.VisibleRoot, false, 10);
    }

    // The level map: a chapter row (LevelTowerChapItem) and its 10 levels (LevelTowerLvItem) per chapter.
    static void _LevelTower(UIRoot root)
    {
        LevelTowerUI ui = Kit.Make<LevelTowerUI>(root);
        Transform v = Kit.Vis(ui, out ui.VisibleRoot, true);
        ui.Table = Kit.Make<UITable>("Table", v);
        ui.BlackPanel = Kit.Off(Kit.Obj("BlackPanel", v));
        ui.DiamondLabel = Kit.Make<UILabel>("DiamondLabel", v);
        ui.GoldPlusPos = Kit.Obj("GoldPlusPos", v);
        ui.GoldPlusPrefab = Kit.GoldPlusPrefab();

        LevelTowerChapItem c = PlayerLoop.Prefab("LevelTowerChapItem").AddComponent<LevelTowerChapItem>();
        c.gameObject.AddComponent<UIWidget>();
        c.Block = Kit.Lock("Block", c);
        c.Item = Kit.Obj("Item", c);
        c.Chap_number = Kit.Make<UILabel>("Chap_number", c.Item.transform);
        c.CardSpriteArr = new UISprite[5];
        for (int i = 0; i < 5; i++)
        {
            c.CardSpriteArr[i] = Kit.Make<UISprite>("CardSprite", c.Item.transform);
        }
        c.Locker = Kit.Obj("Locker", c);
        c.LockSpriteObj = Kit.Button(Kit.Obj("LockSpriteObj", c.Locker.transform), c, "PressUnlock");
        c.ChapLabel = Kit.Make<UILabel>("ChapLabel", c.Locker.transform);
        c.BackGround = Kit.Make<UISprite>("BackGround", c).gameObject;
        ui.ChapItemPrefab = c.gameObject;

        LevelTowerLvItem l = PlayerLoop.Prefab("LevelTowerLvItem").AddComponent<LevelTowerLvItem>();
        TweenScale ts = Kit.Tw<TweenScale>(l);
        ts.duration = 0.3f;
        ts.from = new Vector3(1f, 0f, 1f);
        Kit.OnFinished(ts, l, "supplyDiamond");
        l.Supply_Prefab = PlayerLoop.Prefab("Supply");
        l.Levels = new GameObject[10];
        l.Blocks = new GameObject[10];
        l.DiamondBlock = new GameObject[10];
        l.DiamondSprite = new GameObject[10];
        l.CardSpriteArr1 = new UISprite[10];
        l.CardSpriteArr2 = new UISprite[10];
        l.PassIconTcArr = new TweenColor[10];
        l.Tips = new GameObject[10];
        l.CrownSpriteArr = new UISprite[10];
        l.PassNumLabelArr = new UILabel[10];
        for (int i = 0; i < 10; i++)
        {
            Transform lv = Kit.Make<UILabel>("Level (" + (i + 1) + ")", l).transform;
            l.Levels[i] = lv.gameObject;
            l.Blocks[i] = Kit.Lock("Block", lv);
            l.DiamondBlock[i] = Kit.Obj("DiamondBlock", lv);
            TweenScale ds = Kit.Tw<TweenScale>(Kit.Make<UISprite>("DiamondSprite", l.DiamondBlock[i].transform));
            ds.from = Vector3.zero;
            l.DiamondSprite[i] = ds.gameObject;
            l.CardSpriteArr1[i] = Kit.Make<UISprite>("CardSprite1", lv);
            l.CardSpriteArr2[i] = Kit.Make<UISprite>("CardSprite2", lv);
            l.PassIconTcArr[i] = Kit.Tw<TweenColor>(Kit.Make<UISprite>("PassIcon", lv));
            l.PassIconTcArr[i].from = Color.gray;
            l.Tips[i] = Kit.Off(Kit.Obj("Tip", lv));
            l.CrownSpriteArr[i] = Kit.Make<UISprite>("Crown", lv);
            l.PassNumLabelArr[i] = Kit.Make<UILabel>("PassNum", lv);
            Kit.Off(l.PassNumLabelArr[i].gameObject);
        }
        Kit.OnFinished(l.DiamondSprite[0].GetComponent<TweenScale>(), l, "SupplyFx");
        ui.LevelItemPrefab = l.gameObject;
    }

    static void _Gallery(UIRoot root)
    {
        GalleryUI ui = Kit.Make<GalleryUI>(root);
        Transform v = Kit.Vis(ui, out ui.VisibleRoot, true);
        ui.UnlockNumLabel = Kit.Make<UILabel>("UnlockNumLabel", v);
        ui.HiraWordSprite = Kit.Make<UISprite>("HiraWordSprite", v);
        ui.HiraWordLabel = Kit.Make<UILabel>("HiraWordLabel", v);
        ui.KataWordSprite = Kit.Make<UISprite>("KataWordSprite", v);
        ui.KataWordLabel = Kit.Make<UILabel>("KataWordLabel", v);
        ui.WordInfoLabel = Kit.Make<UILabel>("WordInfoLabel", v);
        ui.SV = Kit.Make<UIScrollView>("SV", v);
        ui.Grid = Kit.Make<UIGrid>("Grid", ui.SV);
        ui.ItemParent = ui.Grid.gameObject;
        GalleryItem gi = PlayerLoop.Prefab("GalleryItem").AddComponent<GalleryItem>();
        gi.IconSprite = gi.gameObject.AddComponent<UISprite>();
        gi.BoxCollider = gi.gameObject.AddComponent<BoxCollider>();
        Kit.Tw<TweenScale>(gi).to = new Vector3(1.2f, 1.2f, 1f);
        gi.NewIcon = Kit.Off(Kit.Obj("NewIcon", gi));
        ui.ItemPrefab = gi.gameObject;
    }

    // One row per achievement kind; a claim flies a coin to the diamond count and bursts FxStarOn.
    static void _Achievement(UIRoot root)
    {
        AchievementUI ui = Kit.Make<AchievementUI>(root);
        Transform v = Kit.Vis(ui, out ui.VisibleRoot, true);
        ui.DiamondLabel = Kit.Make<UILabel>("DiamondLabel", v);
        ui.SV = Kit.Make<UIScrollView>("SV", v);
        ui.Grid = Kit.Make<UIGrid>("Grid", ui.SV);
        ui.FxView = Kit.Obj("FxView", v);
        ui.FxStarOn = Kit.Off(Kit.Make<ParticleSystem>("FxStarOn", ui.FxView.transform).gameObject);

        AchievementItem a = PlayerLoop.Prefab("AchievementItem").AddComponent<AchievementItem>();
        a.temp_Star = new TweenAlpha[5];
        for (int i = 0; i < 5; i++)
        {
            UISprite star = Kit.Make<UISprite>("Star" + (i + 1), a);
            star.alpha = 0f;
            a.temp_Star[i] = Kit.Tw<TweenAlpha>(star);
            a.temp_Star[i].from = 0f;
            Kit.Tw<TweenScale>(star).from = Vector3.zero;
        }
        a.AchievementName = Kit.Make<UILabel>("AchievementName", a);
        a.Level_UnlockNowNum = Kit.Make<UILabel>("Level_UnlockNowNum", a);
        a.Level_UnlockMaxNum = Kit.Make<UILabel>("Level_UnlockMaxNum", a);
        a.LockMode = Kit.Button(_Mode("LockMode", a), a, "Click_LockMode");
        a.UnLockMode = Kit.Button(_Mode("UnLockMode", a), a, "Click_UnLockMode");
        a.Reward_Widget = Kit.Obj("Reward_Widget", a.UnLockMode.transform);
        a.goldText = Kit.Make<UILabel>("goldText", a.Reward_Widget.transform);
        a.Coin_sprite = Kit.Off(Kit.Obj("Coin_sprite", a.Reward_Widget.transform));
        TweenPosition coin = Kit.Tw<TweenPosition>(PlayerLoop.Prefab("Coin").transform);
        coin.to = new Vector3(412f, 988f, 0f);
        coin.gameObject.AddComponent<DestorySelf>();
        a.Coin_Prefab = coin.gameObject;
        a.StarFx = PlayerLoop.Prefab("StarFx");
        a.StarFx.AddComponent<DestorySelf>().lifeTime = 1f;
        ui.ItemPrefab = a.gameObject;
    }

    // A row's locked or claimable face, faded in by its TweenAlpha.
    static GameObject _Mode(string name, Component parent)
    {
        UISprite s = Kit.Make<UISprite>(name, parent);
        Kit.Tw<TweenAlpha>(s).from = 0f;
        return s.gameObject;
    }

    static void _Option(UIRoot root)
    {
        OptionUI ui = Kit.Make<OptionUI>(root);
        Transform v = Kit.Vis(ui, out ui.VisibleRoot, true);
        ui.Grid = Kit.Make<UIGrid>("Grid", v);
        Transform g = ui.Grid.transform;
        ui.TeachWord01 = Kit.Obj("TeachWord01", Kit.Obj("Word1_Button", g).transform);
        ui.TeachWord02 = Kit.Obj("TeachWord02", Kit.Obj("Word2_Button", g).transform);
        Transform w3 = Kit.Obj("Word3_Button", g).transform;
        ui.TeachWord03 = Kit.Obj("TeachWord03", w3);
        ui.LockWordObj03 = Kit.Obj("LockWordObj03", w3);
        ui.MultiColorCircleObj = Kit.Obj("MultiColorCircleObj", g);
        ui.MonochromeCircleObj = Kit.Obj("MonochromeCircleObj", g);
        ui.MonochromeLockObj = Kit.Obj("MonochromeLockObj", g);
        ui.GoogleSaveObj = Kit.Off(Kit.Obj("GoogleSaveObj", g));
        ui.OnCircleObj = Kit.Obj("OnCircleObj", ui.GoogleSaveObj.transform);
        ui.OffCircleObj = Kit.Obj("OffCircleObj", ui.GoogleSaveObj.transform);
        ui.TotalVolumeSlider = Kit.Make<UISlider>("TotalVolumeSlider", g);
        ui.BgMusicSlider = Kit.Make<UISlider>("BgMusicSlider", g);
        ui.LangBtnSprite = Kit.Make<UISprite>("LangBtnSprite", g);
        ui.LangPanel = Kit.Off(Kit.Obj("LangPanel", v));
        string[] langs = { "TwSprite", "CnSprite", "EnSprite" };
        ui.LangSelectedObjArr = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            ui.LangSelectedObjArr[i] = Kit.Obj("Selected", Kit.Make<UISprite>(langs[i], ui.LangPanel.transform));
        }
    }
}
