// The command interpreter. One command per line; each is echoed as "> line"; blank lines and "#..." are skipped.
//   wait S                      run frames for S seconds (1/30 s frames; real-time pace unless fast); while paused
//                               no frames run: the time passes on the wall clock only (not at all when fast)
//   call Type[.i].Method [args] invoke a public method on the i-th (0-based) live component whose class is Type (else
//                               a subclass of Type), the active ones counted first; args converted to the parameter
//                               types (int, float, bool, string, enum ...); a non-void result is printed; a void
//                               handler is refused (one line says why) on a target a finger can't reach: inactive,
//                               or under a CanvasGroup that blocks no raycasts; then 1 frame
//   press Type[.i]              a finger on that object (refused as call is): OnPointerDown/OnPointerUp of its
//                               pointer handlers, its EventTrigger PointerDown/PointerUp/PointerClick entries, then
//                               Button.onClick; 1 frame
//   touch S                     GameUIControl.OnTouchDown, frames for S seconds, OnTouchUp, 1 frame
//   show [text]                 print the live active Text components (path: text), non-empty, not under a
//                               CanvasGroup whose alpha is 0, optionally only those whose line contains text
//   pause / resume              OnApplicationPause(true/false) on every live behaviour; 1 frame
//   quit                        the app goes to the background (unless it is there already), then stop
// Run returns everything printed meanwhile (the game's log included) and also writes it to the console.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Commands
{
    public const float FrameTime = 1f / 30f;

    private readonly bool _fast;
    private readonly Stopwatch _clock = Stopwatch.StartNew();
    private double _gameTime;
    private bool _paused;

    public bool Quit { get; private set; }

    public Commands(bool fast)
    {
        _fast = fast;
    }

    public string Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return string.Empty;
        }
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(new Tee(old, log));
        try
        {
            Console.WriteLine("> " + line);
            var words = line.Split(' ');
            Execute(words[0], words.Skip(1).ToArray(), line);
        }
        catch (Exception e)
        {
            var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            Console.WriteLine("error: " + inner.GetType().Name + ": " + inner.Message);
            Console.WriteLine(inner.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        }
        finally
        {
            Console.Out.Flush();
            Console.SetOut(old);
        }
        return log.ToString();
    }

    private void Execute(string cmd, string[] args, string line)
    {
        switch (cmd)
        {
            case "wait": Wait(Seconds(args)); break;
            case "call": Call(args); Frames(1); break;
            case "press":
                var c = Find(args[0], out _);
                if (Reachable(c))
                {
                    Press(c);
                }
                Frames(1);
                break;
            case "touch":
                var ui = Find("GameUIControl", out _) as GameUIControl;
                ui.OnTouchDown();
                Frames(Seconds(args));
                ui.OnTouchUp();
                Frames(1);
                break;
            case "show": Show(line.Length > 5 ? line.Substring(5) : null); break;
            case "pause": Pause(); break;
            case "resume": _paused = false; Engine.SendApplicationPause(false); Frames(1); break;
            case "quit": Leave(); break;
            default: Console.WriteLine("unknown command: " + cmd); break;
        }
    }

    // The app goes to the background: OnApplicationPause(true) on every live behaviour, one frame.
    private void Pause()
    {
        Engine.SendApplicationPause(true);
        Frames(1);
        _paused = true;
    }

    // Leaving the app sends it to the background first (as on a phone), then stops.
    public void Leave()
    {
        if (!_paused)
        {
            Pause();
        }
        Quit = true;
    }

    private static int Seconds(string[] args)
    {
        float s = float.Parse(args[0], CultureInfo.InvariantCulture);
        return Math.Max(1, (int)Math.Round(s / FrameTime));
    }

    // An app in the background runs no frames: its time passes on the wall clock only (not at all when fast).
    private void Wait(int n)
    {
        if (!_paused)
        {
            Frames(n);
        }
        else if (!_fast)
        {
            Thread.Sleep(TimeSpan.FromSeconds(n * FrameTime));
            _gameTime = _clock.Elapsed.TotalSeconds;
        }
    }

    // Runs n frames; paced to the wall clock unless fast.
    public void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.RunFrame(FrameTime);
            _gameTime += FrameTime;
            if (!_fast)
            {
                double ahead = _gameTime - _clock.Elapsed.TotalSeconds;
                if (ahead > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
                }
                else if (ahead < -1)
                {
                    _gameTime = _clock.Elapsed.TotalSeconds;
                }
            }
        }
    }

    // "Type[.i]": the i-th live component of class Type, else of a subclass of Type; the active ones come first.
    public static Component Find(string spec, out string rest)
    {
        var parts = spec.Split('.');
        int idx = 0, used = 1;
        if (parts.Length > 1 && int.TryParse(parts[1], out idx))
        {
            used = 2;
        }
        rest = string.Join(".", parts.Skip(used));
        var all = Scenes.Live(true).OrderBy(x => !x.gameObject.activeInHierarchy).ToList();
        var list = all.Where(c => c.GetType().Name == parts[0]).ToList();
        if (list.Count == 0)
        {
            list = all.Where(c => IsSub(c.GetType(), parts[0])).ToList();
        }
        if (idx >= list.Count)
        {
            throw new ArgumentException($"no live {parts[0]} #{idx} ({list.Count} found)");
        }
        return list[idx];
    }

    private static bool IsSub(Type t, string name)
    {
        for (t = t.BaseType; t != null; t = t.BaseType)
        {
            if (t.Name == name)
            {
                return true;
            }
        }
        return false;
    }

    private static void Call(string[] args)
    {
        var target = Find(args[0], out string name);
        var values = args.Skip(1).ToArray();
        var m = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(x => x.Name == name && x.GetParameters().Length >= values.Length
                && x.GetParameters().Count(p => !p.IsOptional) <= values.Length)
            .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
        if (m == null)
        {
            throw new MissingMethodException(target.GetType().Name, name);
        }
        var ps = m.GetParameters();
        var call = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            call[i] = i < values.Length ? Convert(values[i], ps[i].ParameterType) : ps[i].DefaultValue;
        }
        if (m.ReturnType == typeof(void) && !Reachable(target))
        {
            return;
        }
        var result = m.Invoke(target, call);
        if (m.ReturnType != typeof(void))
        {
            Console.WriteLine(result == null ? "null" : result.ToString());
        }
    }

    private static object Convert(string s, Type t)
    {
        if (t.IsEnum)
        {
            return Enum.Parse(t, s, true);
        }
        if (t == typeof(string))
        {
            return s;
        }
        return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    // A finger reaches only what the screen shows: not an inactive object, nor one under a CanvasGroup that blocks
    // no raycasts (a hidden dialog or button). Prints why it is refused.
    private static bool Reachable(Component c)
    {
        var grp = Groups(c.transform).FirstOrDefault(g => !g.blocksRaycasts);
        string why = !c.gameObject.activeInHierarchy ? "is inactive"
            : grp != null ? "is hidden (" + grp.name + "'s CanvasGroup blocks no raycasts)" : null;
        if (why != null)
        {
            Console.WriteLine("refused: " + Path(c.transform) + " " + why);
        }
        return why == null;
    }

    // Pointer down then up on the component's object, its EventTrigger entries, then its Button.
    private static void Press(Component c)
    {
        var go = c.gameObject;
        var data = new PointerEventData(EventSystem.current);
        foreach (var h in Own<IPointerDownHandler>(go))
        {
            h.OnPointerDown(data);
        }
        Trigger(go, EventTriggerType.PointerDown, data);
        foreach (var h in Own<IPointerUpHandler>(go))
        {
            h.OnPointerUp(data);
        }
        Trigger(go, EventTriggerType.PointerUp, data);
        Trigger(go, EventTriggerType.PointerClick, data);
        var btn = go.GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.Invoke();
        }
    }

    private static IEnumerable<T> Own<T>(GameObject go)
    {
        return go.GetComponentsInChildren<T>(true).Where(h => ((Component)(object)h).gameObject == go).ToList();
    }

    private static void Trigger(GameObject go, EventTriggerType type, BaseEventData data)
    {
        var t = go.GetComponent<EventTrigger>();
        if (t == null)
        {
            return;
        }
        foreach (var e in t.triggers.Where(x => x.eventID == type).ToList())
        {
            e.callback.Invoke(data);
        }
    }

    private static void Show(string filter)
    {
        foreach (var t in Scenes.Live().OfType<Text>())
        {
            var s = t.text;
            var line = Path(t.transform) + ": " + s.TrimEnd().Replace("\n", "\n    ");
            if (!string.IsNullOrEmpty(s) && (filter == null || line.Contains(filter)) && Visible(t.transform))
            {
                Console.WriteLine(line);
            }
        }
    }

    // False when a CanvasGroup on the object or above it has alpha 0 (a hidden dialog or view).
    private static bool Visible(Transform t)
    {
        return !Groups(t).Any(g => g.alpha <= 0f);
    }

    // The CanvasGroups on the object and above it, up to one that ignores its parent groups.
    private static IEnumerable<CanvasGroup> Groups(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            var own = Own<CanvasGroup>(t.gameObject);
            foreach (var g in own)
            {
                yield return g;
            }
            if (own.Any(g => g.ignoreParentGroups))
            {
                yield break;
            }
        }
    }

    private static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    private class Tee : TextWriter
    {
        private readonly TextWriter _a, _b;

        public Tee(TextWriter a, TextWriter b)
        {
            _a = a;
            _b = b;
        }

        public override Encoding Encoding => _a.Encoding;

        public override void Write(char value)
        {
            _a.Write(value);
            _b.Write(value);
        }

        public override void Write(string value)
        {
            _a.Write(value);
            _b.Write(value);
        }

        public override void Flush()
        {
            _a.Flush();
        }
    }
}
