/*
 * Main menu: on first launch Start writes default progress. Update redraws the lives and
 * BoughtCoins labels every frame, so changes from purchases show at once. The buttons play the
 * click sound and pass the request to IAPManager, AdsManager or scene loading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour {


	public Image LoadingImage;
	public Text TotalLives;
	public Text TotalCoins;

	void Start()
	{
		Time.timeScale = 1;

		// BoughtCoins is used as the first-run marker. Only while it is absent are Lives 3,
		// LevelInfo 1 and DrivingPoints 100 written, and once set they are never reseeded here.
		if(!PlayerPrefs.HasKey("BoughtCoins"))
		{
			PlayerPrefs.SetInt("BoughtCoins",0);
			PlayerPrefs.SetInt("Lives",3);
			PlayerPrefs.SetInt("LevelInfo",1);
			PlayerPrefs.SetInt("DrivingPoints",100);
		}
      
		
    }

	void Update()
	{
		TotalLives.text = "Lives: " + PlayerPrefs.GetInt("Lives").ToString();
		// This shows BoughtCoins, a different key from the CoinsEarned that LevelComplete adds to.
		TotalCoins.text = PlayerPrefs.GetInt("BoughtCoins").ToString();
	}

	public void BuyLives()
	{
		IAPManager.instance.BuyThisProduct(IAPManager.instance.consumableProduct[4]);
	}

	public void Buy4000()
	{
		IAPManager.instance.BuyThisProduct(IAPManager.instance.consumableProduct[3]);
	}

	public void PlayButtonPressed()
	{
		SceneManager.LoadScene("LevelSelection");
		LoadingImage.gameObject.SetActive(true);
	}

	public void Rateus()
	{
		SoundManager.instance.OnButtonPressedSound();
		AdsManager.instance.RateUs();
	}

	public void MoreGames()
	{
		SoundManager.instance.OnButtonPressedSound();
	}

	public void NoAds()
	{ 
		SoundManager.instance.OnButtonPressedSound();
		IAPManager.instance.BuyThisProduct(IAPManager.instance.nonConsumableProduct[0]);
	}

	public void RestorePurcase()
	{
		SoundManager.instance.OnButtonPressedSound();
		IAPManager.instance.RestorePurchases();
	}

	public void LeaderBoard()
	{
		SoundManager.instance.OnButtonPressedSound();
		 


	}

	public void RewardVideo()
	{
		SoundManager.instance.OnButtonPressedSound();
	}
}
