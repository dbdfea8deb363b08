// Builds the "LevelGame" scene: LevelGameStart, and under its own UI Root the board (LevelBlockUI with its
// PicBlockItem, Combo and link-effect prefabs), the status bar (LevelStatusUI with DesTime) and the level's
// screens (win, lose, pause, help, quit), wired as Unity's inspector would.
using UnityEngine;

public static class LevelScene
{
    public static void Build()
    {
        UIRoot root = Kit.Make<UIRoot>("UI Root");
        Kit.Make<LevelGameStart>().BlockSprite = Kit.Off(Kit.Obj("BlockSprite", root));

        LevelBlockUI block = Kit.Make<LevelBlockUI>(root);
        Transform v = Kit.Vis(block, out block.VisibleRoot);
        v.gameObject.AddComponent<UIPanel>();
        block.Grid = Kit.Make<UIGrid>("Grid", v);
        block.WaitProcessing = Kit.Off(Kit.Lock("WaitProcessing", v));
        block.ComboPanel = Kit.Obj("ComboPanel", v);
        block.LinkFxPanel = Kit.Obj("LinkFxPanel", v);
        block.PicBlockItemPrefab = _Tile();
        block.LinkFxPrefab = PlayerLoop.Prefab("LinkFx");
        block.LinkFxPrefab.AddComponent<DestorySelf>().lifeTime = 0.5f;
        Combo combo = PlayerLoop.Prefab("Combo").AddComponent<Combo>();
        combo.Combo_Sprite = combo.gameObject.AddComponent<UISprite>();
        combo.Combo_Numbers = Ns("Combo_Numbers", combo);
        Kit.OnFinished(Kit.Tw<TweenAlpha>(combo, true), combo, "DestorySelf");
        block.ComboPrefab = combo.gameObject;

        LevelStatusUI st = Kit.Make<LevelStatusUI>(root);
        v = Kit.Vis(st, out st.VisibleRoot);
        v.gameObject.AddComponent<UIPanel>();
        st.TimeBar = Kit.Make<UISlider>("DesTime", v).gameObject.AddComponent<DesTime>();
        st.TimeBar.RedFlashObj = Kit.Off(Kit.Obj("RedFlashObj", st.TimeBar));
        Kit.Off(st.TimeBar.gameObject);
        st.ChapLabel = Kit.Make<UILabel>("ChapLabel", v);
        st.LevelLabel = Kit.Make<UILabel>("LevelLabel", v);
        st.DiamondLabel = Kit.Make<UILabel>("DiamondLabel", v);
        Kit.Tw<TweenScale>(st.DiamondLabel);
        st.TipLabel = Kit.Make<UILabel>("TipLabel", v);
        Kit.Tw<TweenScale>(st.TipLabel);
        Kit.Button(Kit.Obj("HintBtn", v), st, "OnAutoLink", "OnUpdateTip");
        // the treasure's "+N" effects land on the bar's own object: a hidden VisibleRoot must not hide them
        st.DiamondPlusFxParent = st.TipPlusFxParent = st.gameObject;
        st.DiamondPlusFxPrefab = _LabelFx("DiamondPlusFx");
        st.TipPlusFxPrefab = _LabelFx("TipPlusFx");

        _Win(root, st);
        LevelLoseUI lose = Kit.Make<LevelLoseUI>(root);
        Kit.Vis(lose, out lose.VisibleRoot, false, 10);
        LevelPauseUI pause = Kit.Make<LevelPauseUI>(root);
        v = Kit.Vis(pause, out pause.VisibleRoot, false, 10);
        pause.TotalVolumeSlider = Kit.Make<UISlider>("TotalVolumeSlider", v);
        pause.BgMusicSlider = Kit.Make<UISlider>("BgMusicSlider", v);
        LevelHelpUI help = Kit.Make<LevelHelpUI>(root);
        v = Kit.Vis(help, out help.VisibleRoot, false, 10);
        help.Obj1 = Kit.Make<TweenAlpha>("Obj1", v).gameObject;
        help.Obj2 = Kit.Off(Kit.Make<TweenAlpha>("Obj2", v).gameObject);
        help.Obj3 = Kit.Off(Kit.Make<TweenAlpha>("Obj3", v).gameObject);
        LevelQuitUI quit = Kit.Make<LevelQuitUI>(root);
        Kit.Vis(quit, out quit.VisibleRoot, false, 10);
    }

