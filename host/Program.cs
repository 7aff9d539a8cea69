// The start: Unity's part for the game. It builds the scenes (Scenes.cs), runs the frames and takes
// a player's commands on standard input, one a line; the screen goes to standard output and the
// player's log to standard error.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each command that stands for input changes the input state, then advances the game through
/// Frames in whole frames. print and help run no frame.
/// </summary>
public static class Program
{
    /// <summary>
    /// Both --help and the help command print this text. Command parses the same words, so a new
    /// command needs a case there and a line here.
    /// </summary>
    const string Help = @"commands:
  run N            run N frames (1/60 s each)
  wait S           run S seconds
  click NAME [I]   move the pointer onto the active object NAME (the I-th of that name, from 1)
                   and click the left button there
  key KEY          press a key for one frame (a, b, return, space, escape, up, down, left ctrl, ...)
  hold KEY         hold a key down      release KEY   let it go
  mouse [right]    click the mouse button where the pointer is
  move X Y         move the pointer to X Y, off whatever it was over
  scroll up|down   turn the mouse wheel
  slider NAME V    set the slider NAME to V
  print            print the screen
  quit             quit the game (as the window's close box)";

    // The window, through the system's user32 (on Linux the stand-in stubs/user32.c).
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    static extern bool SetWindowText(IntPtr window, string text);
    [DllImport("user32.dll")]
    static extern IntPtr FindWindow(string className, string windowName);
    /// <summary>
    /// Print reads the caption back through this call into a 256-character buffer, so the window
    /// line shows the window's current title.
    /// </summary>
    [DllImport("user32.dll")]
    static extern int GetWindowText(IntPtr window, StringBuilder text, int max);

    public static int Main(string[] args)
    {
        // UTF8Encoding(false) writes no byte order mark, so the first bytes a reading process gets
        // are the screen text itself.
        Console.OutputEncoding = new UTF8Encoding(false);
        var data = "GameData";
        for (int i = 0; i < args.Length; i++)
        {
            // --data takes the next argument, and ++i skips over it. A --data with nothing after
            // it, or any unknown argument, is ignored, and the folder stays GameData under the
            // working directory.
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--help") { Console.WriteLine("Player [--data FOLDER] < commands\n" + Help); return 0; }
        }
        // Backslashes become forward slashes, so the path has one form on every system. The folder
        // is created at once so that anything written beneath it finds it in place.
        Application.dataPath = Path.GetFullPath(data).Replace('\\', '/');
        Directory.CreateDirectory(Application.dataPath);
        // The pointer starts at the screen's middle, using integer halves: a 1920×1080 screen puts
        // it at (960, 540).
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        // FindWindow with no class and no name returns the first top-level window it meets, which
        // is taken as the game's.
        SetWindowText(FindWindow(null, null), Application.productName);

        Scenes.Register();
        Engine.LoadSceneNow("TITLE");

        string line;
        // QuitRequested is checked before reading, so no line after a quit is consumed. The loop
        // also ends at end of input.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped, so command files can carry notes.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // A failing command, such as an unknown name or a number that won't parse, prints its
            // message after "? " and the next line is read. The flush lets a process on the pipe
            // see each answer at once.
            try { Command(line); }
            catch (Exception e) { Console.WriteLine("? " + e.Message); }
            Console.Out.Flush();
        }
        // When input runs out without a quit, the game is still closed through Application.Quit.
        if (!Engine.QuitRequested) Application.Quit();
        return 0;
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Step();
    }

