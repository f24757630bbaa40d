/*
 * The engine's part that a phone plays: it starts the Start scene, runs frames, turns the player's
 * actions into input and contacts, and tells what the screen shows.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Number of AudioSource.played entries that Show has already printed; Show prints only the
    /// later ones, then moves this up, and Begin sets it back to zero.
    /// </summary>
    static int soundsSeen;
    /// <summary>
    /// Integer halves of the screen size, (540, 960) for the 1080 by 1920 screen, recomputed on
    /// each read.
    /// </summary>
    static Vector2 center => new Vector2(Screen.width / 2, Screen.height / 2);

    public static void Begin()
    {
        // Scene builders must be in Engine.scenes before Engine.Begin, which looks the Start scene
        // up there and builds it at once.
        Scenes.Register();
        Engine.Begin("Start");
        Input.mousePosition = center;
        soundsSeen = 0;
        // Awake ran when the scene was built, but Start only runs inside a frame, so one frame
        // leaves the Start scene started before the first Show.
        Frames(1);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>
    /// Seconds become whole frames of Time.deltaTime: 1 second at 0.05 gives 20 frames, and a wait
    /// under half a frame runs none.
    /// </summary>
    public static void Wait(float seconds) => Frames((int)Math.Round(seconds / Time.deltaTime));

    /// <summary>
    /// Only an active button with exactly this object name counts; with none, Click gets null and
    /// the press reports false.
    /// </summary>
    public static bool Press(string name) => Click(Engine.Scene().Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.gameObject.name == name && b.gameObject.activeInHierarchy));

    /// <summary>
    /// The Level component is matched by number whether active or not; an inactive button still
    /// returns true here, though its Click runs no listener.
    /// </summary>
    public static bool Level(int number) => Click(Engine.Scene().Select(g => g.GetComponent<Level>()).FirstOrDefault(l => l != null && l.LevelNumber == number)?.GetComponent<Button>());

    static bool Click(Button button)
    {
        if (button == null) return false;
        button.Click();
        // A scene load asked for by the click happens at the end of the first frame, and the new
        // scene's Start runs in the second.
        Frames(2);
        return true;
    }

    static void Finger(TouchPhase phase, Vector2 position)
    {
        // The touch exists for exactly one frame and is cleared after it, so scripts see each
        // phase once.
        Input.touches.Add(new Touch { phase = phase, position = position });
        Engine.Frame();
        Input.touches.Clear();
    }

    public static void Tap()
    {
        Finger(TouchPhase.Began, center);
        Finger(TouchPhase.Ended, center);
        Frames(1);
    }

    public static void Drag(float pixels)
    {
        // Began, Moved and Ended each get their own frame; positive pixels move the finger up, as
        // Unity screen y grows upward. No idle frame follows, unlike Tap.
        Finger(TouchPhase.Began, center);
        Finger(TouchPhase.Moved, new Vector2(center.x, center.y + pixels));
        Finger(TouchPhase.Ended, new Vector2(center.x, center.y + pixels));
    }

    public static void Space()
    {
        // GetKeyDown reads this list, so the key counts as pressed in this one frame only.
        Input.keysDown.Add(KeyCode.Space);
        Engine.Frame();
        Input.keysDown.Clear();
        Frames(1);
    }

    public static void Keys(float axis, float seconds)
    {
        // The axis is held for every frame of the wait and released after it; Program passes -1
        // for left and 1 for right.
        Input.horizontal = axis;
        Wait(seconds);
        Input.horizontal = 0;
    }

    public static void Mouse(float x)
    {
        // Only x is set; y goes to 0, replacing the screen centre that Begin set.
        Input.mousePosition = new Vector3(x, 0);
        Frames(1);
    }

    public static GameObject Find(string name) => Engine.Scene().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    public static GameObject Ball => GameObject.FindGameObjectWithTag("Ball");
    public static GameObject Bonus(string name) => Engine.Scene().FirstOrDefault(g => g.GetComponent<BounusMove>() != null && g.name.StartsWith(name));

    // The brick at row and column of the level file, counted from 1.
    public static GameObject Brick(int row, int col) => GameObject.FindGameObjectsWithTag("Brick").FirstOrDefault(b => Place(b) == (row, col));

    /// <summary>
    /// Turns a brick's world position back into its grid cell, with the prefab size plus 0.015 as
    /// the step. With start (-2.85, 4.5) and size (0.5, 0.25), a brick at (-1.82, 4.235) gives row
    /// (4.5-4.235)/0.265 = 1 and column (-1.82+2.85)/0.515 = 2; rounding absorbs small drift.
    /// </summary>
    static (int, int) Place(GameObject brick)
    {
        var levels = LevelsManager.Instance;
        var size = levels.brick.transform.localScale;
        var p = brick.transform.position;
        return ((int)Math.Round((levels.startY - p.y) / (size.y + 0.015f)), (int)Math.Round((p.x - levels.startX) / (size.x + 0.015f)));
    }

    // The host's physics: two objects touch.
    public static bool Contact(GameObject a, GameObject b)
    {
        // A missing object, such as no brick at that cell, makes the contact false so Program
        // reports it; two frames let destroys and loads from the contact finish.
        if (a == null || b == null) return false;
        Engine.Touch(a, b);
        Frames(2);
        return true;
    }

    public static string Show()
    {
        var s = new StringBuilder($"== {Engine.sceneName} ==\n");
        if (Engine.sceneName == "Map") s.Append($"camera: {Camera.main.transform.position}\n");
        // Inactive objects, such as panels not yet opened, are left out of everything below.
        var scene = Engine.Scene().Where(g => g.activeInHierarchy).ToList();
        var game = GameManager.Instance;
        if (Engine.sceneName == "Game" && game != null)
        {
            s.Append($"state: {game.CurrentGameState}  balls: {string.Join(" ", GameObject.FindGameObjectsWithTag("Ball").Select(b => b.transform.position))}  paddle x: {game.paddle.transform.position.x:F2}\n");
            // Each active Brick-tagged object must carry Block_Script, or this line throws.
            s.Append("bricks: " + string.Join(", ", GameObject.FindGameObjectsWithTag("Brick").Select(b => $"{Place(b)} {b.GetComponent<Block_Script>().CurrentType}")) + "\n");
            var falling = scene.Where(g => g.GetComponent<BounusMove>() != null).Select(g => $"{g.name} y {g.transform.position.y:F1}");
            s.Append("bonuses: " + string.Join(", ", falling) + "\n");
            s.Append("popups: " + string.Join(" ", scene.Select(g => g.GetComponent<TextMesh>()).Where(t => t != null).Select(t => t.text)) + "\n");
        }
        s.Append("panels: " + string.Join(", ", scene.Where(g => g.name.EndsWith("Panel")).Select(g => g.name)) + "\n");
        foreach (var g in scene)
        {
            // The parent's name tells apart objects with the same name, such as the Again buttons
            // of the lose, reward and win panels.
            var name = (g.transform.parent != null ? g.transform.parent.gameObject.name + "/" : "") + g.name;
            if (g.GetComponent<Text>() is Text text) s.Append($"{name}: {text.text}\n");
            if (g.GetComponent<Slider>() is Slider slider) s.Append($"{name}: {slider.value}/{slider.maxValue}\n");
            if (g.GetComponent<Image>() is Image image) s.Append($"{name} [{image.sprite}]\n");
        }
        if (SoundManager.Instance != null)
        {
            var played = SoundManager.Instance.source.played;
            // Only sounds since the last Show are printed: with 5 played and 3 seen, the last 2.
            if (played.Count > soundsSeen) s.Append("sounds: " + string.Join(", ", played.Skip(soundsSeen)) + "\n");
            soundsSeen = played.Count;
        }
        var ads = admob.Admob.Instance();
        s.Append($"ads: banner {(ads.bannerShown ? "on" : "off")}, interstitials shown {ads.interstitialsShown}, rewarded videos shown {UnityEngine.Advertisements.Advertisement.shown}\n");
        if (Application.openedURL != null) s.Append("opened: " + Application.openedURL + "\n");
        return s.ToString();
    }
}
