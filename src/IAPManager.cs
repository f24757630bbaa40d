/*
 * Sells boosts for gold before a round and passes money purchases to UnityIAP. Each BuyX method
 * works as a toggle: when the boost is not owned and there is enough gold, it stores 1 under its
 * key, takes the cost (12, 4 or 10) and shows the button's first child. Without enough gold it
 * opens the store instead. When the boost is already owned, it refunds the cost and clears the
 * key. GameManager reads these keys when a round starts.
 */
using UnityEngine;

public class IAPManager : MonoBehaviour {

	public GameObject IapStore;
	/// <summary>
	/// Loaded only in Start. Gold that other code changes in PlayerPrefs, such as the reward for
	/// unlocking a level, shows here only after Start runs again.
	/// </summary>
	public int Gold = 0;

	void Start () {
		Gold = PlayerPrefs.GetInt ("Gold");
	}

	public void OpenCloseIAP()
	{
		if (IapStore.active) {
			IapStore.gameObject.SetActive(false);
		} else {
			IapStore.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The price string picks the gold pack; any other string does nothing.
	/// </summary>
	public void Buy( string price )
	{
		switch( price )
		{
		case "12" :
			UnityIAP.Instance.Buy12Gold();
			break;
		case "39":
			UnityIAP.Instance.Buy39Gold();
			break;
		case "125":
			UnityIAP.Instance.Buy125Gold();
			break;
		case "250":
			UnityIAP.Instance.Buy250Gold();
			break;
		case "720":
			UnityIAP.Instance.Buy720Gold();
			break;
		default:
			break;
		}
	}

	public void BuyFireball(GameObject btn)
	{
		if( PlayerPrefs.GetInt( "Fireball") == 0 ) {
			if( PlayerPrefs.GetInt("Gold") >= 12) {
				btn.transform.GetChild(0).gameObject.SetActive(true);
				PlayerPrefs.SetInt("Fireball", 1);
				UpdateGold(-12);
				print("Ball buy");
			}else{
				IapStore.SetActive(true);
			}
		}else{
			btn.transform.GetChild(0).gameObject.SetActive(false);
			PlayerPrefs.SetInt("Fireball", 0);
			UpdateGold(12);
			print("UN BUY Ball");
		}
	}
	public void BuyPaddle(GameObject btn)
	{
		if(PlayerPrefs.GetInt( "Paddle") == 0 ) {
			if( PlayerPrefs.GetInt("Gold") >= 4) {
				btn.transform.GetChild(0).gameObject.SetActive(true);
				PlayerPrefs.SetInt("Paddle", 1);
				UpdateGold(-4);
			}else{
				IapStore.SetActive(true);
			}
		}else{
			btn.transform.GetChild(0).gameObject.SetActive(false);
			PlayerPrefs.SetInt("Paddle", 0);
			UpdateGold(4);
		}
	}

	public void BuyLimits(GameObject btn)
	{
		if( PlayerPrefs.GetInt( "Limit") == 0 ) {
			if( PlayerPrefs.GetInt("Gold") >= 10) {
				btn.transform.GetChild(0).gameObject.SetActive(true);
				PlayerPrefs.SetInt("Limit", 1);
				UpdateGold(-10);
			}else{
				IapStore.SetActive(true);
			}
		}else{
			btn.transform.GetChild(0).gameObject.SetActive(false);
			PlayerPrefs.SetInt("Limit", 0);
			UpdateGold(10);
		}
	}

	public void UpdateGold(int sum)
	{
		// Writes both PlayerPrefs and the field, so a negative sum spends gold and a positive one
		// refunds it.
		PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold") + sum); 
		Gold += sum;
	}
}