    static void Command(string line)
    {
        var parts = line.Split(new[] { ' ' }, 2);
        var arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "run": Frames(int.Parse(arg)); break;
            // Seconds become whole frames, rounded to the nearest: at 1/60 s a frame, "wait 0.5"
            // runs 30 frames and "wait 0.01" runs 1.
            case "wait": Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Time.FrameLength)); break;
            case "click":
                {
                    var words = arg.Split(' ');
                    // A last word that parses as an integer counts as the index only when there is
                    // more than one word. "click OK 2" picks the second OK, while "click 3" looks
                    // for an object named 3. A name ending in a number therefore needs an explicit
                    // index, as in "click Tab 1 1".
                    int nth = words.Length > 1 && int.TryParse(words.Last(), out var k) ? k : 1;
                    var name = nth > 1 || (words.Length > 1 && int.TryParse(words.Last(), out _)) ? string.Join(" ", words.Take(words.Length - 1)) : arg;
                    var target = Active().Where(g => g.name == name).Skip(nth - 1).FirstOrDefault()
                        ?? throw new Exception("no active object " + arg);
                    // The button is down for one frame and up for the next, so the press and the
                    // release fall in separate frames.
                    EventSystem.current.MovePointer(target);
                    Input.SetMouseButton(0, true); Frames(1);
                    Input.SetMouseButton(0, false); Frames(1);
                    break;
                }
            case "key":
                // The key is down one frame and up the next. hold and release split this into two
                // commands, and a held key stays down through any commands in between.
                Input.SetKey(arg, true); Frames(1);
                Input.SetKey(arg, false); Frames(1);
                break;
            case "hold": Input.SetKey(arg, true); Frames(1); break;
            case "release": Input.SetKey(arg, false); Frames(1); break;
            case "mouse":
                {
                    int b = arg == "right" ? 1 : 0;
                    Input.SetMouseButton(b, true); Frames(1);
                    Input.SetMouseButton(b, false); Frames(1);
                    break;
                }
            case "move":
                {
                    // X then Y must be given in invariant form (a point as the decimal mark).
                    // MovePointer(null) takes the pointer off whatever object it was over.
                    var xy = arg.Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    Input.mousePosition = new Vector3(xy[0], xy[1], 0);
                    EventSystem.current.MovePointer(null);
                    Frames(1);
                    break;
                }
            // Anything other than "up" sets the wheel to −0.1; one frame then runs.
            case "scroll": Input.scrollWheel = arg == "up" ? 0.1f : -0.1f; Frames(1); break;
            case "slider":
                {
                    // The value is the last word and the name is everything before it, so slider
                    // names may contain spaces. With no space at all, Substring gets −1 and
                    // throws, and Main reports it after "?".
                    var i = arg.LastIndexOf(' ');
                    var name = arg.Substring(0, i);
                    // Only objects carrying a Slider match, so a label that shares the slider's
                    // name is passed over.
                    var target = Active().FirstOrDefault(g => g.name == name && g.GetComponent<Slider>() != null)
                        ?? throw new Exception("no active slider " + name);
                    target.GetComponent<Slider>().value = float.Parse(arg.Substring(i + 1), CultureInfo.InvariantCulture);
                    Frames(1);
                    break;
                }
            case "print": Print(); break;
            case "quit": Application.Quit(); Frames(1); break;
            case "help": Console.WriteLine(Help); break;
            default: throw new Exception("unknown command (help lists them)");
        }
    }

    /// <summary>
    /// Yields every object under each root, the root included, depth first. GetComponentsInChildren
    /// leaves out inactive objects and everything under them by default, so hidden panels neither
    /// match a click nor print.
    /// </summary>
    static System.Collections.Generic.IEnumerable<GameObject> Active() =>
        Engine.Roots().SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject);

    /// <summary>
    /// An object counts as hidden when any CanvasGroup on it or on an ancestor has alpha 0. Any
    /// alpha above 0 still shows.
    /// </summary>
    static bool Visible(GameObject g) => g.GetComponentsInParent<CanvasGroup>().All(c => c.alpha > 0);

    /// <summary>
    /// How an image that shows something is drawn, where that differs from the default: how opaque
    /// its sprite is, what its material holds, and where it lands on its canvas (place, size and
    /// angle, through those of its parents).
    /// </summary>
    static string Drawn(Image image)
    {
        var s = new StringBuilder();
        var m = image.material;
        // Texture properties are listed only when a texture is set; float properties are always
        // listed, to three decimals. Sorting makes the same material print the same way each time.
        var props = m == null ? new string[0] : m.GetPropertyNames(MaterialPropertyType.Texture).Where(p => m.GetTexture(p) != null).Select(p => p + " " + m.GetTexture(p).name)
            .Concat(m.GetPropertyNames(MaterialPropertyType.Float).Select(p => string.Format(CultureInfo.InvariantCulture, "{0} {1:0.###}", p, m.GetFloat(p)))).OrderBy(p => p).ToArray();
        if (image.sprite == null && props.Length == 0) return "";
        if (image.sprite != null && image.color.a < 1) s.AppendFormat(CultureInfo.InvariantCulture, " alpha {0:0.##}", image.color.a);
        if (props.Length > 0) s.Append(" (" + m.name + ": " + string.Join(", ", props) + ")");
        Vector2 at = Vector2.zero, scale = Vector2.one;
        float angle = 0;
        // Walks from the image up through each RectTransform parent, stopping at the first parent
        // that is not one. At each level the point is scaled, turned by that level's z angle, then
        // moved by its anchoredPosition. Example: an image at (10, 0) under a parent turned 90° at
        // (100, 0) gives (10, 0) → (0, 10) → (100, 10). Scales multiply and angles add along the
        // way.
        for (var t = image.rectTransform; t != null; t = t.parent as RectTransform)
        {
            double r = t.localEulerAngles.z * Math.PI / 180, x = at.x * t.localScale.x, y = at.y * t.localScale.y;
            at = new Vector2((float)(x * Math.Cos(r) - y * Math.Sin(r)), (float)(x * Math.Sin(r) + y * Math.Cos(r))) + t.anchoredPosition;
            scale = new Vector2(scale.x * t.localScale.x, scale.y * t.localScale.y);
            angle += t.localEulerAngles.z;
        }
        if (at != Vector2.zero) s.AppendFormat(CultureInfo.InvariantCulture, " at ({0:0.#}, {1:0.#})", at.x, at.y);
        if (scale != Vector2.one) s.AppendFormat(CultureInfo.InvariantCulture, " scale ({0:0.##}, {1:0.##})", scale.x, scale.y);
        if (angle != 0) s.AppendFormat(CultureInfo.InvariantCulture, " rotate {0:0.#}", angle);
        return s.ToString();
    }

    /// <summary>The plain renderer and speaker: what shows, in tree order, and what sounds.</summary>
    static void Print()
    {
        var sb = new StringBuilder();
        sb.AppendFormat(CultureInfo.InvariantCulture, "--- screen {0:F2}s\n", Time.time);
        var caption = new StringBuilder(256);
        GetWindowText(FindWindow(null, null), caption, caption.Capacity);
        sb.AppendFormat("window: {0} {1}x{2}{3}\n", caption, Screen.width, Screen.height, Screen.fullScreen ? " full screen" : "");
        foreach (var g in Active())
        {
            if (!Visible(g)) continue;
            var shown = new StringBuilder();
            var image = g.GetComponent<Image>();
            // The sprite name shows only for an enabled image with a sprite and some opacity, so
            // an image at alpha 0 prints nothing until it fades in.
            if (image != null && image.enabled && image.sprite != null && image.color.a > 0) shown.Append(" [" + image.sprite.name + "]");
            var text = g.GetComponent<Text>();
            if (text != null && text.enabled && text.text.Length > 0) shown.Append(" \"" + text.text + "\"");
            var tmp = g.GetComponent<TMP_Text>();
            if (tmp != null && tmp.enabled && tmp.text.Length > 0) shown.Append(" \"" + tmp.text + "\"" + (tmp.font != null ? " (font " + tmp.font.name + ")" : ""));
            var selectable = g.GetComponent<Selectable>();
            // A button that can't be pressed is marked off. Toggles show their state and sliders
            // their value.
            if (selectable is Button) shown.Append(selectable.interactable ? " (button)" : " (button, off)");
            if (selectable is Toggle toggle) shown.Append(toggle.isOn ? " (on)" : " (off)");
            if (selectable is Slider slider) shown.Append(string.Format(CultureInfo.InvariantCulture, " (slider {0:0.##})", slider.value));
            // Drawn runs even when there is no sprite, so a spriteless image still prints if its
            // material has properties.
            if (image != null && image.enabled && image.color.a > 0) shown.Append(Drawn(image));
            // An object with nothing to show gets no line. Carriage returns and line feeds are
            // escaped, so each object keeps to one line.
            if (shown.Length > 0) sb.Append(g.name).Append(':').Append(shown.ToString().Replace("\r", "\\r").Replace("\n", "\\n")).Append('\n');
        }
        foreach (var g in Active())
            foreach (var source in g.GetComponents<AudioSource>())
            {
                // Sounds and movies are listed after all objects: playing sources, then each
                // oneShots entry by its key's name, then movies. The closing "---" marks the end
                // of the screen for a reader of the stream.
                if (source.isPlaying) sb.AppendFormat(CultureInfo.InvariantCulture, "sound {0}: {1} volume {2:0.###}\n", g.name, source.clip.name, source.volume);
                foreach (var shot in source.oneShots) sb.AppendFormat("sound {0}: {1} (once)\n", g.name, shot.Key.name);
            }
        foreach (var g in Active())
            foreach (var video in g.GetComponents<UnityEngine.Video.VideoPlayer>())
                if (video.isPlaying) sb.AppendFormat("movie {0}: {1}\n", g.name, video.clip != null ? video.clip.name : "none");
        sb.Append("---");
        Console.WriteLine(sb);
    }
}
