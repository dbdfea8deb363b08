// Builds the exam scenes, each under its own UI Root, wired as Unity's inspector would:
// "NewExamLevel_NGUI" (chapter and review exam: Exam_Controller, ExamTimer, four ExamBlock cards, ExamResult with
// its ResultBlock rows, the girl's faces) and "NewMutiExamLevel_NGUI" (two-player exam: MutiExam_Controller, the
// TimeBar_Ani time bar, two MutiExam_Player sides of two MutiExam_Cards each, the result panel).
using UnityEngine;

public static class ExamScenes
{
    /// <summary>Result rows the result panel holds: one per question (the largest QuizNum in exam_data).</summary>
    const int ResultRows = 20;

    /// <summary>An object named name under parent with a widget T and a stopped TweenAlpha (0 to 1) fading it.</summary>
    static TweenAlpha _Fade<T>(string name, Component parent, bool active = true) where T : UIWidget
    {
        T w = Kit.Make<T>(name, parent);
        w.gameObject.SetActive(active);
        TweenAlpha ta = Kit.Tw<TweenAlpha>(w);
        ta.from = 0f;
        ta.to = 1f;
        return ta;
    }

    /// <summary>The girl's face: a sprite showing her normal face, which Girl_Controller switches.</summary>
    static Girl_Controller _Girl(Component parent)
    {
        Girl_Controller g = Kit.Make<Girl_Controller>(parent);
        g.gameObject.AddComponent<UISprite>().spriteName = "教學中國女孩臉";
        return g;
    }

    public static void BuildExam()
    {
        UIRoot root = Kit.Make<UIRoot>("UI Root");
        Exam_Controller ec = Kit.Make<Exam_Controller>(root);

        TweenAlpha status = _Fade<UIWidget>("Status_Panel", root);
        ec.Status_Panel = status.gameObject;
        ec.QuizNum_Label = Kit.Make<UILabel>("QuizNum_Label", status);
        ec.QuizNum_Label.gameObject.AddComponent<LabelSet>();
        ec.Score_Label = Kit.Make<UILabel>("Score_Label", status);
        ec.Timer = Kit.Make<ExamTimer>(status);
        ec.Timer.gameObject.AddComponent<UISlider>();
        ec.Timer.RootObject = ec;

        ec.Girls_Face = _Girl(root).gameObject;
        ec.Girls_Face.AddComponent<TweenAlpha>().enabled = false;

        TweenAlpha exam = _Fade<UIWidget>("Exam_Panel", root);
        ec.Exam_Panel = exam.gameObject;
        ec.Ready_Label = Kit.Obj("Ready_Label", exam);
        ec.GameBlocks = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            ExamBlock eb = Kit.Make<ExamBlock>(exam);
            eb.gameObject.AddComponent<BoxCollider>();
            eb.gameObject.AddComponent<AudioSource>();
            ec.GameBlocks[i] = Kit.Make<UISprite>("Card_Sprite", eb).gameObject;
            eb.actionIcon = Kit.Make<UISprite>("ActionIcon", eb);
            eb.actionIcon.gameObject.SetActive(false);
            eb.gameObject.SetActive(false);
        }

        TweenAlpha resTa = _Fade<UIWidget>("ExamResult", root, false);
        ec.ExamResult_Panel = resTa.gameObject;
        ExamResult res = ec.ExamResult_Panel.AddComponent<ExamResult>();
        res.Score = Kit.Make<UILabel>("Score", res);
        res.CorrectCount = Kit.Make<UILabel>("CorrectCount", res);
        res.ErrorCount = Kit.Make<UILabel>("ErrorCount", res);
        res.CorrectRate = Kit.Make<UILabel>("CorrectRate", res);
        res.PerResponseTime = Kit.Make<UILabel>("PerResponseTime", res);
        res.Girl = _Girl(res);
        res.Blocks = new ResultBlock[ResultRows];
        for (int i = 0; i < ResultRows; i++)
        {
            ResultBlock rb = res.Blocks[i] = Kit.Make<ResultBlock>(res);
            rb.Answer_Sprite = Kit.Make<UISprite>("Answer_Sprite", rb);
            rb.Card_Sprite = Kit.Make<UISprite>("Card_Sprite", rb);
        }
    }

    public static void BuildMutiExam()
    {
        UIRoot root = Kit.Make<UIRoot>("UI Root");
        MutiExam_Controller mc = Kit.Make<MutiExam_Controller>(root);

        TweenAlpha exam = _Fade<UIWidget>("Exam_Panel", root);
        mc.Exam_Panel = exam.gameObject;
        // TopicSet re-enables the "Question N" title each question: a second after it (past SetQuiz, 0.75 s later)
        // its end starts that question's time bar.
        TweenAlpha topic = _Fade<UILabel>("Topic_Label", exam);
        topic.delay = 1f;
        topic.duration = 0.5f;
        Kit.OnFinished(topic, mc, "NewTimer");
        mc.Topic_Label = topic.gameObject;
        mc.Timer = Kit.Make<TimeBar_Ani>(exam);
        mc.Timer.RefreashTime = 0.1f;
        mc.Timer.RootObject = mc;
        mc.Timer.temp = Kit.Make<UISprite>("Bar", mc.Timer).gameObject;

        mc.player = new MutiExam_Player[2];
        for (int p = 0; p < 2; p++)
        {
            MutiExam_Player mp = mc.player[p] = Kit.Make<MutiExam_Player>(exam);
            mp.Score = Kit.Make<UILabel>("Score", mp);
            // "Ready" fades out as the question area fades in.
            mp.label1 = _Fade<UIWidget>("label1", mp);
            mp.label2 = _Fade<UIWidget>("label2", mp);
            TweenAlpha ready = _Fade<UIWidget>("Ready_Widget", mp);
            ready.from = 1f;
            ready.to = 0f;
            mp.Ready_Widget = ready.GetComponent<UIWidget>();
            mp.Exam_Widget = _Fade<UIWidget>("Exam_Widget", mp).GetComponent<UIWidget>();
            mp.Cards = new MutiExam_Cards[2];
            for (int c = 0; c < 2; c++)
            {
                MutiExam_Cards card = mp.Cards[c] = Kit.Make<MutiExam_Cards>(mp.Exam_Widget);
                card.PlayerID = p + 1;
                card.gameObject.AddComponent<BoxCollider>().enabled = false;
                card.CardSprite = Kit.Make<UISprite>("CardSprite", card);
                card.AnsSprite = _Fade<UISprite>("AnsSprite", card, false).GetComponent<UISprite>();
                card.gameObject.SetActive(false);
            }
        }

        mc.FxCamera = Kit.Obj("FxCamera", root);
        mc.WinFxs = new GameObject[] { Kit.Obj("WinFx", mc.FxCamera.transform) };
        mc.WinFxs[0].SetActive(false);

        TweenAlpha result = _Fade<UIWidget>("Result_Panel", root, false);
        mc.Result_Panel = result.gameObject;
        TweenAlpha normal = _Fade<UIWidget>("Result_Normal_Panel", result);
        mc.Result_Normal_Panel = normal.gameObject;
        mc.Score1 = Kit.Make<UILabel>("Score1", normal);
        mc.Score2 = Kit.Make<UILabel>("Score2", normal);
        mc.ResultIcon1 = Kit.Make<UISprite>("ResultIcon1", normal);
        mc.ResultIcon2 = Kit.Make<UISprite>("ResultIcon2", normal);
    }
}
