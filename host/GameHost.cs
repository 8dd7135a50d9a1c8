// The start: does the Unity player's part and no more. It declares what each scene holds (Scenes.cs) and what the asset
// bundles hold (Bundles.cs), runs the frames, and turns typed commands into touches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class GameHost
{
    /// <summary>Boots the scene (0, login, by default) and runs until it has left it (or the time runs out).</summary>
    public static void Start(float seconds = 120f, Action everySecond = null, int scene = 0)
    {
        EngineLoop.Reset();
        touched = null;
        Bundles.Declare();
        EngineLoop.SceneBuilder = Scenes.Build;
        EngineLoop.SceneBuilt = Scenes.Built;
        EngineLoop.LoadSceneNow(scene);
        for (float t = 0; t < seconds && EngineLoop.ActiveScene == scene; t++)
        {
            EngineLoop.Run(1f);
            everySecond?.Invoke();
        }
        EngineLoop.Run(3f);
    }

    public static GameObject Find(string path)
    {
        var parts = path.Split('/');
        var root = EngineLoop.Roots().FirstOrDefault(g => g.name == parts[0]);
        if (root == null) return null;
        if (parts.Length == 1) return root.gameObject;
        var t = root.transform;
        foreach (var part in parts.Skip(1))
        {
            // "name#N" is the N-th (from 0) of the children so named, for lists of clones.
            var name = part.Split('#');
            t = t.Cast<Transform>().Where(c => c.name == name[0]).Skip(name.Length > 1 ? int.Parse(name[1]) : 0).FirstOrDefault();
            if (t == null) return null;
        }
        return t.gameObject;
    }

    static GameObject Need(string path)
    {
        var go = Find(path);
        if (go == null) throw new ArgumentException("nothing at " + path);
        return go;
    }

    static PointerEventData Pointer(Vector2 position)
    {
        return new PointerEventData(null) { position = position };
    }

    // The object the finger is over: a touch enters it, and exits the one it was over before.
    static GameObject touched;

    static void Enter(GameObject go, PointerEventData at)
    {
        if (touched == go) return;
        if (touched != null) foreach (var h in touched.GetComponents<IPointerExitHandler>()) h.OnPointerExit(at);
        touched = go;
        if (go != null) foreach (var h in go.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(at);
    }

    /// <summary>Touches (entering it), presses and releases the button or pointer handler on the object at the path.</summary>
    public static void Tap(string path) { Tap(Need(path)); }

    /// <summary>Taps the given object as Tap(path) does: an entry of a list, whose clones share one name.</summary>
    public static void Tap(GameObject go)
    {
        if (!go.activeInHierarchy) throw new ArgumentException(PathOf(go.transform) + " is hidden");
        var at = Pointer(new Vector2(go.transform.position.x, go.transform.position.y));
        Enter(go, at);
        foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(at);
        foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(at);
        foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(at);
        EngineLoop.Step();
    }

    /// <summary>Holds and drags the handler at the path by (dx, dy) for the given seconds, then lets go; over an object at
    /// the path `over` if given, which the finger enters before the release and exits after.</summary>
    public static void Drag(string path, float dx, float dy, float seconds, string over = null)
    {
        var go = Need(path);
        var start = new Vector2(go.transform.position.x, go.transform.position.y);
        Enter(go, Pointer(start));
        foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(Pointer(start));
        for (float t = 0; t < seconds; t += EngineLoop.FrameLength)
        {
            float k = Mathf.Clamp01(t / Math.Max(seconds / 4f, EngineLoop.FrameLength));
            var p = Pointer(start + new Vector2(dx * k, dy * k));
            foreach (var h in go.GetComponents<IDragHandler>()) h.OnDrag(p);
            EngineLoop.Step();
        }
        if (over != null) Enter(Need(over), Pointer(start + new Vector2(dx, dy)));
        foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(Pointer(start + new Vector2(dx, dy)));
        if (over != null) Enter(null, Pointer(start + new Vector2(dx, dy)));
        EngineLoop.Step();
    }

    /// <summary>Sets an input field's text, as typing and leaving the field would.</summary>
    public static void Type(string path, string text)
    {
        Need(path).GetComponent<InputField>().text = text;
        EngineLoop.Step();
    }

    public static void Key(string name)
    {
        Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true));
        EngineLoop.Step();
    }

    public static void Wait(float seconds) { EngineLoop.Run(seconds); }

    /// <summary>Calls a public handler of the live component of the given type, as an inspector-wired event would.</summary>
    public static object Call(string typeAndMethod, params string[] args)
    {
        int dot = typeAndMethod.LastIndexOf('.');
        var type = typeof(DataManager).Assembly.GetType(typeAndMethod.Substring(0, dot))
            ?? throw new ArgumentException("no type " + typeAndMethod.Substring(0, dot));
        var target = UnityEngine.Object.FindObjectOfType(type) ?? throw new ArgumentException("no live " + type.Name);
        var method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .First(m => m.Name == typeAndMethod.Substring(dot + 1) && m.GetParameters().Length == args.Length);
        var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        var result = method.Invoke(target, values);
        EngineLoop.Step();
        return result;
    }

    static object Convert(string text, System.Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, text);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>The active texts and buttons, the bars and cooldowns part filled, and the bodies that move in a level
    /// (heroes, creeps, bullets) with their positions, one a line.</summary>
    public static List<string> Screen()
    {
        var lines = new List<string>();
        foreach (var root in EngineLoop.Roots().Where(r => r.activeInHierarchy))
        {
            foreach (var text in root.GetComponentsInChildren<Text>())
                if (text.enabled && !string.IsNullOrEmpty(text.text)) lines.Add("text   " + PathOf(text.transform) + " = " + text.text);
            foreach (var button in root.GetComponentsInChildren<UIButton>())
                if (button.enabled) lines.Add("button " + PathOf(button.transform));
            foreach (var bar in root.GetComponentsInChildren<Image>())
                if (bar.enabled && bar.fillAmount < 1f) lines.Add("bar    " + PathOf(bar.transform) + " = " + bar.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            foreach (var body in root.GetComponentsInChildren<Rigidbody2D>())
            {
                var p = body.transform.position;
                lines.Add(string.Format(CultureInfo.InvariantCulture, "body   {0} at ({1:0.0}, {2:0.0})", PathOf(body.transform), p.x, p.y));
            }
        }
        return lines;
    }

    /// <summary>Runs one typed command.</summary>
    public static void Command(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "tap": Tap(words[1]); break;
            case "call": Call(words[1], words.Skip(2).ToArray()); break;
            case "type": Type(words[1], string.Join(" ", words.Skip(2))); break;
            case "drag": Drag(words[1], F(2), F(3), F(4), words.Length > 5 ? words[5] : null); break;
            case "key": Key(words[1]); break;
            case "wait": Wait(F(1)); break;
            case "screen": break;
            default: throw new ArgumentException("unknown command " + words[0]);
        }
    }
}
