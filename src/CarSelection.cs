/*
 * Runs the car selection screen: the player cycles through the cars array with left and right
 * buttons, and each car's ownership is read from and saved to PlayerPrefs under the car's
 * GameObject name as 1. Index i is shared by every method and marks the one car that is shown.
 * Locked cars are unlocked with "BoughtCoins" through CheckPrice, or with "CoinsEarned" against
 * the car's CarUnlockStatus price. Update redraws the coin and price texts every frame. SelectCar
 * saves i as "CarNumber" and loads the GamePlay scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;
public class CarSelection : MonoBehaviour
{
    public GameObject[] cars;


    /// <summary>
    /// Price for the car at index 1; BuyableCarPrice2 covers index 2 and every later index,
    /// matching UnlockThisCar and Update.
    /// </summary>
    public int BuyableCarPrice1;
    public int BuyableCarPrice2;
    public Button Selectbtn;
    public Button Buybtn;
    public Text PriceText;

    public Text CoinsText;
    public Text TotalCoins;
    public Text CarPrice;
    public Text TotalCoinsOnShop;
    /// <summary>
    /// Index of the car now shown; starts at 0, which Start makes visible, and stays within 0 to
    /// cars.Length - 1.
    /// </summary>
    public int i;
    /// <summary>
    /// Set in Start, so other scripts can only reach it after this object has started.
    /// </summary>
    public static CarSelection instance;
    public int Coins;
    public Image LoadingImage;
    public GameObject unlockcar;
    public GameObject unlockAllCars;
    public GameObject purchasePanel;
    public GameObject CoinsScreen;
    void Start()
    {
        instance = this;
        Time.timeScale = 1;
        // The first car is marked owned on every start, so there is always a selectable car.
        PlayerPrefs.SetInt("vehicle_1", 1);
        cars[0].SetActive(true);
        PlayerPrefs.SetInt(cars[0].name, 1);




        // Needs at least three cars; hides both unlock panels once the first three are owned.
        if (PlayerPrefs.GetInt(cars[0].name) == 1 && PlayerPrefs.GetInt(cars[1].name) == 1 && PlayerPrefs.GetInt(cars[2].name) == 1)
        {
            unlockcar.SetActive(false);
            unlockAllCars.SetActive(false);
        }
    }
    /// <summary>
    /// Any carnumber other than 1 uses the second price. Coins are taken only on success and an
    /// equal amount is enough, e.g. 500 coins and price 300 leaves 200 and returns true, while
    /// price 600 returns false and changes nothing.
    /// </summary>
    public bool CheckPrice(int carnumber)
    {
        int Coin = PlayerPrefs.GetInt("BoughtCoins");
        int Price;

        if (carnumber == 1)
        {

            Price = BuyableCarPrice1;
        }
        else
        {

            Price = BuyableCarPrice2;
        }


        if (Price <= Coin)
        {

            Coin = Coin - Price;
            PlayerPrefs.SetInt("BoughtCoins", Coin);
            return true;
        }
        else
        {
            return false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        CoinsText.text = PlayerPrefs.GetInt("CoinsEarned").ToString();
        Debug.Log(i + "pakro");
        // Index 1 shows the first price, every later index the second, and the first car "Free".
        if (i == 1)
        {
            CarPrice.text = BuyableCarPrice1.ToString();
           
        }
        else if (i >= 2)
        {
            CarPrice.text = BuyableCarPrice2.ToString();
           
        }
        else
        {
            CarPrice.text = "Free";

        }
        TotalCoins.text = PlayerPrefs.GetInt("BoughtCoins").ToString();
        TotalCoinsOnShop.text = PlayerPrefs.GetInt("BoughtCoins").ToString();
    }
    /// <summary>
    /// Buy1000 to Buy4000 pass consumable products 0 to 3 to IAPManager.
    /// </summary>
    public void Buy1000()
    {
        IAPManager.instance.BuyThisProduct(IAPManager.instance.consumableProduct[0]);
    }
    public void Buy2000()
    {
        IAPManager.instance.BuyThisProduct(IAPManager.instance.consumableProduct[1]);
    }
    public void Buy3000()
    {
        IAPManager.instance.BuyThisProduct(IAPManager.instance.consumableProduct[2]);
    }
    public void Buy4000()
    {
        IAPManager.instance.BuyThisProduct(IAPManager.instance.consumableProduct[3]);
    }
    /// <summary>
    /// Wraps around, e.g. with 3 cars going left from 0 shows index 2. The hidden car's local
    /// position is reset to zero first.
    /// </summary>
    public void LeftPressed()
    {
        if (i == 0)
        {
            cars[i].SetActive(false);
            cars[i].transform.localPosition = Vector3.zero;
            i = cars.Length - 1;
            cars[i].SetActive(true);

        }
        else
        {
            cars[i].SetActive(false);
            cars[i].transform.localPosition = Vector3.zero;
            i--;
            cars[i].SetActive(true);
        }


        // Unlocked state is read from the PlayerPrefs key named after the car now shown.
        if (PlayerPrefs.GetInt(cars[i].name) == 1)
        {
            unlockcar.SetActive(false);
            Selectbtn.interactable = true;
        }
        else
        {
            unlockAllCars.SetActive(true);
            unlockcar.SetActive(true);
            Selectbtn.interactable = false;
        }
    }

    public void RightPressed()
    {
        // Wraps from the last index back to 0.
        if (i >= cars.Length - 1)
        {
            cars[i].SetActive(false);
            cars[i].transform.localPosition = Vector3.zero;
            i = 0;
            cars[i].SetActive(true);

        }
        else
        {
            cars[i].SetActive(false);
            cars[i].transform.localPosition = Vector3.zero;
            i++;
            cars[i].SetActive(true);
        }



        if (PlayerPrefs.GetInt(cars[i].name) == 1)
        {

            unlockcar.SetActive(false);
            Selectbtn.interactable = true;
        }
        else
        {
            unlockAllCars.SetActive(true);
            Selectbtn.interactable = false;
            unlockcar.SetActive(true);
        }
    }
    /// <summary>
    /// Saves ownership for cars[i], whichever car is shown, and opens CoinsScreen when coins are
    /// short.
    /// </summary>
    public void BuyCar2()
    {
        if (CheckPrice(1))
        {

            PlayerPrefs.SetInt(cars[i].name, 1);
            unlockcar.SetActive(false);
            Selectbtn.gameObject.SetActive(true);
            Selectbtn.interactable = true;

        }
        else
        {
            CoinsScreen.gameObject.SetActive(true);
        }

    }
    public void BuyCar3()
    {
        if (CheckPrice(2))
        {

            PlayerPrefs.SetInt(cars[i].name, 1);
            unlockcar.SetActive(false);
            Selectbtn.gameObject.SetActive(true);
            Selectbtn.interactable = true;

        }
        else
        {
            CoinsScreen.gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// Uses the separate "CoinsEarned" balance and the CarUnlockStatus component that each car must
    /// carry; if coins are short nothing happens.
    /// </summary>
    public void ButThisCar()
    {
        SoundManager.instance.OnButtonPressedSound();
        Debug.Log(i + "++++");
        if (PlayerPrefs.GetInt("CoinsEarned") >= cars[i].GetComponent<CarUnlockStatus>().CarPrice)
        {
            PlayerPrefs.SetInt(cars[i].name, 1);
            PlayerPrefs.SetInt("CoinsEarned", (PlayerPrefs.GetInt("CoinsEarned") - cars[i].GetComponent<CarUnlockStatus>().CarPrice));

            Buybtn.gameObject.SetActive(false);
            Selectbtn.gameObject.SetActive(true);
        }
    }
    public void SelectCar()
    {
        SoundManager.instance.OnButtonPressedSound();
        PlayerPrefs.SetInt("CarNumber", i);
        Debug.Log(PlayerPrefs.GetInt("CarNumber"));
        // LoadScene finishes in a later frame, so activating the loading image after the call
        // still shows it.
        SceneManager.LoadScene("GamePlay");
        LoadingImage.gameObject.SetActive(true);

    }
    public void UnloackAllCars()
    {
        SoundManager.instance.OnButtonPressedSound();
        // Passes non-consumable product 11 to IAPManager.
        IAPManager.instance.BuyThisProduct(IAPManager.instance.nonConsumableProduct[11]);
    }
    public void BackPressed()
    {
        SoundManager.instance.OnButtonPressedSound();
        SceneManager.LoadScene("LevelSelection");
    }
    public void UnlockThisCar()
    {
        Debug.Log(i + "++++");
        // Index 1 uses the first price; any other index, including 0, uses the second.
        if (i == 1)
        {
            BuyCar2();
        }
        else
        {
            BuyCar3();
        }
    }
    public void BuyThisCar()
    {
        purchasePanel.SetActive(true);
    }
    public void back()
    {
        purchasePanel.SetActive(false);
    }
}
