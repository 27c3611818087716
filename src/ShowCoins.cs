using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows CoinsEarned and refreshes it every frame, so it reflects LevelComplete's reward.
/// </summary>
public class ShowCoins : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt("CoinsEarned").ToString();
	}
}
