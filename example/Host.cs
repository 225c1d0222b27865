using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part at run time: starts the game and turns typed touches into clicks, drags,
/// waits and focus changes, each answered in text.
/// </summary>
public static class Host
{
    static GameObject held;
    static PointerEventData touch;

    public const string Help = "commands: click OBJECT METHOD [INT|OBJECT] | drag OBJECT OBJECT | hold OBJECT OBJECT | release | wait SECONDS | event OBJECT METHOD | focus lost|back | list | quit";

    /// <summary>A new run: the persistent managers, then the first scene.</summary>
    public static void Start(string sceneName)
    {
        EngineLoop.Reset();
        held = null;
        Scenes.Register();
        EngineLoop.Build(Scenes.Boot);
        SceneManager.LoadScene(sceneName);
        EngineLoop.Frame();
    }

    public static string Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.Length == 0 ? "" : w[0])
        {
            case "click" when w.Length > 2: return Click(w[1], w[2], w.Length > 3 ? w[3] : null);
            case "drag" when w.Length > 2: return Drag(w[1], w[2]);
            case "hold" when w.Length > 2: return Hold(w[1], w[2]);
            case "release": return Release();
            case "wait" when w.Length > 1:
                EngineLoop.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                return "waited " + w[1] + " s";
            case "event" when w.Length > 2:
                GameObject animated = Find(w[1]);
                if (animated == null) return w[1] + " not found";
                animated.SendMessage(w[2]);
                return "event " + w[2] + " on " + w[1];
            case "focus" when w.Length > 1:
                EngineLoop.SendFocus(w[1] == "back");
                return "focus " + w[1];
            case "list": return List();
            case "quit":
                Application.Quit();
                return "quit";
        }
        return Help;
    }

    static bool Blocked { get { return BlockClicks.Instance != null && BlockClicks.Instance.BlockAll.activeSelf; } }

    /// <summary>A button: its OnClick calls METHOD on the scripts of OBJECT.</summary>
    public static string Click(string target, string method, string arg = null)
    {
        if (Blocked) return "blocked";
        GameObject o = Find(target);
        if (o == null || !o.activeInHierarchy) return target + " is not on screen";
        object value = arg == null ? null : int.TryParse(arg, out int n) ? n : (object)Find(arg);
        o.SendMessage(method, value);
        return "clicked " + target + " " + method;
    }

    /// <summary>Touch down on one object, move onto the other over 0.2 s, hold 0.5 s, release.</summary>
    public static string Drag(string from, string to)
    {
        string answer = Hold(from, to);
        if (held == null) return answer;
        Release();
        return "dragged " + from + " onto " + to;
    }

    /// <summary>Touch down on one object, move onto the other over 0.2 s, hold 0.5 s; the finger stays down.</summary>
    public static string Hold(string from, string to)
    {
        if (held != null) Release();
        if (Blocked) return "blocked";
        GameObject a = Find(from), b = Find(to);
        if (a == null || !a.activeInHierarchy) return from + " is not on screen";
        if (b == null) return to + " not found";
        Vector3 start = Camera.main.WorldToScreenPoint(a.transform.position);
        Vector3 end = Camera.main.WorldToScreenPoint(b.transform.position);
        held = a;
        touch = new PointerEventData();
        Input.mousePosition = new Vector3(start.x, start.y);
        a.GetComponent<IBeginDragHandler>()?.OnBeginDrag(touch);
        for (int i = 1; i <= 35; i++)
        {
            Vector3 p = Vector3.Lerp(start, end, i / 10f);
            Input.mousePosition = new Vector3(p.x, p.y);
            a.GetComponent<IDragHandler>()?.OnDrag(touch);
            EngineLoop.Frame();
        }
        return "holding " + from + " over " + to;
    }

    /// <summary>Lifts the held finger.</summary>
    public static string Release()
    {
        if (held == null) return "no finger is down";
        GameObject a = held;
        held = null;
        a.GetComponent<IEndDragHandler>()?.OnEndDrag(touch);
        return "released " + a.name;
    }

    /// <summary>The first object of that name (a shown one before a hidden one), then a path below it.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/', 2);
        GameObject o = EngineLoop.Objects.Where(g => g.name == parts[0]).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();
        if (o == null || parts.Length == 1) return o;
        return o.transform.Find(parts[1])?.gameObject;
    }

    /// <summary>What the screen shows: every shown object but bare points and sound sources, with its text, sprite, alpha, state and position.</summary>
    public static string List()
    {
        StringBuilder s = new StringBuilder();
        foreach (GameObject o in EngineLoop.Objects.Where(g => g.activeInHierarchy))
        {
            Behaviour shown = o.GetComponent<Behaviour>();
            if (shown == null || shown is AudioSource) continue;
            s.Append(o.name).Append(' ').Append(o.transform.position);
            Text text = o.GetComponent<Text>();
            Image image = o.GetComponent<Image>();
            CanvasGroup group = o.GetComponent<CanvasGroup>();
            Animator anim = o.GetComponent<Animator>();
            if (text != null) s.Append(" text \"").Append(text.text).Append('"');
            if (image != null) s.Append(image.enabled ? " sprite " + (image.sprite == null ? "none" : image.sprite.name) + " fill " + image.fillAmount : " image off");
            if (group != null) s.Append(" alpha ").Append(group.alpha.ToString("0.00", CultureInfo.InvariantCulture));
            if (anim != null) s.Append(" state ").Append(anim.state);
            s.AppendLine();
        }
        if (GUI.lastLabel != null) s.AppendLine("label \"" + GUI.lastLabel + "\"");
        return s.Append(Blocked ? "clicks blocked" : "clicks free").ToString();
    }
}
