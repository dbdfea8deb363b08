// Stands in for the Unity player: registers the scene builders, runs frames and executes the typed
// commands of the README's "Start" (wait, key, call, set, show, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Host
{
    /// <summary>True once the game asked to quit (or the quit command ran).</summary>
    public static bool Quit { get; private set; }

    static StringBuilder mOut = new StringBuilder();
    static readonly object Bad = new object();

    public static void Boot(string dataDir)
    {
        PlayerLoop.Reset();
        Application.persistentDataPath = dataDir;
        Directory.CreateDirectory(dataDir);
        Quit = false;
        PlayerLoop.AddScene("Boot", BootScene.Build);
        PlayerLoop.AddScene("Menu", MenuScene.Build);
        PlayerLoop.AddScene("LevelGame", LevelScene.Build);
        PlayerLoop.AddScene("NewExamLevel_NGUI", ExamScenes.BuildExam);
        PlayerLoop.AddScene("NewMutiExamLevel_NGUI", ExamScenes.BuildMutiExam);
        PlayerLoop.Start(0);
    }

    /// <summary>Executes one command line; returns what the command itself printed.</summary>
    public static string Run(string commandLine)
    {
        mOut.Clear();
        // words; "quoted words" keep their spaces (object names such as "Level (3)")
        string[] w = Regex.Matches(commandLine, "\"[^\"]*\"\\S*|\\S+").Select(m => m.Value.Replace("\"", "")).ToArray();
        try
        {
            switch (w.Length == 0 ? "" : w[0])
            {
                case "": break;
                case "wait": _Frames((int)Math.Round(double.Parse(w[1], CultureInfo.InvariantCulture) * 30)); break;
                case "key": PlayerLoop.Press(Enum.Parse<KeyCode>(w[1])); _Frames(1); break;
                case "call": _Call(w); break;
                case "set": _Set(w); break;
                case "show": _Show(w.Length > 1 ? w[1] : null); break;
                case "quit": Quit = true; break;
                default: _Print("error: unknown command " + w[0]); break;
            }
        }
        catch (Exception e)
        {
            _Print("error: " + (e.InnerException ?? e).Message);
        }
        return mOut.ToString();
    }

    static void _Print(string line)
    {
        Console.Out.WriteLine(line);
        mOut.AppendLine(line);
    }

    static void _Frames(int n)
    {
        for (int i = 0; i < n && !Quit; i++)
        {
            Quit = !PlayerLoop.Frame();
        }
    }

    /// <summary>Active objects under go (all of them if all), depth-first in scene order, which is drawing order.</summary>
    static IEnumerable<GameObject> _Walk(GameObject go, bool all = false)
    {
        if (!all && !go.activeInHierarchy) yield break;
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            foreach (GameObject c in _Walk(go.transform.GetChild(i).gameObject, all)) yield return c;
        }
    }

    /// <summary>What is on screen: the objects under the UI Roots (all of them if all, else the active ones).</summary>
    static List<GameObject> _Screen(bool all = false)
    {
        return PlayerLoop.Roots.Where(r => r.GetComponent<UIRoot>() != null).SelectMany(r => _Walk(r, all)).ToList();
    }

    /// <summary>OBJ[i]: the i-th (from 0) active object named OBJ or carrying a component of type OBJ; on screen only for call and set.</summary>
    static GameObject _Find(string spec, out string name, bool onScreen = true)
    {
        Match m = Regex.Match(spec, @"^(.*)\[(\d+)\]$");
        name = m.Success ? m.Groups[1].Value : spec;
        string n = name;
        return (onScreen ? _Screen() : PlayerLoop.Roots.SelectMany(r => _Walk(r)))
            .Where(go => go.name == n || go.GetComponents<Component>().Any(c => c.GetType().Name == n))
            .Skip(m.Success ? int.Parse(m.Groups[2].Value) : 0).FirstOrDefault();
    }

    /// <summary>The object's components, those of type name first.</summary>
    static IEnumerable<Component> _Comps(GameObject go, string name)
    {
        return go.GetComponents<Component>().OrderBy(c => c.GetType().Name == name ? 0 : 1);
    }

    static object _Convert(string s, Type t)
    {
        try
        {
            if (t == typeof(string)) return s;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                GameObject go = _Find(s, out _);
                object o = go == null ? null : t == typeof(GameObject) ? go : go.GetComponent(t);
                return o ?? Bad;
            }
            if (t.IsEnum) return Enum.Parse(t, s);
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            return Bad;
        }
    }

    /// <summary>
    /// call OBJ METHOD [ARG...], as an NGUI button's delegate does, then one frame. A method that buttons call is
    /// reached only as the tap of one of them; any other call is a tap on OBJ and the objects handed in.
    /// </summary>
    static void _Call(string[] w)
    {
        GameObject go = _Find(w[1], out string name);
        if (go == null)
        {
            _Print("error: no object " + w[1]);
            return;
        }
        int n = w.Length - 3;
        foreach (Component c in _Comps(go, name))
        {
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == w[2] && !m.IsSpecialName))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length < n || ps.Skip(n).Any(p => !p.HasDefaultValue)) continue;
                object[] args = ps.Select((p, i) => i < n ? _Convert(w[3 + i], p.ParameterType) : p.DefaultValue).ToArray();
                if (args.Contains(Bad)) continue;
                List<GameObject> shown = _Screen();
                UIButton[] btns = _Screen(true).SelectMany(o => o.GetComponents<UIButton>())
                    .Where(b => b.onClick.Exists(d => d.target == c && d.methodName == m.Name)).ToArray();
                UIButton btn = btns.FirstOrDefault(b => !_Untappable(b.gameObject, shown));
                GameObject shut = btns.Length > 0 ? (btn == null ? btns[0].gameObject : null)
                    : args.Prepend(go).Select(a => a as GameObject ?? (a as Component)?.gameObject).FirstOrDefault(o => _Untappable(o, shown));
                if (shut != null)
                {
                    _Print("error: " + shut.name + " takes no tap now");
                    return;
                }
                try
                {
                    if (btn != null) btn.OnClick(); else m.Invoke(c, args);
                }
                catch (Exception e)
                {
                    Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
                }
                _Frames(1);
                return;
            }
        }
        _Print("error: no method " + w[2] + "(" + n + " args) on " + w[1]);
    }

    /// <summary>
    /// A tap reaches go only where a finger could: go is shown on a shown screen, its own button and nearest collider
    /// are on, and no lock (a collider that nothing handles, drawn after go among its parent's children: a Block,
    /// WaitProcessing) or screen opened on top (its Background on a panel of a higher depth) takes the tap first.
    /// </summary>
    static bool _Untappable(GameObject go, List<GameObject> shown)
    {
        if (go == null) return false;
        int at = shown.IndexOf(go);
        if (at < 0) return true;
        GameObject screen = _VisibleRoot(go);
        UIButton btn = go.GetComponent<UIButton>();
        BoxCollider box = _Up(go.transform).Select(t => t.GetComponent<BoxCollider>()).FirstOrDefault(b => b != null);
        if (screen != null && !screen.activeSelf || btn != null && !btn.enabled || box != null && !box.enabled) return true;
        int depth = _Depth(screen);
        return shown.Where((o, i) => o != go && _Overlay(o)
            && (i > at && _Up(go.transform).Contains(o.transform.parent) || _Depth(_VisibleRoot(o)) > depth)).Any();
    }

    /// <summary>t and its parents.</summary>
    static IEnumerable<Transform> _Up(Transform t)
    {
        for (; t != null; t = t.parent) yield return t;
    }

    /// <summary>A shown collider that nothing handles: it takes the taps of what it covers.</summary>
    static bool _Overlay(GameObject o)
    {
        BoxCollider box = o.GetComponent<BoxCollider>();
        return box != null && box.enabled && !o.GetComponents<MonoBehaviour>().Any(c => c is UIButton || c.GetType().Assembly == typeof(BaseUI).Assembly);
    }

    /// <summary>The VisibleRoot of go's screen (the nearest object up from go whose script has one), or null.</summary>
    static GameObject _VisibleRoot(GameObject go)
    {
        return _Up(go.transform).Select(t => t.gameObject.GetComponents<MonoBehaviour>()
            .Select(c => c.GetType().GetField("VisibleRoot")?.GetValue(c) as GameObject).FirstOrDefault(v => v != null))
            .FirstOrDefault(v => v != null);
    }

    /// <summary>The depth of a screen's panel (its VisibleRoot's UIPanel); 0 when it has none.</summary>
    static int _Depth(GameObject visibleRoot)
    {
        UIPanel p = visibleRoot?.GetComponent<UIPanel>();
        return p == null ? 0 : p.depth;
    }

    /// <summary>set OBJ MEMBER VALUE: a public field (no property setter) of one of the object's components.</summary>
    static void _Set(string[] w)
    {
        GameObject go = _Find(w[1], out string name);
        if (go == null)
        {
            _Print("error: no object " + w[1]);
            return;
        }
        foreach (Component c in _Comps(go, name))
        {
            FieldInfo f = c.GetType().GetField(w[2], BindingFlags.Public | BindingFlags.Instance);
            if (f == null) continue;
            object v = _Convert(w[3], f.FieldType);
            if (v == Bad)
            {
                _Print("error: bad value " + w[3]);
            }
            else
            {
                f.SetValue(c, v);
            }
            return;
        }
        _Print("error: no field " + w[2] + " on " + w[1]);
    }

    /// <summary>One line per active object under OBJ (or the scene): indented name, label text, sprite name, slider value.</summary>
    static void _Show(string spec)
    {
        GameObject top = spec == null ? null : _Find(spec, out _, false);
        if (spec != null && top == null)
        {
            _Print("error: no object " + spec);
            return;
        }
        foreach (GameObject o in (top == null ? PlayerLoop.Roots : new[] { top }).SelectMany(r => _Walk(r)).ToArray())
        {
            int d = 0;
            for (Transform t = o.transform; t.gameObject != top && t.parent != null; t = t.parent) d++;
            string line = new string(' ', 2 * d) + o.name;
            UILabel label = o.GetComponent<UILabel>();
            UISprite sprite = o.GetComponent<UISprite>();
            UISlider slider = o.GetComponent<UISlider>();
            if (label != null) line += " \"" + label.text?.Replace("\n", "\\n") + "\"";
            if (sprite != null) line += " [" + sprite.spriteName + "]";
            if (slider != null) line += " (" + slider.value.ToString(CultureInfo.InvariantCulture) + ")";
            _Print(line);
        }
    }
}
