/*
 * Drives the game's scenes the way a player would and checks what each scene shows and saves, with
 * each test run as a plain xunit fact. Go wraps the Player and Engine helpers into short steps:
 * reach the map, enter a level with chosen saved values, hit bricks, catch bonuses and win. Each
 * test starts from Player.Begin, so saved PlayerPrefs and scene state carry over only within a
 * test. Tests run one at a time because the managers are shared singletons reached through
 * Instance.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes as a player would. Random seed 14 makes every chance hit, 29 gives
// a brick's extra ball.
static class Go
{
    /// <summary>
    /// Sets the gold after Begin and before pressing Play, so the map reads the chosen amount when
    /// it loads.
    /// </summary>
    public static void Map(int gold = 0)
    {
        Player.Begin();
        PlayerPrefs.SetInt("Gold", gold);
        Player.Press("Play");
    }

    /// <summary>
    /// Runs before after Begin but before the map and game scenes load, so boosters or other saved
    /// values it sets are already in place when the level starts.
    /// </summary>
    public static void Game(int level, Action before = null)
    {
        Player.Begin();
        before?.Invoke();
        // A saved value of 0 leaves the level locked, so it is raised to 1 to make it playable; a
        // higher value holds stars and is kept as it is.
        if (PlayerPrefs.GetInt(level.ToString()) == 0) PlayerPrefs.SetInt(level.ToString(), 1);
        Player.Press("Play");
        Player.Level(level);
        Player.Press("Play");
    }

    public static string Text(string name) => Player.Find(name).GetComponent<Text>().text;
    public static bool Shows(string name) => Player.Find(name) != null;
    public static GameObject Paddle => Player.Find("Paddle");
    public static GameObject Floor => Player.Find("Floor");
    public static Level[] Levels => Engine.Scene().Select(g => g.GetComponent<Level>()).Where(l => l != null).OrderBy(l => l.LevelNumber).ToArray();
    /// <summary>
    /// Fails the test at once if the ball cannot reach the brick at that row and column.
    /// </summary>
    public static void Hit(int row, int col) => Assert.True(Player.Contact(Player.Ball, Player.Brick(row, col)));
    /// <summary>
    /// Spawns the bonus at y -3.8 and makes it touch the paddle, so the caught effect runs without
    /// waiting for it to fall.
    /// </summary>
    public static void Catch(GameObject bonus) => Player.Contact(Paddle, (GameObject)UnityEngine.Object.Instantiate(bonus, new Vector3(0, -3.8f), Quaternion.identity));

    /// <summary>
    /// Keeps hitting the first brick that is not of the block type until the state leaves Playing;
    /// block bricks are left alone because the game does not count them (J8 shows six bricks but a
    /// count of five).
    /// </summary>
    public static void Win()
    {
        while (GameManager.Instance.CurrentGameState == GameManager.GameState.Playing)
            Player.Contact(Player.Ball, GameObject.FindGameObjectsWithTag("Brick").First(b => b.GetComponent<Block_Script>().CurrentType != Block_Script.TypeBrick.block));
    }
}

// A store that pays, for tests alone.
class PayingStore : IStoreController
{
    /// <summary>
    /// Only gold39 is defined, so products.WithID finds nothing for any other id.
    /// </summary>
    public ProductCollection products { get; } = new ProductCollection { all = new[] { new Product { definition = new ProductDefinition { id = "gold39" } } } };
    /// <summary>
    /// Hands the purchase straight back to UnityIAP.ProcessPurchase, as a store would after a
    /// successful payment.
    /// </summary>
    public void InitiatePurchase(string productId) => UnityIAP.Instance.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = products.WithID(productId) });
}

public class JobTests
{
    [Fact]
    public void J1_StartManagersLiveOnAndPlayLoadsTheMap()
    {
        Player.Begin();
        // The managers are captured on the start scene; after two scene loads the test checks that
        // the same objects are still there, so each manager has to outlive scene changes rather
        // than be rebuilt.
        var managers = new UnityEngine.Object[] { AdManager.Instance, UnityAds.Instance, SoundManager.Instance, UnityIAP.Instance };
        Player.Press("Play");
        Assert.Equal("Map", Engine.sceneName);
        Player.Level(1);
        Player.Press("Play");
        Assert.Equal("Game", Engine.sceneName);
        Assert.All(managers, m => Assert.True(m != null));
        Assert.Equal(managers, new UnityEngine.Object[] { AdManager.Instance, UnityAds.Instance, SoundManager.Instance, UnityIAP.Instance });
    }

    [Fact]
    public void J2_MapShowsTheLevelsTheirStarsAndGold()
    {
        Player.Begin();
        // A saved value of 2 shows one full star and the second star empty, so the stored value is
        // one more than the stars earned.
        PlayerPrefs.SetInt("1", 2);
        PlayerPrefs.SetInt("Gold", 7);
        Player.Press("Play");
        var levels = Go.Levels;
        Assert.Equal(new[] { 1, 2, 3 }, levels.Select(l => l.LevelNumber));
        // Levels are laid out upward on the map, three units in y from level 1 to level 3.
        Assert.Equal(levels[0].transform.position.y + 3, levels[2].transform.position.y);
        Assert.Equal("unlock", levels[0].GetComponent<Image>().sprite.name);
        Assert.Equal("1", levels[0].GetComponentInChildren<Text>().text);
        Assert.True(levels[0].star1.gameObject.active && levels[0].star2Empty.gameObject.active);
        Assert.False(levels[0].star2.gameObject.active || levels[0].star1Empty.gameObject.active);
        Assert.Equal(30, PlayerPrefs.GetInt("TargetLevel1"));
        Assert.Equal("7", Go.Text("Gold"));
    }

    [Fact]
    public void J3_ChoosingALevelShowsItAndPlaysIt()
    {
        Player.Begin();
        // A value of 4 gives three stars; level 2 at 1 is unlocked but has no stars, so its star1
        // stays hidden.
        PlayerPrefs.SetInt("1", 4);
        PlayerPrefs.SetInt("2", 1);
        Player.Press("Play");
        Player.Level(1);
        Assert.Equal("1", Go.Text("LevelNumber"));
        Assert.Equal("30", Go.Text("TargetScore"));
        Assert.True(Map_Manager.Instance.star3.gameObject.active);
        Player.Press("Close");
        Assert.False(Go.Shows("PlayPanel"));
        Player.Level(2);
        Assert.False(Map_Manager.Instance.star1.gameObject.active);
        // The camera height after a drag is saved as "Camera": a 300-pixel drag gives 3.
        Player.Drag(-300);
        Player.Level(1);
        Player.Press("Play");
        Assert.Equal("Game", Engine.sceneName);
        Assert.Equal(1, LevelsManager.Instance.LevelNumber);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal(3f, PlayerPrefs.GetFloat("Camera"), 3);
    }

    [Fact]
    public void J4_DragScrollsTheMapWithinItsEndsAndReturnsThere()
    {
        Go.Map();
        Func<float> y = () => Camera.main.transform.position.y;
        // A 300-pixel drag in the negative direction lifts the camera 3 units; a very large drag
        // stops at 12 one way and 0 the other.
        Player.Drag(-300);
        Assert.Equal(3f, y(), 3);
        Player.Drag(-3000);
        Assert.Equal(12f, y(), 3);
        Player.Drag(3000);
        Assert.Equal(0f, y(), 3);
        Assert.Equal(-10f, Camera.main.transform.position.z);
        // From 0 this drag puts the camera at 5; leaving the game for the map returns it there,
        // because the saved height is read back.
        Player.Drag(-500);
        Player.Level(1);
        Player.Press("Play");
        Player.Space();
        Player.Press("Pause");
        Player.Press("Map");
        Assert.Equal(5f, y(), 3);
    }

    [Fact]
    public void J5_SettingsToggleRateUsAndGoToStart()
    {
        Go.Map();
        Player.Press("Settings");
        Assert.True(Go.Shows("SettingsPanel"));
        Player.Press("Settings");
        Assert.False(Go.Shows("SettingsPanel"));
        Player.Press("Settings");
        Player.Press("RateUs");
        Assert.EndsWith("?id=" + Application.bundleIdentifier, Application.openedURL);
        Player.Press("Start");
        Assert.Equal("Start", Engine.sceneName);
    }

    [Fact]
    public void J6_BoostersAreBoughtAndRefunded()
    {
        Go.Map(26);
        Player.Level(1);
        // The Limits button saves under the key "Limit"; the other two buttons save under their
        // own names.
        foreach (var (button, key) in new[] { ("Fireball", "Fireball"), ("Paddle", "Paddle"), ("Limits", "Limit") })
        {
            Player.Press(button);
            Assert.Equal(1, PlayerPrefs.GetInt(key));
            Assert.True(Player.Find(button).transform.GetChild(0).gameObject.active);
        }
        // Buying all three boosters spends the 26 gold set by Go.Map.
        Assert.Equal(0, PlayerPrefs.GetInt("Gold"));
        // Pressing a bought booster again takes it back: 12 gold is refunded, its key returns to 0
        // and its check mark hides.
        Player.Press("Fireball");
        Assert.Equal(12, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(0, PlayerPrefs.GetInt("Fireball"));
        Assert.False(Player.Find("Fireball").transform.GetChild(0).gameObject.active);
        // With gold at 0 the refund path must not open the store panel.
        Assert.False(Go.Shows("StorePanel"));
    }

    [Fact]
    public void J7_GoldStoreShowsPricesAndOnlyAPaidPurchaseAddsGold()
    {
        Go.Map();
        Player.Press("GoldStore");
        Assert.True(Go.Shows("StorePanel"));
        Assert.Equal(UnityIAP.Instance.GetPrice("gold39"), Player.Find("Buy39").GetComponentInChildren<Text>().text);
        Assert.NotEqual(UnityIAP.Instance.GetPrice("gold39"), UnityIAP.Instance.GetPrice("gold720"));
        // Before the store is initialized a purchase does nothing, so gold stays at 0.
        Player.Press("Buy39");
        Assert.Equal("0", Go.Text("Gold"));
        // Giving UnityIAP a PayingStore makes the second press go through ProcessPurchase and add
        // 39 gold.
        UnityIAP.Instance.OnInitialized(new PayingStore(), null);
        Player.Press("Buy39");
        Assert.Equal("39", Go.Text("Gold"));
        Player.Press("CloseStore");
        Assert.False(Go.Shows("StorePanel"));
    }

    [Fact]
    public void J8_LevelFileBecomesBricksHudAndBoosters()
    {
        Go.Game(1, () => { PlayerPrefs.SetInt("Paddle", 1); PlayerPrefs.SetInt("Fireball", 1); PlayerPrefs.SetInt("Limit", 1); });
        var bricks = GameObject.FindGameObjectsWithTag("Brick").Select(b => b.GetComponent<Block_Script>()).ToArray();
        // Bricks come out of the level file in this order; only the block type is left out of
        // bricksNumber.
        Assert.Equal("blue green white purple block bronze", string.Join(" ", bricks.Select(b => b.CurrentType)));
        Assert.Equal(5, GameManager.Instance.bricksNumber);
        // The Limit booster adds 5 to the level's limit of 30 and is spent when the level starts,
        // so its key reads 0 afterwards.
        Assert.Equal(new[] { "1", "35", "40" }, new[] { Go.Text("Level"), Go.Text("Limit"), Go.Text("Target") });
        // The score bar runs to 120, which J15 shows is enough for three stars.
        Assert.Equal(120, Player.Find("ScoreBar").GetComponent<Slider>().maxValue);
        Assert.Equal(0.72f, Go.Paddle.transform.localScale.x, 3);
        Assert.True(Player.Ball.GetComponent<BallScript>().fireBall.active);
        // Fireball turns every brick except blocks into a trigger, so the ball passes through what
        // it breaks.
        Assert.All(bricks, b => Assert.Equal(b.CurrentType != Block_Script.TypeBrick.block, b.GetComponent<BoxCollider2D>().isTrigger));
        Assert.Equal(0, PlayerPrefs.GetInt("Limit"));
        // Reloading the game scene keeps the current level at 1 rather than falling back to a
        // default.
        Engine.Begin("Game");
        Player.Frames(1);
        Assert.Equal(1, LevelsManager.Instance.LevelNumber);
    }

    [Fact]
    public void J9_BallLeavesOnSpaceThePaddleSteersAndBoostersEnd()
    {
        Go.Game(1, () => { PlayerPrefs.SetInt("Paddle", 1); PlayerPrefs.SetInt("Fireball", 1); });
        var ball = Player.Ball;
        // The right edge of the screen moves the paddle to x 2.2, and the ball follows while it
        // still sits on the paddle.
        Player.Mouse(Screen.width);
        Assert.Equal(2.2f, Go.Paddle.transform.position.x, 3);
        Assert.Equal(2.2f, ball.transform.position.x, 3);
        // Space starts play and detaches the ball from the paddle.
        Player.Space();
        Assert.Equal(GameManager.GameState.Playing, GameManager.Instance.CurrentGameState);
        Assert.True(ball.transform.parent == null);
        Player.Mouse(Screen.width / 2);
        // One key axis held for 0.2 seconds moves the paddle right of centre.
        Player.Keys(1, 0.2f);
        Assert.True(Go.Paddle.transform.position.x > 0);
        // By 10.5 seconds the fireball has ended and bricks are solid again, but the wider paddle
        // still lasts; 15 seconds more returns it to 0.6.
        Player.Wait(10.5f);
        Assert.False(ball.GetComponent<BallScript>().fireBall.active);
        Assert.False(Player.Brick(1, 4).GetComponent<BoxCollider2D>().isTrigger);
        Assert.Equal(0.72f, Go.Paddle.transform.localScale.x, 3);
        Player.Wait(15);
        Assert.Equal(0.6f, Go.Paddle.transform.localScale.x, 3);
    }

    [Fact]
    public void J10_ColourBricksBreakAndTheHudFollows()
    {
        Go.Game(1);
        Player.Space();
        // Each colour brick is worth 20 and shows that value as a floating TextMesh, so two hits
        // leave 3 of 5 bricks and a score of 40.
        Go.Hit(1, 4);
        Go.Hit(1, 5);
        Assert.True(Player.Brick(1, 4) == null);
        Assert.Equal(3, GameManager.Instance.bricksNumber);
        Assert.Equal(new[] { "20", "20" }, Engine.Scene().Select(g => g.GetComponent<TextMesh>()).Where(t => t != null).Select(t => t.text));
        Assert.Equal("40", Go.Text("Score"));
        Assert.Equal(40, Player.Find("ScoreBar").GetComponent<Slider>().value);
        Assert.False(Go.Shows("Star1"));
        // The shown target stays at 40 until the first star is reached on the third hit, then
        // moves to 80.
        Assert.Equal("40", Go.Text("Target"));
        Go.Hit(1, 6);
        Assert.True(Go.Shows("Star1"));
        Assert.Equal("80", Go.Text("Target"));
    }

    [Fact]
    public void J11_PaddleReaimsTheBallAndCostsALimit()
    {
        Go.Game(1);
        Player.Space();
        // The ball is placed 1 right and 0.5 above the paddle; the new velocity points the same
        // way at speed 5: (1, 0.5) normalized is (0.894, 0.447), times 5 gives (4.47, 2.24).
        Player.Ball.transform.position = Go.Paddle.transform.position + new Vector3(1, 0.5f);
        Player.Contact(Player.Ball, Go.Paddle);
        var velocity = Player.Ball.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(4.47f, velocity.x, 2);
        Assert.Equal(2.24f, velocity.y, 2);
        // Every paddle touch costs one from the limit, 30 down to 29.
        Assert.Equal("29", Go.Text("Limit"));
    }

    [Fact]
    public void J12_BonusesFallAndActWhenCaught()
    {
        Go.Game(1);
        Player.Space();
        // Seed 14 makes the brick drop a Star bonus.
        UnityEngine.Random.InitState(14);
        Go.Hit(1, 4);
        var star = Player.Bonus("Star");
        var top = star.transform.position.y;
        Player.Wait(0.5f);
        Assert.True(star.transform.position.y < top);
        Player.Contact(Go.Paddle, star);
        Assert.True(star == null);
        var game = GameManager.Instance;
        // The brick gives 20 and the star 100, so 120; the super star then adds 200 for 320.
        Assert.Equal(120, game.Score);
        Go.Catch(game.BSuperStar);
        Assert.Equal(320, game.Score);
        Go.Catch(game.BLive);
        // A caught Live bonus raises the limit from 30 to 35.
        Assert.Equal(35, LevelsManager.Instance.LimitLevel);
        Go.Catch(game.BFireball);
        Assert.True(Player.Ball.GetComponent<BallScript>().fireBall.active);
        Assert.True(Player.Brick(1, 5).GetComponent<BoxCollider2D>().isTrigger);
        Go.Catch(game.BScale);
        Assert.Equal(0.72f, Go.Paddle.transform.localScale.x, 3);
        Player.Wait(18);
        Assert.Equal(0.6f, Go.Paddle.transform.localScale.x, 3);
        // A bonus that reaches the floor is destroyed without acting.
        Player.Contact((GameObject)UnityEngine.Object.Instantiate(game.BStar, Vector3.zero, Quaternion.identity), Go.Floor);
        Assert.Null(Player.Bonus("Star"));
        UnityEngine.Object.Instantiate(game.BLive, Vector3.zero, Quaternion.identity);
        // Losing the ball removes any bonus still in play.
        Player.Contact(Player.Ball, Go.Floor);
        Assert.Null(Player.Bonus("Live"));
    }

    [Fact]
    public void J13_LastBallLostShowsTheLosePanel()
    {
        Go.Game(1);
        Player.Space();
        // Seed 29 makes the brick release an extra ball, so two are tagged Ball.
        UnityEngine.Random.InitState(29);
        Go.Hit(1, 4);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Ball").Length);
        Player.Contact(Player.Ball, Go.Floor);
        // Losing one of two balls keeps play going; only the last ball ends the level.
        Assert.Equal(GameManager.GameState.Playing, GameManager.Instance.CurrentGameState);
        Player.Contact(Player.Ball, Go.Floor);
        Assert.Equal(GameManager.GameState.Lose, GameManager.Instance.CurrentGameState);
        Assert.True(Go.Shows("LosePanel"));
        Assert.Equal(new[] { "1", "20", "40", "4  / 5" }, new[] { "LoseLevel", "LoseScore", "LoseTarget", "LoseBricks" }.Select(Go.Text));
        // The reward button is offered on the first loss.
        Assert.True(Go.Shows("Reward"));
    }

    [Fact]
    public void J14_RewardedVideoContinuesTheLevelOnce()
    {
        Go.Game(1);
        Player.Space();
        Player.Contact(Player.Ball, Go.Floor);
        // The advertisement counter is read before the press, so the check sees exactly one more
        // video.
        var videos = UnityEngine.Advertisements.Advertisement.shown;
        Player.Press("Reward");
        Assert.Equal(videos + 1, UnityEngine.Advertisements.Advertisement.shown);
        Assert.True(Go.Shows("RewardPanel") && !Go.Shows("LosePanel"));
        Player.Press("Again");
        Assert.Equal(GameManager.GameState.Again, GameManager.Instance.CurrentGameState);
        // Continuing after the video gives a limit of 33 and puts the ball back on the paddle,
        // waiting for a tap.
        Assert.Equal(33, LevelsManager.Instance.LimitLevel);
        Assert.True(Player.Ball.transform.parent == Go.Paddle.transform);
        Player.Tap();
        Assert.Equal(GameManager.GameState.Playing, GameManager.Instance.CurrentGameState);
        Player.Contact(Player.Ball, Go.Floor);
        // After the continue has been used, a second loss hides the reward button.
        Assert.True(Go.Shows("LosePanel") && !Go.Shows("Reward"));
        var levels = LevelsManager.Instance;
        Player.Press("Again");
        // Again on the lose panel reloads the scene: the old LevelsManager compares equal to null
        // once destroyed, and the new one starts with the full limit of 30.
        Assert.True(levels == null);
        Assert.Equal(30, LevelsManager.Instance.LimitLevel);
    }

    [Fact]
    public void J15_WinSavesStarsUnlocksAndCountsTheScoreUp()
    {
        Go.Game(1);
        Player.Space();
        Go.Win();
        Assert.Equal(GameManager.GameState.Won, GameManager.Instance.CurrentGameState);
        // Three stars save 4 for level 1; level 2 is unlocked with 1, gets its target of 25,
        // becomes the current level, and 1 gold is paid.
        Assert.Equal(4, PlayerPrefs.GetInt("1"));
        Assert.Equal(1, PlayerPrefs.GetInt("2"));
        Assert.Equal(1, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(25, PlayerPrefs.GetInt("TargetLevel2"));
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        // The win score counts up over time, so the panel only shows the final 130 and all three
        // stars after four seconds.
        Player.Wait(4);
        Assert.Equal("130", Go.Text("WinScore"));
        Assert.True(Go.Shows("WinStar1") && Go.Shows("WinStar2") && Go.Shows("WinStar3"));
    }

    [Fact]
    public void J16_NextLevelShowsAnInterstitialAtRandomAndMapReturns()
    {
        Go.Game(1);
        Player.Space();
        Go.Win();
        var shown = admob.Admob.Instance().interstitialsShown;
        // Seed 14 makes the random check on Next show an interstitial.
        UnityEngine.Random.InitState(14);
        Player.Press("Next");
        Assert.Equal(shown + 1, admob.Admob.Instance().interstitialsShown);
        Assert.Equal(2, LevelsManager.Instance.LevelNumber);
        Player.Space();
        Player.Press("Pause");
        Player.Press("Map");
        Assert.Equal("Map", Engine.sceneName);
    }

    [Fact]
    public void J17_PauseHoldsTheBallUntilContinued()
    {
        Go.Game(1);
        // Pause does nothing before the ball is launched.
        Player.Press("Pause");
        Assert.False(Go.Shows("PausePanel"));
        Player.Space();
        Player.Press("Pause");
        Assert.True(Go.Shows("PausePanel"));
        var held = Player.Ball.transform.position;
        Player.Wait(1);
        Assert.Equal(held, Player.Ball.transform.position);
        // A second Pause press resumes play, as Continue does.
        Player.Press("Pause");
        Assert.Equal(GameManager.GameState.Playing, GameManager.Instance.CurrentGameState);
        Player.Press("Pause");
        Player.Press("Continue");
        Assert.False(Go.Shows("PausePanel"));
        Assert.Equal(GameManager.GameState.Playing, GameManager.Instance.CurrentGameState);
    }

    [Fact]
    public void J18_SoundsPlayAndCanBeSwitchedOffAndOn()
    {
        Go.Game(1);
        Player.Space();
        // The played list is held by reference and grows with each sound, so Last is the newest.
        var played = SoundManager.Instance.source.played;
        Go.Hit(1, 4);
        Assert.Equal("Brick", played.Last());
        Go.Catch(GameManager.Instance.BStar);
        Assert.Equal("Bonus", played.Last());
        Player.Contact(Player.Ball, Go.Paddle);
        Assert.Equal("Paddle", played.Last());
        Player.Press("Pause");
        Assert.Equal("Button", played.Last());
        // A sound switched off in the pause panel is still recorded, but as muted; the map's
        // settings panel switches it the same way.
        Player.Press("SoundOff");
        Player.Press("Continue");
        Assert.Equal("Button (muted)", played.Last());
        Player.Press("Pause");
        Player.Press("SoundOn");
        Player.Press("Map");
        Assert.Equal("Button", played.Last());
        Player.Press("Settings");
        Player.Press("SoundOff");
        Player.Press("Settings");
        Assert.Equal("Button (muted)", played.Last());
        Player.Press("Settings");
        Player.Press("SoundOn");
        Player.Press("Settings");
        Assert.Equal("Button", played.Last());
    }

    [Fact]
    public void J19_AdsShowWhenLoadedAndNoAdsStopsThem()
    {
        Go.Game(1);
        var ads = admob.Admob.Instance();
        // Entering a level shows the banner.
        Assert.True(ads.bannerShown);
        var shown = ads.interstitialsShown;
        AdManager.Instance.ShowVideo();
        // Two calls in a row show only one interstitial, and one is ready again afterwards.
        AdManager.Instance.ShowVideo();
        Assert.Equal(shown + 1, ads.interstitialsShown);
        Assert.True(ads.isInterstitialReady());
        var rewarded = ads.rewardedShown;
        AdManager.Instance.ShowReward();
        Assert.Equal(rewarded + 1, ads.rewardedShown);
        // The rewarded video is not ready straight after being shown, but the next check finds one
        // loaded.
        Assert.False(AdManager.Instance.isRewardedReady());
        Assert.True(AdManager.Instance.isRewardedReady());
        Player.Space();
        // Seed 0 keeps the way back to the map from showing an interstitial, so the count below
        // stays fixed.
        UnityEngine.Random.InitState(0);
        Player.Press("Pause");
        Player.Press("Map");
        Assert.False(ads.bannerShown);
        // Once NoAds is saved, banner and video calls show nothing.
        PlayerPrefs.SetInt("NoAds", 1);
        AdManager.Instance.ShowBanner();
        AdManager.Instance.ShowVideo();
        Assert.False(ads.bannerShown);
        Assert.Equal(shown + 1, ads.interstitialsShown);
    }

    [Fact]
    public void J20_LevelCountIsTheNumberOfLevelFiles()
    {
        Go.Game(1);
        // The maximum matches the three levels placed on the map in J2.
        Assert.Equal(3, LevelsManager.Instance.GetMaxLevel());
    }
}
