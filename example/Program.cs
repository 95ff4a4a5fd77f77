// The program's start. It plays the engine's part: registers the scenes Splash, Menu and Game, loads
// Splash, and reads typed commands, one a line, that run the frames and set the input.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Arguments are read in pairs, so a flag with no value after it is ignored, as is any flag
    /// other than --platform and --data. An unknown platform name makes Enum.Parse throw. Each
    /// input line is echoed with "&gt; " before it runs, and reading stops at the end of input or
    /// once Run returns false.
    /// </summary>
    public static void Main(string[] args)
    {
        var platform = RuntimePlatform.WindowsEditor;
        string data = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
            if (args[i] == "--platform") platform = Enum.Parse<RuntimePlatform>(args[i + 1]);
            else if (args[i] == "--data") data = args[i + 1];
        Start(platform, data);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine("> " + line);
            if (!Run(line)) break;
        }
    }

    /// <summary>
    /// The data folder is set before any scene loads, because setting persistentDataPath makes
    /// PlayerPrefs read again from that folder. The scenes get build indices 0 to 2, and one frame
    /// runs once Splash is loaded.
    /// </summary>
    public static void Start(RuntimePlatform platform, string data)
    {
        Host.Reset();
        Application.platform = platform;
        if (data != null) Application.persistentDataPath = data;
        Host.AddScene("Splash", 0, Scenes.Splash);
        Host.AddScene("Menu", 1, Scenes.Menu);
        Host.AddScene("Game", 2, Scenes.Game);
        SceneManager.LoadScene("Splash");
        Host.Frame();
    }

    // Runs one command; false when the run ends (quit, or the game called Application.Quit).
    public static bool Run(string line)
    {
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The object is looked up only for the four commands that name one. When it is missing,
        // Find has already printed so, the guarded case below does not match, and the command
        // falls to the silent case near the end.
        GameObject first = a.Length > 1 && a[0] is "click" or "touch" or "contact" or "send" ? Find(a[1]) : null;
        switch (a.Length == 0 ? "" : a[0])
        {
            case "":
                break;
            case "wait":
                Frames(float.Parse(a[1]));
                break;
            // The press and the release go to different frames, so GetMouseButtonDown is true in
            // the first and GetMouseButtonUp in the second.
            case "click" when first != null:
                Input.mousePosition = first.transform.position;
                Input.mouseButton = true;
                Frames(0);
                Input.mouseButton = false;
                Frames(0);
                break;
            // The finger stays for the given seconds and is then lifted; touch play 0.1 holds it
            // for 5 frames.
            case "touch" when first != null:
                Input.touches = new[] { new Touch { position = first.transform.position } };
                Frames(float.Parse(a[2]));
                Input.touches = new Touch[0];
                break;
            case "key":
                var key = Enum.Parse<KeyCode>(a[1]);
                Input.keys.Add(key);
                // Without a hold time the key is down for one frame, then up for one frame so that
                // GetKeyUp is seen.
                Frames(a.Length > 2 ? float.Parse(a[2]) : 0);
                Input.keys.Remove(key);
                Frames(0);
                break;
            case "contact" when first != null && Find(a[2]) is { } second:
                if (!Host.Contact(first, second)) Console.WriteLine("no contact: a collider is off");
                Frames(0);
                break;
            case "send" when first != null:
                first.SendMessage(a[2]);
                Frames(0);
                break;
            case "show":
                // With a name, only that object's tree is shown; without one, the tree of every
                // root object is shown.
                foreach (var go in a.Length > 1 ? new[] { Find(a[1]) } : Host.objects.Where(o => o.transform.parent == null).ToArray())
                    if (go != null) Show(go.transform, 0);
                break;
            case "prefs":
                foreach (var p in PlayerPrefs.All()) Console.WriteLine(p);
                break;
            case "quit":
                return false;
            case "click" or "touch" or "contact" or "send":
                break;
            default:
                Console.WriteLine("unknown command: " + a[0]);
                break;
        }
        // A command that made the game call Application.Quit also ends the run.
        return !Application.quit;
    }

    // At least one frame of 0.02 s.
    static void Frames(float seconds)
    {
        // The count is the seconds divided by 0.02 and rounded, with at least 1: wait 1 runs 50
        // frames and wait 0 runs one. The loop stops early once the game quits.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / 0.02f)) && !Application.quit; i++) Host.Frame();
    }

    // An active object by its name or a path of names, such as level12/bg1.
    static GameObject Find(string path)
    {
        var go = GameObject.Find(path);
        if (go == null) Console.WriteLine("no active object " + path);
        return go;
    }

    static void Show(Transform t, int depth)
    {
        // An inactive object is left out together with all its children.
        if (!t.gameObject.activeSelf) return;
        var s = new StringBuilder(new string(' ', 2 * depth) + t.name);
        // Values at their defaults are left out, so a plain object prints just its name and
        // position. Only the x of the scale is checked.
        if (t.tag != "Untagged") s.Append(" #" + t.tag);
        s.Append(" at " + t.position);
        if (t.localScale.x != 1) s.Append(" scale " + t.localScale);
        if (t.rotation.w != 1) s.Append(" rotation " + t.rotation);
        if (t.GetComponent<tk2dTextMesh>() is { } text) s.Append(" text \"" + text.text + "\"");
        if (t.GetComponent<tk2dSprite>() is { } sprite) s.Append(" sprite " + sprite.spriteName + " " + sprite.color);
        if (t.GetComponent<Rigidbody2D>() is { } body) s.Append(" velocity " + body.velocity);
        Console.WriteLine(s);
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1);
    }
}
