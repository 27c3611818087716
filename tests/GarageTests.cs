/*
 * Exercises the car garage screen through the GameTest harness. The helper builds hidden cars,
 * tags them, gives them colliders and earned-coin prices, and runs one frame so start-up logic
 * executes. Each test then presses the garage's public buttons to browse, buy with earned coins,
 * unlock with bought coins and select. It reads the results back from PlayerPrefs, button states
 * and price text. PlayerPrefs is the shared state, and each car's ownership is stored under its
 * name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests : GameTest
{
    // Cars vehicle_1, vehicle_2 and so on, three unless asked, earned-coin prices 100, 200, 300 and on.
    static CarSelection Garage(int count = 3)
    {
        Make<SoundManager>();
        var garage = Make<CarSelection>();
        // Bought-coin unlock prices: the tests see 300 charged or shown for the second car and 500
        // for the third and fourth.
        garage.BuyableCarPrice1 = 300;
        garage.BuyableCarPrice2 = 500;
        garage.cars = Enumerable.Range(1, count).Select(i => Hidden("vehicle_" + i)).ToArray();
        for (int i = 0; i < count; i++)
        {
            // The tag and collider are set so the cars can take part in trigger entry with the
            // CarChecker zone.
            garage.cars[i].tag = "Player";
            garage.cars[i].AddComponent<Collider>();
            // This is the earned-coin price: vehicle_1 costs 100, vehicle_2 costs 200 and
            // vehicle_3 costs 300.
            garage.cars[i].AddComponent<CarUnlockStatus>().CarPrice = 100 * (i + 1);
        }
        // One frame runs the garage's start-up, which shows car 0 and stores vehicle_1 as owned
        // with the price "Free".
        Engine.RunFrame(0);
        return garage;
    }

    [Fact]
    public void BrowsingWrapsAroundAndShowsEachCarsLockAndPrice()
    {
        // Four cars are used so that wrapping left lands on index 3 rather than on the neighbour
        // of index 0.
        var garage = Garage(4);
        Assert.True(garage.cars[0].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("vehicle_1"));
        Assert.Equal("Free", garage.CarPrice.text);
        // Car 0 is moved so the test can check that leaving a car resets its local position to
        // zero.
        garage.cars[0].transform.localPosition = new Vector3(1, 0, 0);
        garage.LeftPressed();
        Assert.Equal(3, garage.i);
        Assert.False(garage.cars[0].activeSelf);
        Assert.True(garage.cars[3].activeSelf);
        Assert.Equal(Vector3.zero, garage.cars[0].transform.localPosition);
        // vehicle_4 is not owned, so Select is disabled and the unlock panel is shown.
        Assert.False(garage.Selectbtn.interactable);
        Assert.True(garage.unlockcar.activeSelf);
        // The price text is read after a frame has run.
        Engine.RunFrame(0);
        Assert.Equal("500", garage.CarPrice.text);
        // Moving right from the last index wraps back to 0, the owned free car.
        garage.RightPressed();
        Assert.Equal(0, garage.i);
        Assert.True(garage.Selectbtn.interactable);
        Assert.False(garage.unlockcar.activeSelf);
        // Right, left, right nets one step, which ends on index 1 with the price 300.
        garage.RightPressed();
        garage.LeftPressed();
        garage.RightPressed();
        Engine.RunFrame(0);
        Assert.Equal(1, garage.i);
        Assert.Equal("300", garage.CarPrice.text);
    }

    [Fact]
    public void BuyingSpendsTheRightCoinsOrOpensTheCoinScreen()
    {
        var garage = Garage();
        // 800 bought coins cover vehicle_2's 300 unlock and leave 500.
        PlayerPrefs.SetInt("BoughtCoins", 800);
        garage.RightPressed();
        garage.UnlockThisCar();
        Assert.Equal(500, PlayerPrefs.GetInt("BoughtCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("vehicle_2"));
        Assert.True(garage.Selectbtn.interactable);
        garage.RightPressed();
        // 250 is below vehicle_3's earned price of 300, so nothing is bought.
        PlayerPrefs.SetInt("CoinsEarned", 250);
        garage.ButThisCar();
        Assert.Equal(0, PlayerPrefs.GetInt("vehicle_3"));
        // Exactly 300 is enough and leaves 0, so the check is at-least rather than greater-than.
        PlayerPrefs.SetInt("CoinsEarned", 300);
        garage.ButThisCar();
        Assert.Equal(0, PlayerPrefs.GetInt("CoinsEarned"));
        Assert.Equal(1, PlayerPrefs.GetInt("vehicle_3"));
        Assert.False(garage.Buybtn.gameObject.activeSelf);
        Assert.True(garage.Selectbtn.gameObject.activeSelf);
        // The third car's 500 unlock price takes the remaining 500 to 0 without opening the coin
        // screen.
        garage.UnlockThisCar();
        Assert.Equal(0, PlayerPrefs.GetInt("BoughtCoins"));
        Assert.False(garage.CoinsScreen.activeSelf);
        // With 0 bought coins the unlock cannot be paid, so the coin screen opens instead.
        garage.UnlockThisCar();
        Assert.True(garage.CoinsScreen.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("BoughtCoins"));
        garage.SelectCar();
        Engine.RunFrame(0);
        // CarNumber holds the current index, 2, and GamePlay loads after a frame.
        Assert.Equal(2, PlayerPrefs.GetInt("CarNumber"));
        Assert.Equal("GamePlay", Application.loadedLevelName);
    }

    [Fact]
    public void CarCheckerShowsBuyWithThePriceForALockedCarAndSelectForAnOwnedOne()
    {
        var garage = Garage();
        var checker = Zone("CarChecker");
        // vehicle_2 is unowned, so Buy appears with its earned price of 200.
        Enter(checker, garage.cars[1]);
        Assert.True(garage.Buybtn.gameObject.activeSelf);
        Assert.False(garage.Selectbtn.gameObject.activeSelf);
        Assert.Equal("200", garage.PriceText.text);
        // vehicle_1 is owned since start-up, so Select replaces Buy.
        Enter(checker, garage.cars[0]);
        Assert.False(garage.Buybtn.gameObject.activeSelf);
        Assert.True(garage.Selectbtn.gameObject.activeSelf);
    }
}
