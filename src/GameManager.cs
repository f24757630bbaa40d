/*
 * Runs one round of a brick-breaking game. Start loads the saved current level through
 * LevelsManager, counts the bricks, applies boosts bought before the round (wider paddle, fire
 * ball, extra limit) and spawns a ball resting on the paddle. Update is a small state machine:
 * Start waits for Space or a finished touch to launch the ball, Playing checks for a win or for
 * LimitLevel running out, and Again waits for a new touch. BallCollider, PaddleCollider and
 * FloorCollider take the object something hit and change Score, bricksNumber, CountBalls and
 * LimitLevel. Timed boosts are undone later through Invoke calls to ChangeFireBalls and
 * ReturnPaddleScale.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Set by the first GameManager to run Start; LevelsManager reads Score through it.
	/// </summary>
	public static GameManager Instance { get; set; }
	
	public enum GameState
	{
		Start,
		Playing,
		Won,
		Lose,
		LostAllLives,
		Pause,
		Again,
		/// <summary>
		/// Prepare shares Start's value, so the Start case in Update also handles Prepare. Won,
		/// Lose, LostAllLives and Pause have no case in Update and do nothing there.
		/// </summary>
		Prepare = Start
	};

	public GameState CurrentGameState = GameState.Start;

	public GameObject ballInstance;
	public GameObject paddle;
	public GameObject ball;
	public GameObject BStar;
	public GameObject BSuperStar;
	public GameObject BFireball;
	public GameObject BScale;
    public GameObject BLive;
    public GameObject ScoreAnimation;

	public Sprite BBall;

	public int Score = 0;
	public int bricksNumber;
	public int startBricks;

	public int maxLevel;
	
	GameObject[] allBricks;

	/// <summary>
	/// Stops width boosts from stacking, because PaddleCollider only enlarges the paddle while this
	/// is false.
	/// </summary>
	bool paddleIsLarge = false;

	/// <summary>
	/// Balls in play: raised by the extra-ball bonus in ChanceToBounus and lowered by
	/// FloorCollider.
	/// </summary>
	public int CountBalls = 0;
	
	void Start () {
		// A second GameManager returns here and builds no level.
		if (Instance != null) {
			return;
		}

		Instance = this;
		
		CurrentGameState = GameState.Start;

		// GetInt returns 0 for a missing key, so a first launch starts at level 1 and stores it.
		int currLevel = PlayerPrefs.GetInt("CurrentLevel");
		if( currLevel == 0 ) {
			currLevel = 1;
			PlayerPrefs.SetInt("CurrentLevel", 1);
		}
		// Must come before reading SumBricks and before the Limit boost below, since LoadLevel
		// sets LimitLevel and CreateLevel counts the bricks.
		LevelsManager.Instance.GetLevel(currLevel);
		
		allBricks = GameObject.FindGameObjectsWithTag("Brick");
		
		bricksNumber = LevelsManager.Instance.SumBricks;
		startBricks = bricksNumber;
		CountBalls = 1;

		print (bricksNumber);

		if (PlayerPrefs.GetInt("Paddle") == 1) {
			PaddleLarge ();
		}
		
		CreateBall ();

		// Needs the ball from CreateBall. Turning bricks into triggers lets the fire ball pass
		// through them.
		if (PlayerPrefs.GetInt("Fireball") == 1) {
			ball.GetComponent<BallScript> ().SetFireBall (true);
			becomeBrickToTrigger( true );
		}

		// The Limit boost is used up at once: its key is cleared and five more paddle hits are
		// allowed.
		if (PlayerPrefs.GetInt("Limit") == 1) {
			PlayerPrefs.SetInt("Limit", 0);
			LevelsManager.Instance.LimitLevel += 5;
		}
	}
	
	void Update () {

		switch (CurrentGameState) {

		case GameState.Start:
			 
			if (Input.GetKeyDown (KeyCode.Space)) {
				ball.GetComponent<BallScript> ().StartBall ();
				// Switching off kinematic hands the ball to physics, and unparenting stops the
				// paddle from carrying it.
				ball.GetComponent<Rigidbody2D> ().isKinematic = false;
				ball.transform.SetParent (null);
				CurrentGameState = GameState.Playing;

				// Boost keys are cleared on launch so each purchase lasts one round; the fire
				// effect ends after 10 seconds and the wide paddle after 25.
				if( PlayerPrefs.GetInt("Fireball") == 1) {
					PlayerPrefs.SetInt ("Fireball", 0);
					Invoke("ChangeFireBalls", 10.0f );
				}

				if( PlayerPrefs.GetInt("Paddle") == 1) {
					PlayerPrefs.SetInt ("Paddle", 0);
					Invoke ("ReturnPaddleScale", 25.0f);
				}
			}
			if( Input.touchCount > 0 )
			{
				Touch t = Input.GetTouch(0);
				// A touch launches on release, while Again reacts to Began, so a touch that starts
				// in Again switches to Start and its release then launches the ball.
				if( t.phase == TouchPhase.Ended )
				{
					ball.GetComponent<BallScript> ().StartBall ();
					ball.GetComponent<Rigidbody2D> ().isKinematic = false;
					ball.transform.SetParent (null);
					CurrentGameState = GameState.Playing;
					Debug.Log ("is playing");

					if( PlayerPrefs.GetInt("Fireball") == 1) {
						PlayerPrefs.SetInt ("Fireball", 0);
						Invoke("ChangeFireBalls", 10.0f );
					}
					
					if( PlayerPrefs.GetInt("Paddle") == 1) {
						PlayerPrefs.SetInt ("Paddle", 0);
						Invoke ("ReturnPaddleScale", 25.0f);
					}
				}
			}
			break;

		case GameState.Playing :
			// Both checks run in the same frame; if they both hold, Lose is assigned second and
			// stays, though SaveLevel has already run.
			if (bricksNumber == 0) {		

				SaveLevel();

				CurrentGameState = GameState.Won;
			}
			// LimitLevel works as the number of paddle hits left; each Ball hit in PaddleCollider
			// lowers it, and going below zero ends the round.
			if( LevelsManager.Instance.LimitLevel < 0 ) {
				GameObject[] obj = GameObject.FindGameObjectsWithTag("Ball");
				foreach(GameObject o in obj)
				{
					Destroy( o );
				}
				CurrentGameState = GameState.Lose;
			}
			break;

		case GameState.Again:
			if( Input.touchCount > 0 )
			{
				Touch t = Input.GetTouch(0);
				if( t.phase == TouchPhase.Began )
				{
					CurrentGameState = GameState.Start;
				}
			}
			break;

		default :
			break;
		}
	}

	void CreateBall()
	{
		// The ball appears 0.25 units above the paddle and is its child, so it follows the paddle
		// until launch.
		ball = Instantiate (ballInstance, paddle.transform.position, Quaternion.identity) as GameObject;
		ball.transform.SetParent( paddle.transform );
		ball.transform.position = new Vector3 (ball.transform.position.x, ball.transform.position.y + 0.25f, ball.transform.position.z);
	}

	/// <summary>
	/// The key named by the level number holds stars plus one: 0 locked, 1 unlocked with no stars,
	/// up to 4 for three stars. For example, a stored 2 and a score meeting all three targets gives
	/// 3 + 1 = 4, which replaces it; a stored 0 or 1 is always replaced, even by 1.
	/// </summary>
	void SaveLevel()
	{
		int stars = PlayerPrefs.GetInt (LevelsManager.Instance.LevelNumber.ToString ());
		if (stars == 0 || stars == 1) {
			PlayerPrefs.SetInt (LevelsManager.Instance.LevelNumber.ToString (), LevelsManager.Instance.GetStarsLevel () + 1);
		} else if (LevelsManager.Instance.GetStarsLevel () + 1 > stars) {
			PlayerPrefs.SetInt (LevelsManager.Instance.LevelNumber.ToString (), LevelsManager.Instance.GetStarsLevel () + 1);
		}

		// The next level is unlocked and one gold granted only the first time, while its key is
		// still 0.
		if( PlayerPrefs.GetInt (( LevelsManager.Instance.LevelNumber + 1).ToString () ) == 0)
		{
			// 1 gold
			PlayerPrefs.SetInt ((LevelsManager.Instance.LevelNumber + 1).ToString (), 1);
			PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold") + 1 );
		}

		// maxLevel comes from the Inspector. The next level's limit is cached under "TargetLevel"
		// plus its number, and CurrentLevel advances from its stored value, not from LevelNumber.
		if (LevelsManager.Instance.LevelNumber < maxLevel) {
			if( PlayerPrefs.GetInt( "TargetLevel" + (LevelsManager.Instance.LevelNumber + 1).ToString() ) == 0)
			{
				int target = LevelsManager.Instance.GetDataLevel( LevelsManager.Instance.LevelNumber + 1);
				PlayerPrefs.SetInt ("TargetLevel" + (LevelsManager.Instance.LevelNumber + 1).ToString (), target);
				Debug.Log ( (LevelsManager.Instance.LevelNumber + 1) + "   Next Target  " + target);
			}
			PlayerPrefs.SetInt ("CurrentLevel", PlayerPrefs.GetInt ("CurrentLevel", 1) + 1);
		}
	}

	/// <summary>
	/// For bricks, the block type does nothing. Gold, silver and bronze call HitMe and score 100,
	/// 50 or 30 without lowering bricksNumber here. Any other type scores 20, may drop a bonus,
	/// lowers the count and is destroyed. Each score text is written to the ScoreAnimation object
	/// before cloning it, so the copy shows that number.
	/// </summary>
	public void BallCollider(GameObject col) {
		switch( col.gameObject.tag)
		{
		case "Brick":
			// play sound
			if( SoundManager.Instance != null ) {
				SoundManager.Instance.BrickSound();
			}

			if( col.GetComponent<Block_Script>().CurrentType == Block_Script.TypeBrick.block ) {

			}else if( col.GetComponent<Block_Script>().CurrentType == Block_Script.TypeBrick.gold)
			{
				col.GetComponent<Block_Script>().HitMe();
				Score += 100;
                ScoreAnimation.GetComponent<TextMesh>().text = "100";
                Instantiate(ScoreAnimation, col.transform.position, Quaternion.identity);

            }else if( col.GetComponent<Block_Script>().CurrentType == Block_Script.TypeBrick.silver)
			{
				col.GetComponent<Block_Script>().HitMe();
                ScoreAnimation.GetComponent<TextMesh>().text = "50";
                Instantiate(ScoreAnimation, col.transform.position, Quaternion.identity);
				Score += 50;
			}else if( col.GetComponent<Block_Script>().CurrentType == Block_Script.TypeBrick.bronze)
			{
				col.GetComponent<Block_Script>().HitMe();
                ScoreAnimation.GetComponent<TextMesh>().text = "30";
                Instantiate(ScoreAnimation, col.transform.position, Quaternion.identity);
				Score += 30;
			}else{
				ChanceToBounus(col.transform.position); 
                ScoreAnimation.GetComponent<TextMesh>().text = "20";
                Instantiate(ScoreAnimation, col.transform.position, Quaternion.identity);
				bricksNumber--;
				Score += 20;
                Destroy (col.gameObject);
			}
		    break;

		case "SlowItem" :
			break;

		case "FireItem" :
			break;

		default :
			break;
		}
	}
	/// <summary>
	/// The paddle collects Live (+5 paddle hits), Star (+100) and SuperStar (+200). Each Ball
	/// bounce costs one paddle hit.
	/// </summary>
	public void PaddleCollider(GameObject col) {
		switch( col.gameObject.tag)
		{
		case "Live":
			LevelsManager.Instance.LimitLevel += 5;
			Destroy( col );
			if( SoundManager.Instance != null ) {
				SoundManager.Instance.BonusSound();
			}
			break;
		case "Star" :
			Score += 100;
            ScoreAnimation.GetComponent<TextMesh>().text = "100";
            Instantiate(ScoreAnimation, col.transform.position, Quaternion.identity);
            Destroy (col);
			if( SoundManager.Instance != null ) {
				SoundManager.Instance.BonusSound();
			}
			break;
		case "SuperStar" :
                    ScoreAnimation.GetComponent<TextMesh>().text = "200";
                    Instantiate(ScoreAnimation, col.transform.position, Quaternion.identity);
			Score += 200;
			Destroy (col);
			if( SoundManager.Instance != null ) {
				SoundManager.Instance.BonusSound();
			}
			break;

		case "Ball" :
			if( SoundManager.Instance != null ) {
				SoundManager.Instance.PaddleSound();
			}
			LevelsManager.Instance.LimitLevel--;
			break;

		// Every ball becomes a fire ball and bricks become triggers for 10 seconds. Each pickup
		// schedules its own ChangeFireBalls, so an earlier pending call ends the effect first.
		case "FireBall" :
			if( SoundManager.Instance != null ) {
				SoundManager.Instance.PaddleSound();
			}
			GameObject[] balls = GameObject.FindGameObjectsWithTag ("Ball");
			// When the ball field is empty it is pointed at a live ball again before that ball is
			// set on fire.
			if(ball == null)
			{
				ball = GameObject.FindGameObjectWithTag("Ball");
				ball.GetComponent<BallScript>().SetFireBall(true);
			}
			foreach( GameObject bal in balls ) {
				if( bal.GetComponent<BallScript>() != null ) 
					bal.GetComponent<BallScript>().SetFireBall(true); 
			}

			Invoke ("ChangeFireBalls", 10.0f);
			Destroy (col);
			becomeBrickToTrigger(true);
			break;

		case "LargePaddle" :
			if( SoundManager.Instance != null ) {
				SoundManager.Instance.BonusSound();
			}

			// Only one widening at a time lasts 18 seconds; pickups caught while the paddle is
			// already wide are destroyed with no effect.
			if (paddleIsLarge == false) {
				Debug.Log("LargePaddle ");
				PaddleLarge ();
				Destroy (col );
				Invoke ("ReturnPaddleScale", 18.0f);
			}else{
				Destroy (col );
				print("destroy somethink");
			}

			break;

		default :
			break;
		}
	}

	void PaddleLarge()
	{
		// Widening multiplies the x scale by 1.2 and ReturnPaddleScale divides by 1.2, so 1.0
		// becomes 1.2 and then 1.0 again.
		paddle.transform.localScale = new Vector3 (paddle.transform.localScale.x * 1.2f, paddle.transform.localScale.y, paddle.transform.localScale.z);
		paddleIsLarge = true;
	}

	/// <summary>
	/// Removes every ball, puts a new one on the paddle and waits in Again for a touch before the
	/// next launch.
	/// </summary>
	public void RestBallPaddle()
	{
		GameObject[] obj = GameObject.FindGameObjectsWithTag("Ball");
		foreach(GameObject o in obj)
		{
			Destroy( o );
		}
		CreateBall();
		CurrentGameState = GameState.Again;
	}

	/// <summary>
	/// Clears the fire state on every ball tagged Ball and makes the bricks solid again.
	/// </summary>
	void ChangeFireBalls()
	{
		GameObject[] balls = GameObject.FindGameObjectsWithTag ("Ball");
		foreach (GameObject bal in balls) {
			bal.GetComponent<BallScript>().SetFireBall(false);
		}
		becomeBrickToTrigger(false);
	}

	void becomeBrickToTrigger( bool flag )
	{
		GameObject[] bricks = GameObject.FindGameObjectsWithTag ("Brick");
		foreach (GameObject brick in bricks) {
			// Block-type bricks keep solid colliders, so even a fire ball bounces off them.
			if( brick.GetComponent<Block_Script>().CurrentType != Block_Script.TypeBrick.block )
			{
				brick.GetComponent<BoxCollider2D>().isTrigger = flag;
			}
		}
	}

	void ReturnPaddleScale()
	{
		paddle.transform.localScale = new Vector3 (paddle.transform.localScale.x / 1.2f, paddle.transform.localScale.y, paddle.transform.localScale.z);
		paddleIsLarge = false;
	}

	/// <summary>
	/// When the last ball falls the round is lost and CountBalls is reset to 1 for the next ball;
	/// otherwise the ball field is pointed at a ball that is still tagged Ball.
	/// </summary>
	public void FloorCollider(GameObject col)
	{
		switch( col.gameObject.tag)
		{
		case "Ball":
			CountBalls--;
			Destroy( col );
			if( CountBalls <= 0 ) {
				CurrentGameState = GameState.Lose;
				CountBalls = 1;
			}else if( CountBalls >= 1 ) {
				ball = GameObject.FindGameObjectWithTag( "Ball" );
			}
			break;

		case "Star" :
			Destroy( col );
			break;

		default :
			break;
		}
	}

	/// <summary>
	/// The rolls are chained, and each is tried only when the ones before it fail.
	/// RandomRange(0,10) gives 0 to 9, so a Star drops 1 time in 10, and a SuperStar 0.9 × 1/15 =
	/// 6% of the time.
	/// </summary>
	void ChanceToBounus(Vector3 pos)
	{
		if( Random.RandomRange(0,10) == 0 ) {
			Instantiate(BStar, pos, Quaternion.identity);
		}else if( Random.RandomRange(0,15) == 0 ) {
			Instantiate (BSuperStar, pos, Quaternion.identity);
		}else if( Random.RandomRange(0,25) == 0 ) {
			if( ball != null ) {
				// The extra ball is a copy of the current ball. Ball-to-Ball layer collisions are
				// switched off so the copies pass through each other.
				GameObject k = Instantiate (ball, pos, Quaternion.identity) as GameObject;
				k.GetComponent<BallScript>().MoveFireBehindBall();
				k.GetComponent<BallScript>().StartBall();
				CountBalls++;
				Physics2D.IgnoreLayerCollision (LayerMask.NameToLayer ("Ball"), LayerMask.NameToLayer ("Ball"), true);
			}else{
				ball = GameObject.FindGameObjectWithTag( "Ball" );
			}
		}else if( Random.RandomRange(0,30) == 0 ) {
			Instantiate (BScale, new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);
		}else if( Random.RandomRange(0,100) == 0 ) {
			// A fire-ball pickup only drops while the current ball is not already burning.
			if( ball != null && ball.GetComponent<BallScript>().isFireBall == false) {
				Instantiate(BFireball, new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);
			}
		}else if ( Random.RandomRange(0,125) == 0 ) {
			Instantiate ( BLive, new Vector3( pos.x, pos.y, pos.z), Quaternion.identity);
		}

	}
}
