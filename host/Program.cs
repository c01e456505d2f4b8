// The start: registers the scenes, loads the one named (default Logo), and reads commands, one a
// line, until the input ends or the game quits. It does the engine's part and no more.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Fixed frame step in seconds for the wait command: each simulated frame advances 0.02 s, so
    /// wait 1 runs 50 frames.
    /// </summary>
    const float Frame = 0.02f;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Engine.RegisterScene("Logo", Scenes.Logo);
        Engine.RegisterScene("MainMenu", MainMenuScene.Build);
        Engine.RegisterScene("BombDemo", Scenes.BombDemo);
        // The first argument picks the registered scene to load; with no argument, Logo.
        var scene = args.Length > 0 ? args[0] : "Logo";
        Engine.LoadScene(scene);
        Console.WriteLine("scene " + scene);

        string line;
        // Quit is checked before each read, so a quit raised during a wait ends the loop without
        // reading another line.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with # are skipped.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            // A bad command ends only itself: a parse failure, a missing word (index out of range)
            // or an unknown name (ArgumentException) is reported and the loop goes on, while any
            // other exception propagates. Every command parses all its words before setting
            // anything, so a rejected one changes nothing.
            try { Run(words); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("? " + line + " (see README for the commands)");
            }
        }
        Console.WriteLine(Engine.QuitRequested ? "quit" : "end");
        return 0;
    }

    /// <summary>
    /// Invariant culture: the decimal point is '.', whatever the machine's locale.
    /// </summary>
    static float F(string s) => float.Parse(s, Inv);

    /// <summary>
    /// Only left and right name a hand; any other word throws, which Main reports.
    /// </summary>
    static OVRInput.Controller Hand(string s) =>
        s == "left" ? OVRInput.Controller.LTouch : s == "right" ? OVRInput.Controller.RTouch : throw new ArgumentException(s);

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "wait":
                // Seconds become whole frames, at least one: wait 0.5 gives 25 frames, and wait
                // 0.001 rounds to 0 and is raised to 1.
                int frames = Math.Max(1, (int)Math.Round(F(w[1]) / Frame));
                for (int i = 0; i < frames && !Engine.QuitRequested; i++)
                {
                    // The anchors take the latest hand and turn values before each frame, so
                    // scripts reading them during that frame see the commanded pose.
                    MoveRig();
                    Engine.RunFrame(Frame);
                }
                break;
            case "hand":
                OVRInput.SetLocalControllerPosition(Hand(w[1]), new Vector3(F(w[2]), F(w[3]), F(w[4])));
                break;
            case "turn":
                OVRInput.SetLocalControllerRotation(Hand(w[1]), Quaternion.Euler(F(w[2]), F(w[3]), F(w[4])));
                break;
            case "grip":
                OVRInput.SetHandTrigger(Hand(w[1]), F(w[2]));
                break;
            case "press":
                Press(w[1]);
                break;
            case "mouse":
                // The word none gives button -1; otherwise the first word is parsed as an integer
                // and the rest as floats, all handed to Input.SetMouse.
                Input.SetMouse(w[1] == "none" ? -1 : int.Parse(w[1], Inv), new Vector3(F(w[2]), F(w[3]), 0), F(w[4]), F(w[5]));
                break;
            case "language":
                // Enum.Parse alone would also accept a number or a comma list; IsDefined with a
                // string accepts only an exact member name.
                if (!Enum.IsDefined(typeof(Language), w[1])) throw new ArgumentException(w[1]);
                csLocalizationManager.Instance.ChangeLanguege(Enum.Parse<Language>(w[1]), null);
                break;
            case "look":
                Look();
                break;
            default:
                throw new ArgumentException(w[0]);
        }
    }

    static void Press(string what)
    {
        // Presses go to the headset's second controller, where a press counts in the frame after
        // the current one, so it takes effect during the next wait.
        var controller = HVRCORE.HvrApi.GetControllerHandle().controllers[1];
        switch (what)
        {
            case "back": controller.Press("Button1"); break;
            case "touchpad": controller.Press("TouchpadClick"); break;
            case "button2": controller.Press("Button2"); break;
            case "swipeup": controller.Press("SwipeUp"); break;
            case "swipedown": controller.Press("SwipeDown"); break;
            case "fire1": Input.PressButton("Fire1"); break;
            case "fire2": Input.PressButton("Fire2"); break;
            default: throw new ArgumentException(what);
        }
    }

    /// <summary>The controller rig moves and turns its hand anchors as the controllers each frame.</summary>
    static void MoveRig()
    {
        MoveAnchor(Scenes.LeftHandAnchor, OVRInput.Controller.LTouch);
        MoveAnchor(Scenes.RightHandAnchor, OVRInput.Controller.RTouch);
    }

    static void MoveAnchor(Transform anchor, OVRInput.Controller controller)
    {
        if (!anchor) return;
        anchor.localPosition = OVRInput.GetLocalControllerPosition(controller);
        anchor.localRotation = OVRInput.GetLocalControllerRotation(controller);
    }

    /// <summary>The canvas groups above a graphic fade it with them.</summary>
    static float GroupAlpha(Transform t)
    {
        // Multiplies the alphas of every CanvasGroup from this object up to the root, its own
        // included: groups at 0.5 and 0.4 give 0.2.
        float alpha = 1f;
        for (; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is CanvasGroup g) alpha *= g.alpha;
        return alpha;
    }

    static string V(Vector3 v) => string.Format(Inv, "({0:F2}, {1:F2}, {2:F2})", v.x, v.y, v.z);

    /// <summary>What the player would see and hear.</summary>
    static void Look()
    {
        // Active objects are gathered once, and both passes below use this list.
        var all = Engine.AllObjects.Where(o => o.activeInHierarchy).ToList();
        Console.WriteLine(string.Format(Inv, "t {0:F2}", Time.unscaledTime));
        foreach (var camera in all.Select(o => o.GetComponent<Camera>()).Where(c => c != null && c.enabled))
            Console.WriteLine(string.Format(Inv, "camera {0} {1} rotation {2} {3} {4} clip {5:F2}..{6:F2}", GameObjectUtils.GetFullName(camera.gameObject),
                V(camera.transform.position), V(camera.transform.eulerAngles), camera.clearFlags, camera.backgroundColor, camera.nearClipPlane, camera.farClipPlane));
        if (!Cursor.visible) Console.WriteLine("cursor hidden");
        foreach (var go in all)
        {
            var s = go.transform.lossyScale;
            // An object squashed below 0.001 in world x or y scale counts as unseen and is
            // skipped, along with any lights and particles on it.
            if (Math.Abs(s.x) < 1e-3f || Math.Abs(s.y) < 1e-3f) continue;
            string text = null;
            float? alpha = null;
            bool seen = false;
            Sprite sprite = null;
            foreach (var c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    // The switch takes the first matching case, so SpriteRenderer must come before
                    // Renderer, which would also match it; a disabled component matches no case.
                    case SpriteRenderer r when r.enabled: seen = true; alpha = r.color.a; sprite = r.sprite; break;
                    case Renderer r when r.enabled: seen = true; break;
                    case Graphic g when g.enabled:
                        seen = true;
                        // A UI graphic's alpha is its colour alpha times the product of its canvas
                        // groups.
                        alpha = g.color.a * GroupAlpha(go.transform);
                        if (g is Text t) text = t.text;
                        if (g is Image i) sprite = i.sprite;
                        break;
                    // TextMesh has no enabled flag, so it always counts as seen.
                    case TextMesh m: seen = true; text = m.text; alpha = m.color.a; break;
                    // Lights and playing particles print their own line at once, ahead of the
                    // object's line, whether or not anything draws on the object.
                    case Light l when l.enabled: Console.WriteLine(string.Format(Inv, "  light {0} intensity {1:F2}", GameObjectUtils.GetFullName(go), l.intensity)); break;
                    case ParticleSystem p when p.isPlaying: Console.WriteLine(string.Format(Inv, "  particles {0} time {1:F2}", GameObjectUtils.GetFullName(go), p.time)); break;
                }
            }
            if (!seen) continue;
            var sb = new StringBuilder("  " + GameObjectUtils.GetFullName(go) + " " + V(go.transform.position));
            if (text != null) sb.Append(" \"" + text + "\"");
            if (alpha.HasValue) sb.Append(string.Format(Inv, " alpha {0:F2}", alpha.Value));
            // Only the x of the world scale is reported, and only when it is off 1 by more than
            // 0.005.
            if (Math.Abs(s.x - 1f) > 0.005f) sb.Append(string.Format(Inv, " scale {0:F2}", s.x));
            var euler = go.transform.eulerAngles;
            if (euler.sqrMagnitude > 1e-4f) sb.Append(" rotation " + V(euler));
            // The blank placeholder sprite is left out; only other sprites are named.
            if (sprite != null && sprite != Scenes.Blank) sb.Append(" sprite " + sprite.name);
            Console.WriteLine(sb);
        }
        // Playing sounds come last, one line per source, so an object with two playing sources
        // prints twice.
        foreach (var go in all)
            foreach (var a in go.GetComponents<AudioSource>())
                if (a.isPlaying) Console.WriteLine("  sound " + GameObjectUtils.GetFullName(go));
        // Flushed so a reader of piped output gets the whole report before the next command.
        Console.Out.Flush();
    }
}
