/*
 * Runs the in-game HUD and the end-of-level screens. Init copies the level number, LimitLevel and
 * three star thresholds from LevelsManager. FixedUpdate then polls GameManager's state and score
 * every physics step to update the score bar and stars, and opens the lose or win canvas once.
 * Button handlers pause, retry, go to the next level or return to the map, sometimes showing a
 * video through AdManager. After a loss, a finished rewarded ad from UnityAds can buy a retry that
 * raises LimitLevel by 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class UiManager : MonoBehaviour
{
	public Slider SliderBar;
	public Text limit;
	public Text score;
    public Text level;
    public Text target;
    public Text levelTextLose;
    public Image BarImage;
    public Image star1;
    public Image star2;
    public Image star3;
    public GameObject winCanvas;
    public GameObject loseCanvas;
    public GameObject pauseCanvas;
    public GameObject rewardCanvas;
    public GameObject IAPStore;
    public Image winStar1;
    public Image winStar2;
    public Image winStar3;
    public Text winScore;
    public Text loseScore;
    public Text loseTarget;
    public Text loseBricks;
    public Button RewardButton;

    private int targetstar1;
    private int targetstar2;
    private int targetstar3;
    /// <summary>
    /// Set once a rewarded retry is granted. It lasts until the scene reloads, so the reward is
    /// offered at most once per attempt.
    /// </summary>
    private bool watchRewarded;
    public GameObject FbV;
    public GameObject PV;
    public GameObject LV;

    void Awake() {
        if (AdManager.Instance != null) {
            AdManager.Instance.ShowBanner();
        }
        StartCoroutine(Init(0));
        print(level);
    }
    IEnumerator Init(float waitTime) {
        
        // Even with 0 seconds, this yield moves the LevelsManager reads out of Awake into a later
        // frame.
        yield return new WaitForSeconds(waitTime);
        level.text = LevelsManager.Instance.LevelNumber.ToString();
        limit.text = LevelsManager.Instance.LimitLevel.ToString();
        targetstar1 = LevelsManager.Instance.TargetStar1;
        targetstar2 = LevelsManager.Instance.TargetStar2;
        targetstar3 = LevelsManager.Instance.TargetStar3;
        
     
        target.text = targetstar1.ToString();
        // The bar fills from 0 up to the three-star threshold.
        SliderBar.maxValue = targetstar3;
    }
    void FixedUpdate()
    {
        // Requiring the reward, lose and store canvases all to be closed does two things. It stops
        // this branch reopening the lose screen every step, and it keeps the lose screen from
        // covering the reward screen while an ad is shown.
        if (GameManager.Instance.CurrentGameState == GameManager.GameState.Lose&&!rewardCanvas.active&&!loseCanvas.active&&!IAPStore.active)
        {
            loseCanvas.gameObject.SetActive(true);
            loseCanvas.gameObject.GetComponent<Animator>().SetBool("playCanvas",true);
            levelTextLose.text = level.text;
            loseScore.text = GameManager.Instance.Score.ToString();
            loseTarget.text = targetstar1.ToString();
            loseBricks.text = GameManager.Instance.bricksNumber.ToString()+"  / "+GameManager.Instance.startBricks.ToString();
            if (UnityAds.Instance!=null) {
                if (!watchRewarded) {
                    
                    // The reward button appears only when an ad is ready and no reward has been
                    // used in this scene.
                    RewardButton.gameObject.SetActive(UnityAds.Instance.IsAdReady());

                }

            }
        }
        // Checking that the win canvas is still inactive makes the score count-up start only once.
        if (GameManager.Instance.CurrentGameState == GameManager.GameState.Won && winCanvas.gameObject.active == false)
        {  
          StartCoroutine(   ScoreRun(0.03f));
            winCanvas.gameObject.SetActive(true);
            winCanvas.gameObject.GetComponent<Animator>().SetBool("playCanvas", true);
            
        }
        // A negative LimitLevel is not displayed; the text keeps its last value.
        if (LevelsManager.Instance.LimitLevel >= 0)
        {
            limit.text = LevelsManager.Instance.LimitLevel.ToString();
            
        }
        int score = GameManager.Instance.Score;
        this.score.text =score.ToString();
        SliderBar.value = score;
        // The tests are strict and nested. With targets 100, 200, 300 and a score of 250, star1
        // and star2 show and the target text moves to 300. Stars are only switched on here, never
        // off.
        if (score >targetstar1) {
            star1.gameObject.SetActive(true);
            target.text = targetstar2.ToString();
            if (score>targetstar2)
            {
                star2.gameObject.SetActive(true);
                target.text = targetstar3.ToString();
                if (score>targetstar3)
                {
                    star3.gameObject.SetActive(true);
                }
            }
        }
        // If the level number still reads "0", it falls back to the saved CurrentLevel.
        if (level.text =="0") {
            level.text = PlayerPrefs.GetInt("CurrentLevel").ToString();
        }
    }

    IEnumerator ScoreRun(float time) {
        winScore.text = 0.ToString();
        yield return new WaitForSeconds(0.5f);
        // The step is about 3% of the score, so the count-up takes roughly 34 ticks of `time`
        // each. For a score of 250 the step is 7, i runs 0, 7, … 245, and the line after the loop
        // sets the exact 250. Any score below 34 steps by 1.
        int increase_I = Mathf.Max(1, Mathf.FloorToInt(GameManager.Instance.Score * 0.03f));
        bool star1sound = false;
        bool star2sound = false;
        bool star3sound = false;
        for (int i = 0; i <= GameManager.Instance.Score; i += increase_I) {
            yield return new WaitForSeconds(time);
            winScore.text = i.ToString();
            // Here a star lights when the count reaches its threshold or passes it. Each flag
            // makes sure a star plays its sound only once.
            if (i >= targetstar1 &&!star1sound)
            {
                star1sound = true;
                winStar1.gameObject.SetActive(true);
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.BrickSound();
                }
            }
            if (i >= targetstar2&&!star2sound)
            {
                star2sound = true;
                winStar2.gameObject.SetActive(true);
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.BrickSound();
                }
            }
            if (i >= targetstar3&&!star3sound)
            {
                star3sound = true;
                winStar3.gameObject.SetActive(true);
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.BrickSound();
                }
            }
        }
        winScore.text = GameManager.Instance.Score.ToString();
    
    }
    public void ShowPause() {
        // Integer RandomRange(0, 2) returns 0 or 1, so a video is requested on about half of all
        // pause presses, both opening and closing.
        if (UnityEngine.Random.RandomRange(0, 2) == 0&&AdManager.Instance!=null) {
            AdManager.Instance.ShowVideo();
        }
       
        // Presses during Prepare are ignored; otherwise the state flips between Pause and Playing
        // along with the canvas.
        if (GameManager.Instance.CurrentGameState != GameManager.GameState.Prepare)
        {
            if (pauseCanvas.gameObject.active == false)
            {
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.PlaySound();
                }
                pauseCanvas.gameObject.SetActive(true);
                pauseCanvas.gameObject.GetComponent<Animator>().SetBool("playCanvas", true);
                GameManager.Instance.CurrentGameState = GameManager.GameState.Pause;
             
            }
            else
            {
                pauseCanvas.gameObject.SetActive(false);
               
                GameManager.Instance.CurrentGameState = GameManager.GameState.Playing;
                
                if (SoundManager.Instance != null)
                {
                    SoundManager.Instance.PlaySound();
                }
            }
        }

    }
    public void ShowRewarded() {
        Debug.Log (" adlog Clicked Rewarded");
        RewardButton.gameObject.SetActive(false);
        loseCanvas.SetActive(false);
        rewardCanvas.SetActive(true);
        // The ad's outcome arrives later through UnityAds.Result, which AgainLevel reads.
        UnityAds.Instance.ShowVideo();
    }
    public void ContinueGame() {
        if (SoundManager.Instance != null) {
            SoundManager.Instance.PlaySound();
        }
        pauseCanvas.gameObject.SetActive(false);
        GameManager.Instance.CurrentGameState = GameManager.GameState.Playing;
    }
    public void SoundOff() {
        if (SoundManager.Instance != null) {
            SoundManager.Instance.SoundOFF();
        }
    }
    public void SoundOn() {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.SoundOn();
        }
    }
    public void AgainLevel()
    {
        if (rewardCanvas.active)
        {
            rewardCanvas.SetActive(false);
        }
        if (loseCanvas.active)
        {
            loseCanvas.SetActive(false);
        }
        if (UnityAds.Instance!=null) {
            // A finished rewarded ad that has not been used yet grants a retry in place. Ball and
            // paddle are reset, and a negative LimitLevel is raised to 0 before 3 is added, so -2
            // becomes 3. Result is cleared so the same view cannot be spent twice, and return
            // skips the scene reload.
            if (UnityAds.Instance.Result && !watchRewarded)
            {
                GameManager.Instance.RestBallPaddle();
                if (LevelsManager.Instance.LimitLevel<0)
                {
                    LevelsManager.Instance.LimitLevel = 0;
                }
                LevelsManager.Instance.LimitLevel += 3;
                
                UnityAds.Instance.Result = false;
                watchRewarded = true;
                return;
            }
        }
        
        // Otherwise there is a 1-in-4 chance of a video, then the Game scene reloads, which also
        // starts a fresh watchRewarded.
        if (UnityEngine.Random.RandomRange(0, 4) == 0 && AdManager.Instance != null)
        {
            AdManager.Instance.ShowVideo();
        }
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound();
        }
        Application.LoadLevel("Game");



    }
    public void NextLevel() {
        // There is a 1-in-3 chance of a video before the Game scene loads.
        if (UnityEngine.Random.RandomRange(0, 3) == 0 && AdManager.Instance != null)
        {
            AdManager.Instance.ShowVideo();
        }
        if (SoundManager.Instance != null) { 
        SoundManager.Instance.PlaySound();
        }

        Application.LoadLevel("Game");
    }
    public void GoMap() {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound();
        }
        // Loading Map lets MapCamera restore the scroll height that PlayGame saved.
        Application.LoadLevel("Map");
    }
}