    static void _Win(UIRoot root, LevelStatusUI st)
    {
        LevelWinUI win = Kit.Make<LevelWinUI>(root);
        Transform v = Kit.Vis(win, out win.VisibleRoot, false, 10);
        win.FxCamera = Kit.Obj("FxCamera", v);
        win.Fx_Panels = Kit.Obj("Fx_Panels", v);
        Transform p1 = Part(out win.Part1, "Part1", v, true);
        Kit.Button(win.Part1, win, "ChangePart");
        win.WinFX_PreFabs = new[] { PlayerLoop.Prefab("WinFx1"), PlayerLoop.Prefab("WinFx2"), PlayerLoop.Prefab("WinFx3") };
        win.Labels = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            win.Labels[i] = Kit.Off(i < 3 ? Kit.Obj("Label" + i, p1) : Ns("Label3", p1).gameObject);
            Kit.OnFinished(Kit.Tw<TweenScale>(win.Labels[i].transform, true), win, "SetWinFx");
        }
        win.stamp = Kit.Off(Kit.Obj("stamp", p1));
        Kit.OnFinished(Kit.Tw<TweenScale>(win.stamp.transform, true), win, "SetWinFx");
        win.ChapNs = Ns("ChapNs", p1);
        win.LevelNs = Ns("LevelNs", p1);
        Kit.OnFinished(win.Part1.GetComponent<TweenAlpha>(), win, "SetWinFx");

        Transform p2 = Part(out win.Part2, "Part2", v, false);
        Kit.Button(win.Part2, win, "ChangePart").GetComponent<BoxCollider>().enabled = false;
        win.Treasure = Kit.Button(Kit.Obj("Treasure", p2), win, "OnTreasureClick");
        win.TreasureTop = Kit.Make<Animator>("TreasureTop", win.Treasure.transform).gameObject;
        win.TreasureBody = Kit.Make<Animator>("TreasureBody", win.Treasure.transform).gameObject;
        win.TreasureLight = Kit.Obj("TreasureLight", p2);
        win.Gold_PreFab = PlayerLoop.Prefab("Gold");
        win.Tip_PreFab = PlayerLoop.Prefab("Tip");
        win.TreasureGoldFxPrefab = _FlyFx("TreasureGoldFx", st, "Plus_Gold");
        win.TreasureHintFxPrefab = _FlyFx("TreasureHintFx", st, "Plus_Tip");

        Transform p3 = Part(out win.Part3_NormalMode, "Part3_NormalMode", v, false);
        win.HiraWordSprite = Kit.Make<UISprite>("HiraWordSprite", p3);
        win.HiraWordLabel = Kit.Make<UILabel>("HiraWordLabel", p3);
        win.KataWordSprite = Kit.Make<UISprite>("KataWordSprite", p3);
        win.KataWordLabel = Kit.Make<UILabel>("KataWordLabel", p3);
        win.TeachWordLabel = Kit.Make<UILabel>("TeachWordLabel", p3);
        win.WordInfoSprite = Kit.Make<UISprite>("WordInfoSprite", p3);
        win.NewSpriteObj = Kit.Off(Kit.Obj("NewSpriteObj", p3));

