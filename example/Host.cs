/*
 * Drives the game without a player window: Start resets the engine, registers the scene builders,
 * points the save path at a folder and loads the splash scene, so it must run before any command.
 * Run splits a command into words, hands them to one input routine and returns text only for show,
 * unknown commands or a quit. Each input routine sets Input state, advances the engine in fixed
 * frames through Frames, and then lets a set amount of game time pass. Frames stops early as soon
 * as the engine reports a quit request.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// The host does Unity's part: it runs the frames and turns commands into the player's input.
public static class Host
{
    /// <summary>
    /// All simulated time is counted in these fixed frames, so one second of game time is 60 calls
    /// to Engine.Step.
    /// </summary>
    public const float step = 1 / 60f;
    public static bool cheats, webGlDemo, showFps;
    public static bool quit { get { return Engine.quitRequested; } }

    public static void Start(string saveFolder)
    {
        // The engine is emptied before the scene builders are registered, and the save folder is
        // set before the splash scene is built and awoken inside Engine.Start.
        Engine.Reset();
        Scenes.Register();
        Application.persistentDataPath = Path.GetFullPath(saveFolder);
        Engine.Start("splash");
        // Engine.Start only builds and awakes the scene; Start messages are sent inside a step, so
        // one frame runs them.
        Frames(1);
    }

    public static string Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string arg = string.Join(" ", words.Skip(1));
        // Words that do not parse become 0, and the command word is skipped, so numbers[0] belongs
        // to the first argument.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, out float f) ? f : 0).ToArray();
        switch (words[0])
        {
            case "show": return Show();
            case "click": Click(arg); break;
            case "doubleclick": Click(arg, 2); break;
            case "drag": Drag(numbers[0], numbers[1]); break;
            case "scroll": Scroll(numbers[0], numbers[1]); break;
            // For "key Space 2" the name is words[1] = "Space" and the seconds are numbers[1] = 2;
            // a missing argument gives null or 0.
            case "key": Key(words.ElementAtOrDefault(1), numbers.ElementAtOrDefault(1)); break;
            case "wait": Wait(numbers[0]); break;
            case "quit": Application.Quit(); break;
            default: return "commands: show, click NAME, doubleclick NAME, drag DX DY, scroll DX DY, key KEYCODE [SECONDS], wait SECONDS, quit\n";
        }
        // Reports "bye" when this command led the engine to request a quit, which also ends the
        // input loop.
        return quit ? "bye\n" : "";
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count && !quit; i++) Engine.Step(step);
    }

    /// <summary>
    /// Rounds to the nearest frame count: 0.6 s gives 0.6 × 60 + 0.5 = 36.5, floored to 36 frames;
    /// 0.3 s gives 18.
    /// </summary>
    public static void Wait(float seconds) { Frames(Mathf.FloorToInt(seconds / step + 0.5f)); }

    public static void Click(string name, int times = 1)
    {
        GameObject target = Engine.Find(name);
        if (target == null) throw new ArgumentException("nothing active is called " + name);
        // UI objects already stand at screen pixels, so only world objects are projected through
        // the main camera.
        Input.mousePosition = target.transform is RectTransform ? target.transform.position : Camera.main.WorldToScreenPoint(target.transform.position);
        for (int i = 0; i < times; i++)
        {
            // Press and release each take their own frame, so the engine sees a separate
            // button-down and button-up frame; a double click repeats the pair.
            Input.SetMouseButton(true);
            Frames(1);
            Input.SetMouseButton(false);
            Frames(1);
        }
        Wait(0.6f);
    }

    public static void Drag(float dx, float dy)
    {
        Vector3 start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        for (int i = 0; i <= 10; i++)
        {
            // The pointer starts at the screen centre and moves a tenth of (dx, dy) each frame
            // over 11 frames, i = 0 to 10, with the button held, and is released on the frame
            // after the last move.
            Input.mousePosition = start + new Vector3(dx, dy, 0) * (i / 10f);
            Input.SetMouseButton(true);
            Frames(1);
        }
        Input.SetMouseButton(false);
        Frames(1);
        Wait(0.3f);
    }

    public static void Scroll(float dx, float dy)
    {
        for (int i = 0; i < 10; i++)
        {
            // The scroll is split into ten frames of a tenth each; the engine turns it into a
            // ScrollWheel event for that frame's OnGUI.
            Input.scroll = new Vector2(dx, dy) * 0.1f;
            Frames(1);
        }
        Wait(0.3f);
    }

    public static void Key(string name, float seconds = 0)
    {
        if (Enum.TryParse(name, out KeyCode key)) Input.PressKey(key);
        else Input.PressButton(name);
        // A key is held for at least one frame, so 0 seconds still gives one step.
        Wait(Math.Max(seconds, step));
        Input.ReleaseKey(key);
        Wait(0.3f);
    }

    public static string Show()
    {
        var text = new StringBuilder();
        Camera camera = Camera.main;
        // Header line: the scene name and, when a main camera exists, its 2D position and
        // orthographic size.
        text.AppendLine("scene " + Engine.sceneName + (camera ? " camera " + (Vector2)camera.transform.position + " size " + camera.orthographicSize : ""));
        foreach (GameObject g in Engine.activeObjects)
        {
            text.Append(g.name);
            // A position is printed only for world objects with a sprite or collider; UI objects
            // show none.
            if (!(g.transform is RectTransform) && (g.GetComponent<SpriteRenderer>() || g.GetComponent<Collider2D>())) text.Append(Place(g.transform));
            foreach (Component c in g.GetComponents<Component>())
            {
                if (c is Text t && t.text != null) text.Append(" \"" + t.text + "\"");
                if (c is TextMesh m && m.text != null) text.Append(" \"" + m.text + "\"" + Alpha(m.color.a));
                if (c is SpriteRenderer s) text.Append(Alpha(s.color.a));
                if (c is CanvasGroup cg) text.Append(Alpha(cg.alpha));
                if (c is Image i) text.Append(Alpha(i.alpha));
                if (c is Renderer r && r.sortingOrder != 0) text.Append(" order " + r.sortingOrder);
                if (c is Collider2D col && col.enabled) text.Append(" [clickable]");
                if (c is Button b && b.interactable) text.Append(" [button]");
                if (c is Animator a && a.played.Count > 0) text.Append(" animator: " + string.Join(",", a.played));
                if (c is AudioSource audio && audio.isPlaying) text.Append(" playing: " + audio.clip.name);
            }
            text.AppendLine();
        }
        return text.ToString();
    }

    static string Place(Transform t)
    {
        string place = " at " + (Vector2)t.position;
        if (t.localScale.x != 1 || t.localScale.y != 1) place += " scale " + (Vector2)t.localScale;
        if (t.localRotation.eulerAngles.z != 0) place += " rotation " + t.localRotation.eulerAngles.z.ToString("0.#");
        return place;
    }

    /// <summary>
    /// Prints alpha only below 1, with at most two decimals: 0.5 gives " alpha 0.5", 1 gives
    /// nothing.
    /// </summary>
    static string Alpha(float alpha) { return alpha < 1 ? " alpha " + alpha.ToString("0.##") : ""; }
}
