using UnityEngine;
using UnityEngine.SceneManagement;

public class PaddleScript : MonoBehaviour {
	public float speed = 50f;

	public Transform LeftBlockTransform;
	public Transform RightBLockTransform;
	
	private float scaleX;
	
	private Vector3 StartPos;
	
	private Vector2 leftFingerPos;
	
	
	private Vector2 leftFingerLastPos;
	
	private Vector2 leftFingerMovedBy;
	
	private double slideMagnitudeX;
	
	private double slideMagnitudeY;

	private Vector3 pos;

	
	// Use this for initialization
	void Start()
	{
		scaleX = transform.localScale.x;
		StartPos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update()
	{
        if (GameManager.Instance.CurrentGameState == GameManager.GameState.Playing || GameManager.Instance.CurrentGameState == GameManager.GameState.Prepare)
        {
            mouseInput();

        }
		keyboardInput();	
		touchInput();
		/*for the Paddle to remain in between the screen boundries*/
		var clampedX = Mathf.Clamp(transform.position.x, LeftBlockTransform.position.x + scaleX, RightBLockTransform.position.x - scaleX);
		transform.position = new Vector3(clampedX, StartPos.y, transform.position.z);
	}

    //handle mouse controls for PC platform
	void mouseInput()
	{
		//screenToWorldPoint() Transforms position from screen space into world space
		var transformX = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, 0f, 10f));
		transform.position = new Vector3(transformX.x, 0f, 0f);

	}
    //handle touch controls for mobile platform
	void touchInput()
	{
		if (Input.touchCount > 0)
		{
			var finger = Input.GetTouch(0);
			if (finger.phase == TouchPhase.Stationary || finger.phase == TouchPhase.Moved)
			{
				//screenToWorldPoint() Transforms position from screen space into world space
				var fingerMove = Camera.main.ScreenToWorldPoint(new Vector3(finger.position.x, 0f, 10f));
				transform.position = new Vector3(fingerMove.x, 0f, 0f);
			}
		}
	}

    //keyboard controls for padddle
	void keyboardInput()
	{
		var h = Input.GetAxis("Horizontal");
        if (h != 0)
        {
            var i = Input.GetAxis("Horizontal");
            if (i > 0.4)
            {
                i = 0.5f;
            }
            else if (i < -0.3)
            {
                i = -0.5f;
            }
             transform.Translate(new Vector2(i * speed * Time.deltaTime, 0));
        }
	}
	void OnCollisionEnter2D(Collision2D other)
	{
		GameManager.Instance.PaddleCollider(other.gameObject);
	}
	void OnTriggerEnter2D(Collider2D other){
        GameManager.Instance.PaddleCollider(other.gameObject);
	}
}
