// The start: does the host's part that Unity plays for the scripts. It registers the scenes, loads
// IntroScene, then runs frames for the commands typed one a line until the input ends or the
// program quits. An optional argument sets the platform (Android; anything else by default).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static void Main(string[] args)
    {
        RuntimePlatform platform;
        // An argument that names no RuntimePlatform member leaves the default platform; the match
        // is case-sensitive, and a plain number is also accepted, as Enum.TryParse takes numeric
        // strings.
        if (args.Length > 0 && Enum.TryParse(args[0], out platform))
        {
            Application.platform = platform;
        }
        // The intro scene gets its first frame before any command is read, so its scripts are
        // already set up when the first line runs.
        Open("IntroScene");
        string line;
        // hasQuit is tested before each read, so once a frame quits, the lines still waiting are
        // left unread.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
        if (Application.hasQuit)
        {
            Console.WriteLine("quit");
        }
    }

    public static void Open(string scene)
    {
        // The builders are registered before loading, so LoadScene and any scene a script loads
        // later can be found by name.
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>
    /// One command: down X Y, move X Y, up, tap X Y, wait S, key NAME, click NAME, slide NAME V, show.
    /// </summary>
    public static void Run(string line)
    {
        // Runs of spaces give no empty words, and a blank line gives an empty array, so
        // FirstOrDefault yields null and the null case does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "down":
                Frame(Point(words), true, false, KeyCode.None);
                break;
            case "move":
                Frame(Point(words), false, false, KeyCode.None);
                break;
            case "up":
                // Releases at the pointer's last position, so up takes no coordinates.
                Frame(Input.mousePosition, false, true, KeyCode.None);
                break;
            case "tap":
                // A tap is two frames, so a script sees the press in one frame and the release in
                // the next, both at the same point.
                Frame(Point(words), true, false, KeyCode.None);
                Frame(Input.mousePosition, false, true, KeyCode.None);
                break;
            case "wait":
                // The wait becomes a count of frames: with a frame time of 0.02 s, wait 0.5 runs
                // 25 frames, and a wait under half a frame, or a negative one, runs none.
                for (int frame = (int)Math.Round(Number(words[1]) / Time.deltaTime); frame > 0; frame--)
                {
                    Engine.Frame();
                }
                break;
            case "key":
                Frame(Input.mousePosition, false, false, Enum.Parse<KeyCode>(words[1]));
                break;
            case "click":
                // Goes around the pointer and colliders: a button's listeners run at once, and a
                // toggle flips its state. An object with both is treated as a button.
                GameObject control = GameObject.Find(words[1]);
                Button button = control?.GetComponent<Button>();
                Toggle toggle = control?.GetComponent<Toggle>();
                if (button != null)
                {
                    button.onClick.Invoke();
                }
                else if (toggle != null)
                {
                    toggle.isOn = !toggle.isOn;
                }
                else
                {
                    Console.WriteLine("no button or toggle " + words[1]);
                }
                break;
            case "slide":
                GameObject.Find(words[1]).GetComponent<Slider>().value = Number(words[2]);
                break;
            case "show":
                Show();
                break;
            case null:
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    /// <summary>
    /// The input given here holds for exactly this one frame.
    /// </summary>
    static void Frame(Vector3 pointer, bool down, bool up, KeyCode key)
    {
        Input.Set(pointer, down, up, key);
        Engine.Frame();
    }

    static Vector3 Point(string[] words)
    {
        // The point is in screen pixels, with z left at 0.
        return new Vector3(Number(words[1]), Number(words[2]), 0);
    }

    static float Number(string word)
    {
        // The invariant culture reads a dot as the decimal point whatever the machine's locale, so
        // "0,5" throws a FormatException.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Each active object with its position and what it shows.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("screen of " + SceneManager.GetActiveScene().name);
        // Only active objects are listed, in creation order, so children of inactive parents and
        // the inactive card template never appear.
        foreach (GameObject shown in GameObject.FindObjectsOfType<GameObject>())
        {
            string path = shown.name;
            // Builds the path from the root down, e.g. "bycicle/bycicleRosso", the same form
            // GameObject.Find accepts.
            for (Transform parent = shown.transform.parent; parent != null; parent = parent.parent)
            {
                path = parent.gameObject.name + "/" + path;
            }
            Vector3 p = shown.transform.position;
            // The format prints at most two decimals and drops trailing zeros, so the
            // ShuffleManager shows "(0, 0.1, 0)".
            string line = FormattableString.Invariant($"{path} ({p.x:0.##}, {p.y:0.##}, {p.z:0.##})");
            Text text = shown.GetComponent<Text>();
            Image image = shown.GetComponent<Image>();
            Renderer renderer = shown.GetComponent<Renderer>();
            Slider slider = shown.GetComponent<Slider>();
            Toggle toggle = shown.GetComponent<Toggle>();
            Animator animator = shown.GetComponent<Animator>();
            GridLayoutGroup grid = shown.GetComponent<GridLayoutGroup>();
            RectTransform rect = shown.GetComponent<RectTransform>();
            GameManager manager = shown.GetComponent<GameManager>();
            if (text != null)
            {
                line += FormattableString.Invariant($" text \"{text.text}\" alpha {text.color.a:0.##}");
            }
            if (image != null)
            {
                line += FormattableString.Invariant($" sprite {image.sprite?.name} alpha {image.color.a:0.##}");
            }
            if (renderer != null)
            {
                line += " materials " + string.Join(", ", renderer.materials.Select(m => m == null ? "none" : FormattableString.Invariant($"{m.name} texture {m.mainTexture?.name} alpha {m.color.a:0.##}")));
            }
            if (slider != null)
            {
                line += " value " + slider.value.ToString(CultureInfo.InvariantCulture);
            }
            if (toggle != null)
            {
                line += toggle.isOn ? " on" : " off";
            }
            // The Go flag is printed only while it is true.
            if (animator != null && animator.GetBool("Go"))
            {
                line += " Go";
            }
            if (grid != null)
            {
                line += $" cells {grid.cellSize.x}x{grid.cellSize.y}";
            }
            if (rect != null)
            {
                line += $" size {rect.sizeDelta.x}x{rect.sizeDelta.y}";
            }
            if (manager != null)
            {
                // activeCards is static and cards belongs to this manager; while cards is null the
                // count prints as empty.
                line += $" activeCards {GameManager.activeCards} cards {manager.cards?.Count}";
            }
            Console.WriteLine(line);
        }
    }
}
