// The host: the engine's part of loading and running the game, not the game. It lays out the
// objects the scripts look up by name, holds the game's Resources (blank art, silent clips), runs
// frames, takes typed taps and prints the screen. See README.md for its commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Names of the clips loaded as silent resources; Resources.Load looks each one up by this
    /// exact name, so an entry must match what the scripts ask for letter for letter.
    /// </summary>
    private static readonly string[] Clips = { "Up", "Down", "ExploiveCrates", "PushCrate", "PushCrate_slow_70", "Death" };
    /// <summary>
    /// Load fills both maps, and Command and Screen read them, so Load must run first; _panels also
    /// holds Game beside the GUI panels.
    /// </summary>
    private static Dictionary<string, GameObject> _panels;
    private static Dictionary<string, GameObject> _buttons;

    /// <summary>
    /// Each input line is echoed after "&gt; " before it runs, so the log pairs every command with
    /// the screen that follows it.
    /// </summary>
    public static void Main()
    {
        Load();
        Console.Write(Screen());
        string line;
        // Quit is tested before the next read, so no further line is taken once a script has quit.
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Command(line);
            Console.Write(Engine.Quit ? "quit\n" : Screen());
        }
    }

    /// <summary>Loads the Resources and the scene, and runs the first frame.</summary>
    public static void Load()
    {
        // Resetting first means a second Load starts from an empty scene and empty Resources
        // instead of adding to them.
        Engine.Reset();
        // The prefab stays in the Resources, outside the scene; Clone copies its "Box" tag to
        // every crate, and Screen finds the crates by that tag.
        var box = Engine.Prefab("box");
        box.tag = "Box";
        box.AddComponent<SpriteRenderer>();
        var effect = Engine.Prefab("box_destroy");
        effect.AddComponent<Animator>();
        effect.AddComponent<DestroyExplosiveBox>();
        // crate_1 to crate_7 are added in this order, which is the order Resources.LoadAll returns
        // them.
        for (int i = 1; i <= 7; i++)
            Engine.Resource(new Sprite { name = "crate_" + i });
        foreach (var clip in Clips)
            Engine.Resource(new AudioClip { name = clip });

        var game = Make("Game", null, 0, 0);
        game.AddComponent<Boxes>();
        var player = Make("Player", game, 0, 0);
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Player>();
        for (int i = 1; i <= 3; i++)
        {
            // The "Hook" prefix is how Screen tells a crate hanging from a crane from one lying in
            // the grid.
            var hook = Make("Hook-" + i, game, -0.32f, 1.44f);
            hook.AddComponent<Animator>();
            // The cranes start one after another.
            hook.AddComponent<Hook>().StartTime = 1 + 2 * i;
            Make("CratePoint", hook, 0, -0.16f);
        }
        foreach (var x in new[] { -0.32f, 2.08f })
        {
            var point = Make("HookPoint", null, x, 1.44f);
            point.tag = "HookPoint";
            point.AddComponent<HookPointGizmos>();
        }

        var gui = Make("GUI", null, 0, 0);
        _panels = new Dictionary<string, GameObject> { ["Game"] = game };
        _buttons = new Dictionary<string, GameObject>();
        // parents[i] is the panel that holds button names[i]; both arrays have 11 entries and must
        // stay in step.
        var parents = new[] { "Buttons", "Buttons", "Buttons", "Buttons", "Buttons", "Buttons", "Buttons", "Splash", "Splash", "Restart_confirm", "Restart_confirm" };
        var names = new[] { "up", "left", "right", "up_left", "up_right", "pause", "restart", "ver_original", "ver_fast", "restart_ok", "restart_cancel" };
        // The panels must exist before the buttons, which look up their parents here.
        foreach (var name in new[] { "Clock", "Buttons", "Splash", "Score_bg", "High_Score", "Restart_confirm", "Version" })
            _panels[name] = Make(name, gui, 0, 0);
        Make("Score_text", _panels["Score_bg"], 0, 0).AddComponent<TextMesh>();
        Make("SCORE", _panels["High_Score"], 0, 0).AddComponent<TextMesh>();
        for (int i = 0; i < names.Length; i++)
        {
            // Buttons are 0.3 apart, from x -0.6 for i = 0 to 2.4 for i = 10, so 0.25-wide
            // colliders leave a 0.05 gap and a touch point hits at most one.
            var button = Make(names[i], _panels[parents[i]], i * 0.3f - 0.6f, -0.6f);
            button.AddComponent<SpriteRenderer>();
            button.AddComponent<SpriteButton>().IsRepeat = names[i] == "left" || names[i] == "right";
            button.AddComponent<BoxCollider>().size = new Vector3(0.25f, 0.25f, 0.25f);
            _buttons[names[i]] = button;
        }

        // Made last, so that the Game's scripts start before GameGUI.Start hides the Game.
        var camera = Make("Main Camera", null, 0.88f, 0.5f);
        // Make leaves z at 0, so it is set again: at z -10 the camera lies 10 units in front of
        // the z = 0 objects, which WorldToScreenPoint and Raycast need.
        camera.transform.position = new Vector3(0.88f, 0.5f, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        camera.AddComponent<GameGUI>();
        camera.AddComponent<CameraSetup>();
        Engine.Frame();
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent; z is always 0
    /// because the value passes through Vector2.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, float x, float y)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.localPosition = new Vector2(x, y);
        return gameObject;
    }

    /// <summary>Runs one typed command; false when it is not one.</summary>
    public static bool Command(string line)
    {
        // Empty entries are dropped, so repeated spaces do no harm and a blank line gives no
        // words.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames;
        if (words.Length == 0)
            return false;
        // "wait N" with N zero or negative runs no frame but still counts as a command.
        if (words[0] == "wait" && words.Length == 2 && int.TryParse(words[1], out frames))
            Frames(frames);
        else if (words[0] == "escape" && words.Length == 1)
        {
            // The key counts as released for this one frame only, because Frame clears Input at
            // its end.
            Engine.KeyUp(KeyCode.Escape);
            Engine.Frame();
        }
        else if (words[0] == "touch" && words.Length > 1 && words.Skip(1).All(_buttons.ContainsKey))
            Touch(words.Skip(1));
        else if (words[0] == "hold" && words.Length == 3 && _buttons.ContainsKey(words[1]) && int.TryParse(words[2], out frames))
            Press(_buttons[words[1]], frames);
        else if (words.Length == 1 && _buttons.ContainsKey(words[0]))
            Press(_buttons[words[0]], 1);
        else
        {
            Console.WriteLine("unknown command: " + line);
            return false;
        }
        return true;
    }

    private static void Frames(int count)
    {
        // The loop stops early once a script quits, so a long wait runs no frames past the end.
        for (int i = 0; i < count && !Engine.Quit; i++)
            Engine.Frame();
    }

    /// <summary>Holds the button down for the frames given, as the engine sends the mouse to it.</summary>
    private static void Press(GameObject button, int frames)
    {
        // This is read once, before the press: a hidden button gets neither message, yet the
        // frames still run, and a shown one gets OnMouseUp even if it is hidden in the meantime.
        bool shown = button.activeInHierarchy;
        if (shown)
            button.SendMessage("OnMouseDown");
        else
            Console.WriteLine("tap hits nothing: " + button.name + " is not shown");
        Frames(frames);
        if (shown)
            button.SendMessage("OnMouseUp");
    }

    /// <summary>One finger begins on each button in the same frame, is held a frame, then all lift.</summary>
    private static void Touch(IEnumerable<string> names)
    {
        // The points come from the buttons' positions before any frame runs; this needs an active
        // camera tagged MainCamera.
        var points = names.Select(n => (Vector2)Camera.main.WorldToScreenPoint(_buttons[n].transform.position)).ToList();
        points.ForEach(Engine.Touch);
        // In the first frame the touches begin; Input is cleared at that frame's end, and the
        // second frame is the one in which they are held.
        Frames(2);
        foreach (var point in points)
        {
            // The lift goes to whatever active collider lies under the point now, which need not
            // be the button first touched; a point over nothing gets no message.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(point), out var hit))
                hit.transform.gameObject.SendMessage("OnMouseUp");
        }
    }

    /// <summary>The panels shown, the two texts and, while the Game is shown, its grid.</summary>
    public static string Screen()
    {
        var text = new StringBuilder();
        text.AppendLine($"frame {Time.frameCount}, time x{Time.timeScale}");
        // activeSelf is the panel's own flag, so a panel is listed as shown even while GUI is
        // hidden.
        text.AppendLine("shown: " + string.Join(" ", _panels.Where(p => p.Value.activeSelf).Select(p => p.Key)));
        text.AppendLine("hidden: " + string.Join(" ", _panels.Where(p => !p.Value.activeSelf).Select(p => p.Key)));
        text.AppendLine("Score_text: " + Text("Score_bg", "Score_text") + "  SCORE: " + Text("High_Score", "SCORE"));
        if (!_panels["Game"].activeSelf)
            return text.ToString();
        // Eight rows of 12 cells: rows 0 to 6 are grid heights and row 7 is the hook line.
        var rows = Enumerable.Range(0, 8).Select(_ => new StringBuilder(new string('.', 12))).ToArray();
        foreach (var crate in GameObject.FindGameObjectsWithTag("Box"))
        {
            // A hanging crate is drawn in row 7 whatever its height; any other crate goes in its
            // rounded cell.
            var hanging = crate.transform.parent.name.StartsWith("Hook");
            Mark(rows, crate.transform.position, hanging ? 7 : -1, hanging ? 'v' : '#');
        }
        var player = _panels["Game"].transform.Find("Player");
        Mark(rows, player.position, -1, 'P');
        // The player fills two cells, its own and the one a Step above, and is drawn after the
        // crates so it covers them.
        Mark(rows, player.position + new Vector3(0, Global.Step), -1, 'P');
        for (int y = 7; y >= 0; y--)
            text.AppendLine((y == 7 ? "hooks" : y.ToString()).PadLeft(5) + " " + rows[y]);
        return text.ToString();
    }

    private static void Mark(StringBuilder[] rows, Vector3 position, int row, char mark)
    {
        // A crate at x = 3 Step, y = 2 Step lands in column 3, row 2.
        int x = (int)Math.Round(position.x / Global.Step), y = row >= 0 ? row : (int)Math.Round(position.y / Global.Step);
        // Only a given row can reach row 7; a mark outside the 12 columns or above row 6 is
        // dropped without a word.
        if (x >= 0 && x < 12 && y >= 0 && y < 7 + (row >= 0 ? 1 : 0))
            rows[y][x] = mark;
    }

    private static string Text(string panel, string name)
    {
        return _panels[panel].transform.Find(name).GetComponent<TextMesh>().text;
    }
}
