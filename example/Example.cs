// The engine's part: builds the menu (scene 0) and levels 1 to 3 as the scene files would wire
// them, then plays them from one typed command a line, printing a status line after each.
using System;
using System.Globalization;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// Canvas clears sphere, goal and pickups on every scene build, so they stay null in the menu;
    /// Touch and the pickup command test for null before using them.
    /// </summary>
    public static LevelClick click;
    public static GameObject sphere, goal;
    public static GameObject[] pickups;
    /// <summary>
    /// Printed for an unknown command and, from Main, when a command is missing an argument or a
    /// number fails to parse.
    /// </summary>
    const string Usage = "commands: level N, music on|off, sound on|off, esc, move H V, tilt X Y, pickup, goal, wait S, device handheld|desktop";

    /// <summary>
    /// Must run before Engine.Load; the three levels differ only in the ball's starting z.
    /// </summary>
    public static void Register()
    {
        Engine.scenes[0] = Menu;
        Engine.scenes[1] = () => Level(-8.1f);
        Engine.scenes[2] = () => Level(-11.7f);
        Engine.scenes[3] = () => Level(-25.42f);
    }

    /// <summary>
    /// A null parent leaves the object at the root, since parent?.transform yields null.
    /// </summary>
    static GameObject Obj(string name, bool on = true, string tag = "Untagged", GameObject parent = null)
    {
        var g = new GameObject(name) { tag = tag };
        g.SetActive(on);
        g.transform.parent = parent?.transform;
        return g;
    }

    static Text Label(string name, string text, GameObject parent = null)
    {
        var t = Obj(name, true, "Untagged", parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Every scene starts with the same canvas: control shown, loading image and exit panel hidden,
    /// and two toggles.
    /// </summary>
    static void Canvas()
    {
        sphere = goal = null;
        pickups = null;
        click = Obj("Canvas").AddComponent<LevelClick>();
        click.control = Obj("control");
        click.loadingImage = Obj("loading", false);
        click.exit = Obj("exit", false);
        click.toggle = Obj("music toggle").AddComponent<Toggle>();
        click.toggle1 = Obj("sound toggle").AddComponent<Toggle>();
    }

    /// <summary>
    /// The music starts before the toggle is wired, so a saved off setting has to stop it
    /// afterwards.
    /// </summary>
    static void Menu()
    {
        Canvas();
        var music = Obj("menu music").AddComponent<AudioSource>();
        music.Play();
        var m = click.toggle.gameObject.AddComponent<SoundController>();
        m.toggle = click.toggle;
        m.audio = music;
        // The handler ignores the new value and calls muteAudio; the toggle raises the event only
        // when isOn really changes, so setting the same value calls nothing.
        click.toggle.onValueChanged += _ => m.muteAudio();
        var s = click.toggle1.gameObject.AddComponent<SoundController>();
        s.toggle = click.toggle1;
        click.toggle1.onValueChanged += _ => s.muteSound();
    }

    /// <summary>
    /// For example, level 2 passes -11.7 and the ball starts at (0, 0.5, -11.7).
    /// </summary>
    static void Level(float startZ)
    {
        Canvas();
        sphere = Obj("Sphere");
        sphere.transform.position = new Vector3(0, 0.5f, startZ);
        sphere.AddComponent<Rigidbody>();
        sphere.AddComponent<AudioSource>().Play();
        var p = sphere.AddComponent<PlayerController>();
        p.speed = 500;
        p.player = sphere;
        p.timeText = Label("Score", "Score:0");
        p.bestText = Label("Best", "Best:0");
        p.result = Obj("result", false);
        p.WinText = Label("WinText", "", p.result);
        pickups = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            pickups[i] = Obj("g" + (i + 1), true, "Pick Up");
            pickups[i].AddComponent<Collider>();
            pickups[i].AddComponent<CoinRotator>();
            // The reflection step fills the controller's public fields g1 to g10 by name; if a
            // field of that name is missing, GetField returns null and SetValue throws.
            typeof(PlayerController).GetField("g" + (i + 1)).SetValue(p, pickups[i]);
        }
        p.back = Obj("back", false);
        p.tutor = Obj("disable");
        p.audio = Obj("pickup sound").AddComponent<AudioSource>();
        var loading = Obj("loader").AddComponent<LoadingScript>();
        loading.tutorial = Obj("tutorial");
        // The loader and the player share one object, so either script can show or hide it.
        loading.disable = p.tutor;
        goal = Obj("Goal", true, "goaled");
        goal.AddComponent<Collider>();
    }

    /// <summary>Escape held and pressed for one frame.</summary>
    public static void Escape()
    {
        Input.held.Add(KeyCode.Escape);
        Input.down.Add(KeyCode.Escape);
        Engine.Frame();
        // Only held is cleared; the tests add Escape to held again to keep the key down for
        // longer.
        Input.held.Remove(KeyCode.Escape);
    }

    /// <summary>The ball rolls into the pickup that shows, or into the goal.</summary>
    public static void Touch(GameObject target)
    {
        // Nothing happens in the menu, where sphere is null, or when no pickup is active.
        if (target != null && sphere != null) Engine.Trigger(sphere, target.GetComponent<Collider>());
    }

    static void Command(string[] w)
    {
        switch (w[0])
        {
            // LoadScene does not switch scenes by itself; the level changes on the frame that
            // follows.
            case "level": click.LoadScene(int.Parse(w[1])); Engine.Frame(); break;
            case "music": click.toggle.isOn = w[1] == "on"; break;
            case "sound": click.toggle1.isOn = w[1] == "on"; break;
            case "esc": Escape(); break;
            case "move": Input.axes["Horizontal"] = float.Parse(w[1]); Input.axes["Vertical"] = float.Parse(w[2]); break;
            case "tilt": Input.acceleration = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0); break;
            // Only the first active pickup is touched; in the menu pickups is null, so Touch
            // receives null and does nothing.
            case "pickup": Touch(pickups?.FirstOrDefault(g => g.activeSelf)); break;
            case "goal": Touch(goal); break;
            case "wait": Engine.Run(double.Parse(w[1])); break;
            // Any word other than handheld selects Desktop.
            case "device": SystemInfo.deviceType = w[1] == "handheld" ? DeviceType.Handheld : DeviceType.Desktop; break;
            default: Console.WriteLine(Usage); break;
        }
    }

    static string Status()
    {
        // Each active object is listed with its text in quotes or its toggle state, or else by
        // name alone.
        var shown = Engine.objects.Where(o => o.activeInHierarchy).Select(o =>
            o.GetComponent<Text>() is Text t ? $"{o.name} \"{t.text}\""
            : o.GetComponent<Toggle>() is Toggle g ? $"{o.name} {(g.isOn ? "on" : "off")}" : o.name);
        var audio = Engine.objects.Select(o => o.GetComponent<AudioSource>()).Where(a => a != null)
            .Select(a => $"{a.gameObject.name} {(a.playing ? "playing" : "stopped")} vol {a.volume}");
        // Banners are counted by state in the order each state first appears, for example
        // "destroyed 1, hidden 1".
        var banners = BannerView.all.GroupBy(b => b.state).Select(g => $"{g.Key} {g.Count()}");
        // In the menu sphere is null, so the ball field prints empty.
        return $"level {Application.loadedLevel} | {string.Join(", ", shown)} | ball {sphere?.transform.position} | "
            + $"{string.Join(", ", audio)} | banners: {string.Join(", ", banners)} | interstitials shown {InterstitialAd.shown}";
    }

    static void Main()
    {
        // The invariant culture makes float.Parse accept "0.5" and makes Status print decimal
        // points on any machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Register();
        Engine.Load(0);
        Console.WriteLine(Status());
        // The loop ends at end of input or once Engine.quit is set, for example by a second Escape
        // in the menu.
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A blank line runs nothing and prints no status.
            if (words.Length == 0) continue;
            try { Command(words); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine(Usage); }
            Console.WriteLine(Engine.quit ? "quit" : Status());
        }
    }
}
