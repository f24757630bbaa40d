/*
 * Checks brick grading and scoring, the move limit and its reward, star and gold saving, winning
 * the last level, boosters bought without enough gold, and locked levels. Each test starts from
 * Go.Game or Go.Map, sometimes with a callback that seeds PlayerPrefs, then acts through Player
 * and asserts on GameManager, LevelsManager, PlayerPrefs and the UI.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests
{
    /// <summary>
    /// Reads CurrentType from the Block_Script on the brick at that row and column, so use it only
    /// on bricks the test expects to still exist.
    /// </summary>
    static Block_Script.TypeBrick Type(int row, int col) => Player.Brick(row, col).GetComponent<Block_Script>().CurrentType;

    [Fact]
    public void BrickGradesScoreDownToAColourAndBlocksStay()
    {
        Go.Game(3);
        Player.Space();
        var game = GameManager.Instance;
        var bricks = game.bricksNumber;
        // Each hit lowers the brick one grade and adds to the score: 100, then 50 more to 150,
        // then 30 more to 180.
        foreach (var (type, score) in new[] { (Block_Script.TypeBrick.silver, 100), (Block_Script.TypeBrick.bronze, 150), (Block_Script.TypeBrick.other, 180) })
        {
            Go.Hit(2, 4);
            Assert.Equal(type, Type(2, 4));
            Assert.Equal(score, game.Score);
        }
        // The fourth hit removes the brick and adds the last 20, giving 200 points and one brick
        // fewer.
        Go.Hit(2, 4);
        Assert.True(Player.Brick(2, 4) == null);
        Assert.Equal(200, game.Score);
        Assert.Equal(bricks - 1, game.bricksNumber);
        Go.Hit(2, 6);
        Go.Hit(2, 6);
        Player.Contact(Player.Ball, Go.Paddle);
        Go.Hit(2, 6);
        Go.Hit(2, 6);
        // Four hits on (2,6), with a paddle contact in between, end at the block grade and leave
        // the score at 200.
        Assert.Equal(Block_Script.TypeBrick.block, Type(2, 6));
        Assert.Equal(200, game.Score);
        Assert.False(Player.Brick(2, 6).GetComponent<BoxCollider2D>().isTrigger);
        // Hitting a block turns its collider into a trigger, the ball moves up and right, and
        // after half a second the collider is solid again.
        Go.Hit(2, 6);
        Assert.True(Player.Brick(2, 6).GetComponent<BoxCollider2D>().isTrigger);
        var velocity = Player.Ball.GetComponent<Rigidbody2D>().velocity;
        Assert.True(velocity.x > 0 && velocity.y > 0);
        Player.Wait(0.5f);
        Assert.False(Player.Brick(2, 6).GetComponent<BoxCollider2D>().isTrigger);
    }

    [Fact]
    public void LimitRunningOutLosesAndARewardGivesThreeFromZero()
    {
        Go.Game(1);
        Player.Space();
        // Thirty-one paddle contacts take level 1's limit to zero, which loses the game and
        // removes the ball.
        for (int i = 0; i <= 30; i++) Player.Contact(Player.Ball, Go.Paddle);
        Assert.Equal(GameManager.GameState.Lose, GameManager.Instance.CurrentGameState);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Ball"));
        Assert.True(Go.Shows("LosePanel"));
        Assert.Equal("0", Go.Text("Limit"));
        // After a loss, Reward then Again restarts with a limit of 3.
        Player.Press("Reward");
        Player.Press("Again");
        Assert.Equal(3, LevelsManager.Instance.LimitLevel);
    }

    [Fact]
    public void SaveLevelRaisesStarsOnlyWhenBeatenAndGivesGoldOnce()
    {
        Go.Game(1, () => { PlayerPrefs.SetInt("1", 3); PlayerPrefs.SetInt("2", 1); });
        Player.Space();
        // Beating level 1 raises its stored stars from 3 to 4 and, with these presets, adds no
        // gold.
        Go.Win();
        Assert.Equal(4, PlayerPrefs.GetInt("1"));
        Assert.Equal(0, PlayerPrefs.GetInt("Gold"));

        Go.Game(2, () => PlayerPrefs.SetInt("2", 4));
        Player.Space();
        // Two stars earned against a stored 4 leave the saved value at 4.
        Go.Win();
        Assert.Equal(2, LevelsManager.Instance.GetStarsLevel());
        Assert.Equal(4, PlayerPrefs.GetInt("2"));
    }

    [Fact]
    public void LastLevelWonKeepsTheCurrentLevel()
    {
        Go.Game(3);
        Player.Space();
        // Winning level 3 keeps CurrentLevel at 3 instead of moving on.
        Go.Win();
        Assert.Equal(GameManager.GameState.Won, GameManager.Instance.CurrentGameState);
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel"));
    }

    [Fact]
    public void BoosterWithTooLittleGoldOpensTheStore()
    {
        Go.Map(3);
        Player.Level(1);
        // With 3 gold the booster is not bought: the store opens, gold and the Paddle count stay
        // the same, and the button's first child stays inactive.
        Player.Press("Paddle");
        Assert.True(Go.Shows("StorePanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("Paddle"));
        Assert.Equal(3, PlayerPrefs.GetInt("Gold"));
        Assert.False(Player.Find("Paddle").transform.GetChild(0).gameObject.active);
    }

    [Fact]
    public void LockedLevelShowsTheLockAndItsButtonDoesNothing()
    {
        Go.Map();
        var locked = Go.Levels[1];
        Assert.Equal("lock", locked.GetComponent<UnityEngine.UI.Image>().sprite.name);
        // A locked level shows no number and no empty stars, and pressing it opens no play panel.
        Assert.Equal("", locked.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.False(locked.star1Empty.gameObject.active);
        Player.Level(2);
        Assert.False(Go.Shows("PlayPanel"));
    }
}
