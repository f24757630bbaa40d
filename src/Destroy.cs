/*
 * Removes its GameObject on any frame where the game state is Won.
 */
using UnityEngine;

public class Destroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (GameManager.Instance.CurrentGameState == GameManager.GameState.Won)
            Destroy(gameObject);

    }
}
