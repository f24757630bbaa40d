/*
 * Drives the ball each frame according to the GameManager state. While playing, it holds a
 * constant speed, prevents near-horizontal travel and relaunches the ball after repeated bounces
 * between unbreakable bricks. While paused, it pins the ball in place. All collisions and trigger
 * entries go to GameManager.BallCollider, and paddle hits first re-aim the ball from the paddle's
 * centre.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallScript : MonoBehaviour {

    public float SpeedY;
    public bool isFireBall;
    public GameObject fireBall;
    /// <summary>
    /// Hits on block-type bricks since the last paddle contact or random relaunch.
    /// </summary>
    private int countHitBlock;

    /// <summary>
    /// The position captured on the first paused frame; zero means nothing is captured yet.
    /// </summary>
    private Vector3 pausedPosition;

	// Use this for initialization
	void Start () {
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        isFireBall = false;
        pausedPosition = Vector2.zero;
    }

    // Update is called once per frame
    void Update () {
        Vector2 dir = GetComponent<Rigidbody2D>().velocity;
        if (GameManager.Instance.CurrentGameState == GameManager.GameState.Playing)
        {
            if (pausedPosition != Vector3.zero)
            {
                pausedPosition = Vector3.zero;
            }

            // A third block hit in a row triggers a random relaunch, which also resets the count.
            if (countHitBlock < 3)
            {
                GetComponent<Rigidbody2D>().velocity = dir.normalized * SpeedY;
            }
            else
            {
                StartRandom();
            }

            if (transform.parent != null)
            {
                transform.SetParent(null);
            }

            // dir is the velocity read before this frame's rescale. If its vertical part lies
            // within ±0.8, it is replaced by a random magnitude from 0.9 to SpeedY with the same
            // sign, and 0 counts as up. With SpeedY 5 and dir (4.9, 0.5), y might become 3.0, and
            // the next frame rescales the velocity to speed 5.
            if (dir.y <= 0.8f && dir.y >= -0.8f)
            {
                if (dir.y >= 0)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(dir.x, Random.RandomRange(0.9f, SpeedY));
                    print(GetComponent<Rigidbody2D>().velocity);
                }
                else
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(dir.x, Random.RandomRange(0.9f, SpeedY) * -1);
                    print(GetComponent<Rigidbody2D>().velocity);
                }
            }
        }
        else if (GameManager.Instance.CurrentGameState == GameManager.GameState.Pause)
        {
            if (pausedPosition == Vector3.zero)
            {
                pausedPosition = transform.position;
            }
            transform.position = pausedPosition;
            print(transform.position);
        }      
    }

    public void MoveFireBehindBall()
    {
        fireBall.transform.position = new Vector3(fireBall.transform.position.x, fireBall.transform.position.y, fireBall.transform.position.z + 2);
    }

    public void SetFireBall(bool flag)
    {
        print(fireBall.active);
        fireBall.SetActive(flag);
        isFireBall = flag;
        print("Fireball");
    }

    public void StartBall()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, SpeedY);
    }

    public void TrigerForSec(bool flag)
    {
        GetComponent<CircleCollider2D>().isTrigger = flag;
    }

    public void StartRandom()
    {
        // Both components are positive, so the relaunch always heads up and to the right.
        GetComponent<Rigidbody2D>().velocity = new Vector2(Random.RandomRange(0.2f, SpeedY), Random.RandomRange(0.2f, SpeedY));
        print("Ball is Random Velocity  block is:" + countHitBlock);
        countHitBlock = 0;
    }

    public void StopBall()
    {
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Brick")
        {
            if (col.gameObject.GetComponent<Block_Script>().CurrentType == Block_Script.TypeBrick.block)
            {
                countHitBlock++;

                // On the third block hit, the brick becomes a trigger at once and turns solid
                // again after 0.4 seconds, so the ball can pass through it.
                if(countHitBlock > 2)
                {
                    StartCoroutine(changeBrickToTigger(col.gameObject, 0, true));
                    StartCoroutine(changeBrickToTigger(col.gameObject, 0.4f, false));
                }
            }
        }
        if (col.gameObject.tag == "Paddle")
        {
            Vector2 v1 = col.transform.position;
            Vector2  v2 = gameObject.transform.position;
            // The ball is aimed from the paddle centre to the ball centre. Paddle (0,-4) and ball
            // (1,-3.5) give direction (0.89,0.45), and times SpeedY 5 that is (4.47,2.24), so hits
            // near the edge go wide.
            Vector2 diff = v2 - v1;
            Vector2 dir = diff.normalized;
            GetComponent<Rigidbody2D>().velocity = dir * SpeedY;
            countHitBlock = 0;
  
        }
        
        GameManager.Instance.BallCollider(col.gameObject);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        GameManager.Instance.BallCollider(other.gameObject);
    }

    IEnumerator changeBrickToTigger(GameObject brick, float time, bool flag)
    {
        yield return new WaitForSeconds(time);
        if (brick.GetComponent<BoxCollider2D>() != null)
            brick.GetComponent<BoxCollider2D>().isTrigger = flag;
    }
}
