/*
 * The three scenes as Unity's scene files would hold them, built in code: the objects, their
 * components and inspector fields, the prefabs, and the buttons wired to the managers' public
 * methods. Missing art (sprites, materials, sounds) is a blank placeholder object with a name.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Engine.Build calls these by name, at Begin for Start and at the end of a frame after
    /// LoadLevel for the others.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["Start"] = BuildStart;
        Engine.scenes["Map"] = BuildMap;
        Engine.scenes["Game"] = BuildGame;
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
    {
        // The parent is set before SetActive because activeInHierarchy looks at it; while a scene
        // builds, Wake does nothing, so Awake waits until every field below is filled.
        var g = new GameObject(name) { tag = tag };
        if (parent != null) g.transform.SetParent(parent.transform);
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() => Obj(name, parent, active).AddComponent<T>();

    static Image Picture(string name, GameObject parent, bool active = true, string sprite = "blank")
    {
        var image = Add<Image>(name, parent, active);
        // The placeholder sprite's name is what Show prints in brackets for the image.
        image.sprite = new Sprite { name = sprite };
        return image;
    }

    static Button Btn(string name, GameObject parent, Object target, string method, object argument = null)
    {
        var button = Add<Button>(name, parent);
        // The call is stored by target and method name and made by reflection on click; unless an
        // argument is given, a method with a parameter receives the button's own object.
        // Instantiate remaps target and argument to the copy's parts.
        button.onClick.AddPersistentListener(target, method, argument ?? button.gameObject);
        return button;
    }

    static GameObject Panel(string name, GameObject parent)
    {
        // Panels start inactive, so they and their children are hidden from Show and do not Awake
        // until activated.
        var panel = Obj(name, parent, false);
        panel.AddComponent<Animator>();
        return panel;
    }

    static GameObject Prefab(string name, string tag = "Untagged")
    {
        var g = Obj(name, tag: tag);
        // A prefab root is skipped by Scene, Wake and the frame loop, so its scripts never run;
        // copies made by Instantiate are ordinary objects.
        Engine.Prefab(g);
        return g;
    }

    /// <summary>
    /// Counts the .txt files directly under Resources/Levels beside the build; a missing folder
    /// throws.
    /// </summary>
    static int LevelCount() => Resources.LoadAll<TextAsset>("Levels/").Length;

    static void BuildStart()
    {
        // All of the Start scene is built here; only objects whose scripts call DontDestroyOnLoad
        // outlive the load of Map.
        var ads = Add<AdManager>("AdManager");
        ads.bannerId = "banner-placeholder";
        ads.videoId = "interstitial-placeholder";
        ads.rewardedId = "rewarded-placeholder";
        Add<UnityAds>("UnityAds");
        var sound = Add<SoundManager>("SoundManager");
        // SoundManager plays through this source, and the clip names are what Show lists under
        // sounds.
        sound.source = sound.gameObject.AddComponent<AudioSource>();
        sound.brick = new AudioClip { name = "Brick" };
        sound.bonus = new AudioClip { name = "Bonus" };
        sound.paddle = new AudioClip { name = "Paddle" };
        sound.button = new AudioClip { name = "Button" };
        Add<UnityIAP>("UnityIAP");
        // A plain listener rather than a persistent one: Play asks for Map, which loads at the end
        // of that frame.
        Add<Button>("Play", Obj("Canvas")).onClick.AddListener(() => Application.LoadLevel("Map"));
    }

    static void BuildMap()
    {
        var camera = Obj("Main Camera", tag: "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        var mapCamera = camera.AddComponent<MapCamera>();
        // The Camera shares the MainCamera-tagged object with MapCamera, so Camera.main finds it
        // and Show prints its position in the Map scene.
        mapCamera.Camera = camera.AddComponent<Camera>();
        mapCamera.speed = 0.01f;
        mapCamera.startMap = 0;
        mapCamera.endMap = 12;

        var canvas = Obj("Canvas");
        var map = Add<Map_Manager>("Map_Manager", canvas);
        map.star = new Sprite { name = "star" };
        map.lockLevel = new Sprite { name = "lock" };
        map.levelUnlock = new Sprite { name = "unlock" };
        map.Gold = Add<Text>("Gold", canvas);
        map.allLevels = Obj("AllLevels", canvas);
        map.DuplicateTimes = 2;
        // The same count as GameManager.maxLevel in the Game scene, both read from the level
        // files.
        map.maxLevel = LevelCount();
        map.DistanceBetweenBtn = 3;
        // Two level buttons, at x -1 and 1, inside allLevels.
        map.LevelsButtons = new[] { LevelButton("Level1", map, -1), LevelButton("Level2", map, 1) };
        Btn("Settings", canvas, map, "ShowCloseSettings");
        map.settings = Panel("SettingsPanel", canvas);
        Btn("SoundOff", map.settings, map, "SoundOff");
        Btn("SoundOn", map.settings, map, "SoundOn");
        Btn("Start", map.settings, map, "GoToStart");
        Btn("RateUs", map.settings, map, "RateUs");

        var play = map.playPanel = Panel("PlayPanel", canvas);
        map.levelText = Add<Text>("LevelNumber", play);
        map.targetScore = Add<Text>("TargetScore", play);
        map.star1 = Picture("Star1", play, false, "star");
        map.star2 = Picture("Star2", play, false, "star");
        map.star3 = Picture("Star3", play, false, "star");
        Btn("Play", play, map, "PlayGame");
        Btn("Close", play, map, "ClosePlay");

        var iap = Add<IAPManager>("IAPManager", canvas);
        foreach (var booster in new[] { "Fireball", "Paddle", "Limits" })
            Picture("Check", Btn(booster, play, iap, "Buy" + booster).gameObject, false, "check");
        Btn("GoldStore", canvas, iap, "OpenCloseIAP");
        iap.IapStore = Panel("StorePanel", canvas);
        foreach (var gold in new[] { "12", "39", "125", "250", "720" })
        {
            // Each gold pack button calls IAPManager.Buy with its amount as text, such as "12",
            // instead of its own object; the Price text's PriceName, such as gold12, matches a
            // UnityIAP product id.
            var price = Add<Text>("Price", Btn("Buy" + gold, iap.IapStore, iap, "Buy", gold).gameObject);
            price.gameObject.AddComponent<IAPPrice_Btn>().PriceName = "gold" + gold;
        }
        Btn("CloseStore", iap.IapStore, iap, "OpenCloseIAP");
    }

    static Button LevelButton(string name, Map_Manager map, float x)
    {
        var button = Btn(name, map.allLevels, map, "OnClickLevels");
        button.transform.position = new Vector3(x, 0);
        button.gameObject.AddComponent<Image>().sprite = new Sprite { name = "blank" };
        var level = button.gameObject.AddComponent<Level>();
        Add<Text>("Number", button.gameObject);
        // Filled stars start inactive and the empty ones active, so the button shows three empty
        // stars until a script switches them.
        level.star1 = Picture("Star1", button.gameObject, false);
        level.star2 = Picture("Star2", button.gameObject, false);
        level.star3 = Picture("Star3", button.gameObject, false);
        level.star1Empty = Picture("Star1Empty", button.gameObject);
        level.star2Empty = Picture("Star2Empty", button.gameObject);
        level.star3Empty = Picture("Star3Empty", button.gameObject);
        return button;
    }

    static void BuildGame()
    {
        Obj("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        var left = Obj("LeftWall");
        left.transform.position = new Vector3(-2.8f, 0);
        var right = Obj("RightWall");
        right.transform.position = new Vector3(2.8f, 0);
        // Floor at y -5 and paddle at y -4 carry colliders; the host's floor, paddle and catch
        // commands find them by these names.
        var floor = Obj("Floor");
        floor.transform.position = new Vector3(0, -5);
        floor.AddComponent<BoxCollider2D>();
        floor.AddComponent<FloorScript>();
        var paddle = Obj("Paddle", tag: "Paddle");
        paddle.transform.position = new Vector3(0, -4);
        paddle.transform.localScale = new Vector3(0.6f, 0.15f, 1);
        paddle.AddComponent<BoxCollider2D>();
        var paddleScript = paddle.AddComponent<PaddleScript>();
        // The walls reach the paddle script only as transforms at x -2.8 and 2.8; they have no
        // collider.
        paddleScript.LeftBlockTransform = left.transform;
        paddleScript.RightBLockTransform = right.transform;

        var levels = Add<LevelsManager>("LevelsManager");
        levels.Materials = new[] { new Material { name = "blank" }, new Material { name = "blank" }, new Material { name = "blank" } };
        // startX, startY and the brick scale below are also what Player.Place uses to turn a
        // brick's position back into its row and column.
        levels.startX = -2.85f;
        levels.startY = 4.5f;
        levels.parentBrick = Obj("Bricks");
        levels.brick = Prefab("Brick");
        // With the 0.015 step in Player.Place, columns are 0.515 apart and rows 0.265.
        levels.brick.transform.localScale = new Vector3(0.5f, 0.25f, 1);
        levels.brick.AddComponent<BoxCollider2D>();
        var block = levels.brick.AddComponent<Block_Script>();
        block.blue = new Sprite { name = "blue" };
        block.green = new Sprite { name = "green" };
        block.white = new Sprite { name = "white" };
        block.red = new Sprite { name = "red" };
        block.purple = new Sprite { name = "purple" };
        block.yellow = new Sprite { name = "yellow" };
        block.silver = new Sprite { name = "silver" };
        block.bronze = new Sprite { name = "bronze" };
        block.gold = new Sprite { name = "gold" };
        block.block = new Sprite { name = "block" };
        // A child of the prefab; Instantiate copies it under each brick, keeping the name Sprite
        // without (Clone).
        Add<SpriteRenderer>("Sprite", levels.brick);

        var game = Add<GameManager>("GameManager");
        game.paddle = paddle;
        game.maxLevel = LevelCount();
        game.BBall = new Sprite { name = "ball" };
        // A prefab is not in the scene, so Player.Ball finds only spawned copies, named
        // Ball(Clone), tagged Ball.
        var ball = game.ballInstance = Prefab("Ball", "Ball");
        // Kinematic, so Engine.Frame never moves the ball by its velocity.
        ball.AddComponent<Rigidbody2D>().isKinematic = true;
        ball.AddComponent<CircleCollider2D>();
        var ballScript = ball.AddComponent<BallScript>();
        ballScript.SpeedY = 5;
        // Inactive child of the ball prefab, copied with each ball.
        ballScript.fireBall = Obj("FireBall", ball, false);
        // Stars spin at 90; FireBall, LargePaddle and Live get no RotateScript.
        game.BStar = Bonus("Star", 90);
        game.BSuperStar = Bonus("SuperStar", 90);
        game.BFireball = Bonus("FireBall", 0);
        game.BScale = Bonus("LargePaddle", 0);
        game.BLive = Bonus("Live", 0);
        // Show lists the TextMesh text of each active copy under popups.
        game.ScoreAnimation = Prefab("ScorePopup");
        game.ScoreAnimation.AddComponent<TextMesh>();
        game.ScoreAnimation.AddComponent<Destroy>();

        var canvas = Obj("Canvas");
        var ui = Add<UiManager>("UiManager", canvas);
        ui.SliderBar = Add<Slider>("ScoreBar", canvas);
        ui.level = Add<Text>("Level", canvas);
        ui.limit = Add<Text>("Limit", canvas);
        ui.score = Add<Text>("Score", canvas);
        ui.target = Add<Text>("Target", canvas);
        ui.BarImage = Picture("BarImage", canvas);
        ui.star1 = Picture("Star1", canvas, false, "star");
        ui.star2 = Picture("Star2", canvas, false, "star");
        ui.star3 = Picture("Star3", canvas, false, "star");
        Btn("Pause", canvas, ui, "ShowPause");
        ui.pauseCanvas = Panel("PausePanel", canvas);
        Btn("Continue", ui.pauseCanvas, ui, "ContinueGame");
        Btn("SoundOff", ui.pauseCanvas, ui, "SoundOff");
        Btn("SoundOn", ui.pauseCanvas, ui, "SoundOn");
        Btn("Map", ui.pauseCanvas, ui, "GoMap");
        ui.loseCanvas = Panel("LosePanel", canvas);
        ui.levelTextLose = Add<Text>("LoseLevel", ui.loseCanvas);
        ui.loseScore = Add<Text>("LoseScore", ui.loseCanvas);
        ui.loseTarget = Add<Text>("LoseTarget", ui.loseCanvas);
        ui.loseBricks = Add<Text>("LoseBricks", ui.loseCanvas);
        ui.RewardButton = Btn("Reward", ui.loseCanvas, ui, "ShowRewarded");
        // Hidden at build time, so press Reward fails until a script activates it.
        ui.RewardButton.gameObject.SetActive(false);
        Btn("Again", ui.loseCanvas, ui, "AgainLevel");
        // Press picks the first active button with a name, so with two panels holding a Map or
        // Again button open at once, the earlier-built one is clicked.
        Btn("Map", ui.loseCanvas, ui, "GoMap");
        ui.rewardCanvas = Panel("RewardPanel", canvas);
        Btn("Again", ui.rewardCanvas, ui, "AgainLevel");
        ui.winCanvas = Panel("WinPanel", canvas);
        ui.winScore = Add<Text>("WinScore", ui.winCanvas);
        ui.winStar1 = Picture("WinStar1", ui.winCanvas, false, "star");
        ui.winStar2 = Picture("WinStar2", ui.winCanvas, false, "star");
        ui.winStar3 = Picture("WinStar3", ui.winCanvas, false, "star");
        Btn("Next", ui.winCanvas, ui, "NextLevel");
        Btn("Again", ui.winCanvas, ui, "AgainLevel");
        Btn("Map", ui.winCanvas, ui, "GoMap");
        ui.IAPStore = Panel("StorePanel", canvas);
    }

    static GameObject Bonus(string name, float spin)
    {
        // Tagged with its own name, for example Star; copies are named Star(Clone), which
        // Player.Bonus matches by prefix.
        var bonus = Prefab(name, name);
        bonus.AddComponent<BoxCollider2D>();
        // BounusMove is what Player.Bonus and Show look for to treat an object as a falling bonus.
        bonus.AddComponent<BounusMove>().Speed = 1.5f;
        bonus.AddComponent<Destroy>();
        if (spin > 0) bonus.AddComponent<RotateScript>().speed = spin;
        return bonus;
    }
}
