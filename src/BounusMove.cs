/*
 * Moves a bonus straight down at Speed units per second while play is running, and destroys it
 * once the game is lost.
 */
using UnityEngine;

public class BounusMove : MonoBehaviour {

    public float Speed;
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if(GameManager.Instance.CurrentGameState == GameManager.GameState.Playing)
        transform.Translate(Vector3.down * Time.deltaTime * Speed);
        if(GameManager.Instance.CurrentGameState == GameManager.GameState.Lose)
        {
            Destroy(gameObject);
        }
    }



}