        Transform p4 = Part(out win.Part3_OverViewMode, "Part3_OverViewMode", v, false);
        GameClearMode gc = Kit.Make<GameClearMode>(p4);
        gc.SV = Kit.Make<UIScrollView>("SV", gc);
        gc.Grid = Kit.Make<UIGrid>("Grid", gc.SV);
        gc.PronunciationLabel = Kit.Make<UILabel>("PronunciationLabel", gc);
        gc.CountLabel = Kit.Make<UILabel>("CountLabel", gc);
        ClearPicBlockItem item = PlayerLoop.Prefab("ClearPicBlockItem").AddComponent<ClearPicBlockItem>();
        Kit.Tw<TweenScale>(item);
        item.PicBlock = Kit.Make<UISprite>("PicBlock", item);
        item.Frame = Kit.Make<UISprite>("Frame", item);
        Kit.Off(item.Frame.gameObject);
        item.NewIcon = Kit.Off(Kit.Obj("NewIcon", item));
        gc.ItemPrefab = item.gameObject;
    }

    // One tile: tap target, icon, frame, twinkle, selection scale, white flash and the line texture.
    static GameObject _Tile()
    {
        PicBlockItem pb = PlayerLoop.Prefab("PicBlockItem").AddComponent<PicBlockItem>();
        pb.Collider = pb.gameObject.AddComponent<BoxCollider>();
        pb.Collider.enabled = false;
        pb.RandomTR = Kit.Tw<TweenRotation>(pb);
        pb.RandomTR.duration = 0.3f;
        Kit.OnFinished(pb.RandomTR, pb, "OnRandomAnimEnd");
        pb.RestoreBlockTS = Kit.Tw<TweenScale>(pb);
        pb.RestoreBlockTS.duration = 0.3f;
        Kit.OnFinished(pb.RestoreBlockTS, pb, "OnRestoreBlockAnimEnd");
        pb.BlockTweenScale = Kit.Tw<TweenScale>(Kit.Obj("BlockTweenScale", pb).transform);
        pb.BlockTweenScale.duration = 0.1f;
        Transform b = pb.BlockTweenScale.transform;
        pb.IconSprite = Kit.Make<UISprite>("IconSprite", b);
        pb.TwinklingFrame = Kit.Make<UISprite>("TwinklingFrame", b);
        Kit.Tw<TweenAlpha>(pb.TwinklingFrame);
        pb.FrameSprite = Kit.Make<UISprite>("FrameSprite", b);
        pb.WhiteBlockSprite = Kit.Make<UISprite>("WhiteBlockSprite", b);
        Kit.Tw<TweenScale>(pb.WhiteBlockSprite).duration = 0.3f;
        TweenAlpha wa = Kit.Tw<TweenAlpha>(pb.WhiteBlockSprite);
        wa.duration = 0.3f;
        Kit.OnFinished(wa, pb, "OnWhiteMaskFinish");
        Kit.Off(pb.WhiteBlockSprite.gameObject);
        pb.LineTx = Kit.Make<UITexture>("LineTx", pb);
        Kit.Off(pb.LineTx.gameObject);
        return pb.gameObject;
    }

    // A treasure's reward flying to the status bar, where its tween's end calls method(itself).
    static GameObject _FlyFx(string name, LevelStatusUI st, string method)
    {
        GameObject go = PlayerLoop.Prefab(name);
        Kit.OnFinished(Kit.Tw<TweenPosition>(go.transform, true), st, method, go);
        go.AddComponent<DestorySelf>().lifeTime = 2f;
        return go;
    }

    // A "+N" effect that LevelStatusUI writes into through GetComponentInChildren<UILabel>.
    static GameObject _LabelFx(string name)
    {
        GameObject go = PlayerLoop.Prefab(name);
        Kit.Make<UILabel>("Label", go.transform);
        go.AddComponent<DestorySelf>().lifeTime = 1f;
        return go;
    }

    // One panel of the win screen, faded by its TweenAlpha.
    static Transform Part(out GameObject part, string name, Component parent, bool active)
    {
        part = Kit.Obj(name, parent);
        part.AddComponent<TweenAlpha>().enabled = active;
        part.SetActive(active);
        return part.transform;
    }

    // A number shown by NumberSet in the label on its own object.
    static NumberSet Ns(string name, Component parent)
    {
        return Kit.Make<UILabel>(name, parent).gameObject.AddComponent<NumberSet>();
    }
}
