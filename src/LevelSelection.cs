/*
 * Builds the level-select screen from stored progress. Start caps LevelInfo at 10 and always
 * unlocks level 1. It then turns on button Level_i and hides locks[i-1] for each LevelInfo<i> key
 * that equals 1. Update shows the out-of-lives panel whenever Lives is at or below 0. Choosing a
 * level stores its 1-based number and opens CarSelection. Purchase buttons forward their requests
 * to IAPManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {

	public Image LoadingImage;
	public static int unlockLevel;
	public GameObject[] locks;

	public GameObject outoflives;

	public void Start()
	{

		Time.timeScale = 1;

		if(PlayerPrefs.GetInt("LevelInfo") > 10)
		{
			PlayerPrefs.SetInt("LevelInfo",10);
		}

		PlayerPrefs.SetInt("LevelInfo1",1);

		for(int i = 1 ; i <= 10 ; i++)
		{
			if(PlayerPrefs.GetInt("LevelInfo" + i) == 1)
			{
				// GameObject.Find needs active objects named Level_1 to Level_10, and locks needs
				// at least 10 entries.
				GameObject.Find("Level_" + i).GetComponent<Button>().interactable = true;
				locks[i-1].SetActive(false);
			}
		}

	}

	void Update()
	{
		if(PlayerPrefs.GetInt("Lives") <= 0)
		{
			outoflives.SetActive(true);
		}
		else
		{
			outoflives.SetActive(false);
		}
	}

	public void Select_Level(int lvl)
	{
		PlayerPrefs.SetInt("LevelSelected",lvl);
		// LoadScene finishes on the next frame, so the loading image and click sound below still
		// run.
		SceneManager.LoadScene("CarSelection");
		LoadingImage.gameObject.SetActive(true);
		SoundManager.instance.OnButtonPressedSound();
	}

	public void UnlockThisLevel(int level)
	{
		// For level n from 2 to 10, this buys nonConsumableProduct[n]. Level 1 asks for no
		// purchase, and any other value does nothing.
		if(level == 1)
		{

		}
		else if(level == 2)
		{
			IAPManager.instance.BuyThisProduct(IAPManager.instance.nonConsumableProduct[2]);
		}
		else if(level == 3)
		{
			IAPManager.instance.BuyThisProduct(IAPManager.instance.nonConsumableProduct[3]);
		}
		else if(level == 4)
		{
			IAPManager.instance.BuyThisProduct(IAPManager.instance.nonConsumableProduct[4]);
		}
		else if(level == 5)
		{
			IAPManager.instance.BuyThisProduct(IAPManager.instance.nonConsumableProduct[5]);
		}
		else if(level == 6)
		{
			IAPManager.instance.BuyThisProduct(IAPManager.instance.nonConsumableProduct[6]);
		}
		else if(level == 7)
		{
			IAPManager.instance.BuyThisProduct(IAPManager.instance.nonConsumableProduct[7]);
		}
		else if(level == 8)
		{
			IAPManager.instance.BuyThisProduct(IAPManager.instance.nonConsumableProduct[8]);
		}
		else if(level == 9)
		{
			IAPManager.instance.BuyThisProduct(IAPManager.instance.nonConsumableProduct[9]);
		}
		else if(level == 10)
		{
			IAPManager.instance.BuyThisProduct(IAPManager.instance.nonConsumableProduct[10]);
		}
	}



	public void BuyLives()
	{
		// This is the same consumable index that MainMenuManager.BuyLives uses.
		IAPManager.instance.BuyThisProduct(IAPManager.instance.consumableProduct[4]);
	}

	public void BackPressed()
	{
		LoadingImage.gameObject.SetActive(true);
		SceneManager.LoadScene("MainMenu");
		SoundManager.instance.OnButtonPressedSound();
	}

	public void UnloackLevels()
	{
		SoundManager.instance.OnButtonPressedSound();
		// Index 14 is a separate product from the per-level ones above.
		IAPManager.instance.BuyThisProduct(IAPManager.instance.nonConsumableProduct[14]);
	}
}
