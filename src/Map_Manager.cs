/*
 * Drives the level-select map. On Start it numbers the placed level buttons, then clones them
 * upward in rows until maxLevel levels exist. Its button handlers open a play panel that shows the
 * chosen level's target score and earned stars. Progress is stored in PlayerPrefs under the level
 * number as text, with "TargetLevel" plus the number for the target. "CurrentLevel" and "Camera"
 * are written before the "Game" scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Map_Manager : MonoBehaviour {
    public static Map_Manager Instance {get;set;}
	public Button[] LevelsButtons;
    public Sprite star;
    public Sprite lockLevel;
	public Sprite levelUnlock;
    public Text targetScore;
    public Text levelText;
    public Image star1;
    public Image star2;
    public Image star3;
    public GameObject playPanel;
    public GameObject settings;
    public GameObject allLevels;
    private int currentLevel;
    public Text Gold;
    public int DuplicateTimes;
    /// <summary>
    /// Start uses this as a countdown of levels still to number, so after Start it no longer holds
    /// the configured maximum.
    /// </summary>
    public int maxLevel;
    public float DistanceBetweenBtn;


    // Use this for initialization
    void Start () {
        if (Instance !=null) {
            return;
        }
        Instance = this;

        if (AdManager.Instance != null) {
            AdManager.Instance.HideBanner();
        }       
        // On first run, level 1 gets a stored value of 1, which OnClickLevels shows as zero stars.
        // Only level 1 gets a default target, 30; any other missing target reads as 0.
        if (PlayerPrefs.GetInt("1") == 0) {
            PlayerPrefs.SetInt("1", 1);
        }
        if (PlayerPrefs.GetInt("TargetLevel1") == 0) {
            PlayerPrefs.SetInt("TargetLevel1", 30);
        }
        for (int i = 0; i <LevelsButtons.Length; i++) {
            LevelsButtons[i].GetComponent<Level>().SetLevel(i+1);
            maxLevel--;
        }

        // Cloned buttons continue the numbering after the originals. Example: 10 buttons, maxLevel
        // 25 and DuplicateTimes 3. The first loop numbers 1–10 and leaves 15. Row i=1 clones
        // levels 11–20, raised by DistanceBetweenBtn. Row i=2 clones 21–25, raised by twice that,
        // and stops when the count reaches 0.
        int j = LevelsButtons.Length+1;
        for (int i = 1; i <DuplicateTimes; i++) {
            if (maxLevel<1) {
                break;
            }
            for (int a = 0; a < LevelsButtons.Length; a++) {
                if (maxLevel<1) {
                    break;
                }
                Vector3 pos = LevelsButtons[a].transform.position;
                pos.y +=  DistanceBetweenBtn* i;
                GameObject clone = Instantiate(LevelsButtons[a].gameObject, pos, Quaternion.identity) as GameObject;
                clone.GetComponent<Level>().SetLevel(j++);
                // The clone is parented under allLevels so it moves with the map content. Local
                // scale is copied after reparenting because SetParent keeps world scale and may
                // change the local value.
                clone.transform.SetParent(allLevels.gameObject.transform);
                clone.transform.localScale = LevelsButtons[a].transform.localScale;
                maxLevel--;
            }
        }
	}
	
	public Sprite GetLockSprite () {
       return  lockLevel;
	}

    public void OnClickLevels(GameObject level) {
        if (SoundManager.Instance != null) {
            SoundManager.Instance.PlaySound();
        }
       // The level number comes from the Level component that Start set on this button or clone.
       currentLevel = level.GetComponent<Level>().LevelNumber ;      
       playPanel.gameObject.SetActive(true);
       playPanel.GetComponent<Animator>().SetBool("playCanvas",true);
       levelText.text =currentLevel.ToString();
        targetScore.text = PlayerPrefs.GetInt("TargetLevel"+currentLevel.ToString()).ToString();
        int score  =  PlayerPrefs.GetInt(currentLevel.ToString());
        // The stored value is stars plus one: below 2 shows none, 2 shows one, 3 shows two and 4
        // shows three. A higher value matches no branch and leaves the stars as the previous click
        // set them.
        if (score < 2)
        {
            star1.gameObject.SetActive(false);
            star2.gameObject.SetActive(false);
            star3.gameObject.SetActive(false);
        }
	  if (score ==2)
	  {
		   star1.gameObject.SetActive(true);
           star2.gameObject.SetActive(false);
           star3.gameObject.SetActive(false);
	  }
	   if (score ==3)
	  {
		   star1.gameObject.SetActive(true);
           star2.gameObject.SetActive(true);
           star3.gameObject.SetActive(false);
	  }
        if (score == 4)
        {
            star1.gameObject.SetActive(true);
            star2.gameObject.SetActive(true);
            star3.gameObject.SetActive(true);
        }
        PlayerPrefs.SetInt("CurrentLevel",currentLevel);
    }
    void Update() {
        // Refreshed every frame, so gold earned elsewhere shows without any notification.
        Gold.text = PlayerPrefs.GetInt("Gold").ToString();
    }
    public void ClosePlay() {
        playPanel.gameObject.SetActive(false);
        if (SoundManager.Instance != null) {
            SoundManager.Instance.PlaySound();
        }
    }
 

    public void ShowCloseSettings() {
        if (SoundManager.Instance != null) {
            SoundManager.Instance.PlaySound();
        }
        // Flips the settings panel between shown and hidden on each press.
        if (settings.gameObject.active)
        {
            settings.gameObject.SetActive(false);

        }
        else
        {
            settings.gameObject.SetActive(true);
           
        }
    }
    public void SoundOff() {
        if (SoundManager.Instance != null) {
            SoundManager.Instance.SoundOFF();
        }
    }
    /// <summary>
    /// The click sound plays first, then sound is switched on.
    /// </summary>
    public void SoundOn() {
        if (SoundManager.Instance != null) {
            SoundManager.Instance.PlaySound();
        }
        if (SoundManager.Instance != null) {
            SoundManager.Instance.SoundOn();
        }
    }
    public void GoToStart() {
        Application.LoadLevel("Start");
        if (SoundManager.Instance != null) {
            SoundManager.Instance.PlaySound();
            
        }
    }
    public void PlayGame() {
        // Saves the map's scroll height so MapCamera.Awake can restore it when the map scene loads
        // again.
        PlayerPrefs.SetFloat("Camera", Camera.main.transform.position.y);
        if (SoundManager.Instance != null) {
            SoundManager.Instance.PlaySound();
        }
        PlayerPrefs.SetInt("CurrentLevel", currentLevel);
        Application.LoadLevel("Game");
    }
    public void RateUs() {
        // The store page is opened only on Android or in the Windows editor; other platforms do
        // nothing.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id="+Application.bundleIdentifier );
        }

    }
}
