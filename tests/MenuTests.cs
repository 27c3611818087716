/*
 * Tests the splash screen, main menu, level menu, sound and store flows. Scenes are loaded through
 * the test SceneManager, and time is advanced with Engine.RunFrame. Steps pass state to each other
 * through PlayerPrefs keys for coins, lives and level progress. They also read the text collected
 * in Printed, where SoundManager, IAPManager and AdsManager report their calls. LevelMenu,
 * GamePlay and Unlocked are helpers these tests call.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SplashOpensMainMenuAfterFiveSecondsWithTheMusicStarted()
    {
        // Registers a builder that the scene manager runs whenever SplashScene loads.
        SceneManager.AddScene("SplashScene", () =>
        {
            Make<SoundManager>();
            new GameObject("SplashManager").AddComponent<SplashManager>();
        });
        SceneManager.LoadScene("SplashScene");
        // Two zero-length frames let the scene load and start, and the 4.5 seconds that follow
        // stay under the five-second wait.
        Engine.RunFrame(0);
        Engine.RunFrame(0);
        Engine.RunFrame(4.5f);
        Assert.Equal("SplashScene", Application.loadedLevelName);
        // The extra half second reaches five seconds, so MainMenu loads.
        Engine.RunFrame(0.5f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Contains("SoundManager: Play", Printed);
    }

    [Fact]
    public void OneSoundManagerStaysAcrossLoadsAndQuietsOnlyBuildIndexTwo()
    {
        SoundManager copy = null;
        SceneManager.AddScene("SplashScene", () => Make<SoundManager>());
        SceneManager.AddScene("MainMenu", () => { });
        // Loading LevelSelection tries to create a second SoundManager, and the test expects that
        // copy to be destroyed.
        SceneManager.AddScene("LevelSelection", () => copy = Make<SoundManager>());
        SceneManager.LoadScene("SplashScene");
        Engine.RunFrame(0);
        var first = SoundManager.instance;
        SceneManager.LoadScene("LevelSelection");
        Engine.RunFrame(0);
        Assert.Same(first, SoundManager.instance);
        // Unity's overloaded == reports a destroyed object as null, so this proves the copy was
        // removed.
        Assert.True(copy == null);
        // Per the test's name, LevelSelection is the build-index-2 scene, where background volume
        // drops to 0.05, and MainMenu restores it to 1.
        Assert.Equal(0.05f, first.BgSound.volume);
        SceneManager.LoadScene("MainMenu");
        Engine.RunFrame(0);
        Assert.Equal(1f, first.BgSound.volume);
        first.OnButtonPressedSound();
        Assert.Contains("SoundManager: PlayOneShot ButtonClickedSound", Printed);
    }

    [Fact]
    public void FirstRunStoresDefaultsThatLaterStartsKeep()
    {
        // No keys exist yet, so this first start must write the defaults.
        var menu = Make<MainMenuManager>();
        Engine.RunFrame(0);
        Assert.True(PlayerPrefs.HasKey("BoughtCoins"));
        Assert.Equal(new[] { 0, 3, 1, 100 }, new[] { "BoughtCoins", "Lives", "LevelInfo", "DrivingPoints" }.Select(PlayerPrefs.GetInt));
        Assert.Equal("Lives: 3", menu.TotalLives.text);
        // These changed values must survive a second menu start rather than being reset to the
        // defaults.
        PlayerPrefs.SetInt("Lives", 1);
        PlayerPrefs.SetInt("BoughtCoins", 700);
        PlayerPrefs.SetInt("LevelInfo", 4);
        menu = Make<MainMenuManager>();
        Engine.RunFrame(0);
        Assert.Equal("Lives: 1", menu.TotalLives.text);
        Assert.Equal("700", menu.TotalCoins.text);
        Assert.Equal(4, PlayerPrefs.GetInt("LevelInfo"));
        menu.PlayButtonPressed();
        Engine.RunFrame(0);
        Assert.Equal("LevelSelection", Application.loadedLevelName);
    }

    [Fact]
    public void StoreButtonsAskBillingForTheirProductAndGetNothingUnpaid()
    {
        new GameObject("IAPManager").AddComponent<IAPManager>();
        new GameObject("AdsManager").AddComponent<AdsManager>();
        Make<SoundManager>();
        // This frame starts the managers before the store buttons are pressed.
        Engine.RunFrame(0);
        var menu = Make<MainMenuManager>();
        var levels = Make<LevelSelection>();
        var garage = Make<CarSelection>();
        menu.BuyLives();
        menu.Buy4000();
        menu.NoAds();
        // Level 1 adds no refusal line: there are twelve expected ids for thirteen purchase calls,
        // and levels 2 and 10 map to non_consumable_2 and non_consumable_10.
        levels.UnlockThisLevel(1);
        levels.UnlockThisLevel(2);
        levels.UnlockThisLevel(10);
        levels.BuyLives();
        levels.UnloackLevels();
        garage.Buy1000();
        garage.Buy2000();
        garage.Buy3000();
        garage.Buy4000();
        garage.UnloackAllCars();
        menu.RestorePurcase();
        menu.Rateus();
        // Takes the last word of each refusal line, the product id, in the order the calls ran.
        var refused = Printed.Split('\n').Where(l => l.StartsWith("IAPManager: refused unpaid ")).Select(l => l.Split(' ').Last().Trim());
        Assert.Equal(new[] { "consumable_4", "consumable_3", "non_consumable_0", "non_consumable_2", "non_consumable_10", "consumable_4",
            "non_consumable_14", "consumable_0", "consumable_1", "consumable_2", "consumable_3", "non_consumable_11" }, refused);
        Assert.Contains("IAPManager: nothing to restore", Printed);
        Assert.Contains("AdsManager: rate us", Printed);
        // No unpaid purchase granted anything: none of these keys exist, and no frame has run
        // since the menu was made.
        Assert.DoesNotContain(new[] { "BoughtCoins", "Lives", "LevelInfo2", "LevelInfo10" }, PlayerPrefs.HasKey);
    }

    [Fact]
    public void LevelMenuOpensUnlockedLevelsAndShowsOutOfLives()
    {
        // LevelInfo is set above 10, and level 3 is flagged on its own.
        PlayerPrefs.SetInt("LevelInfo", 12);
        PlayerPrefs.SetInt("LevelInfo3", 1);
        var menu = LevelMenu();
        // The level menu clamps LevelInfo down to 10.
        Assert.Equal(10, PlayerPrefs.GetInt("LevelInfo"));
        // Only level 1 and the separately flagged level 3 open, even though LevelInfo is 10.
        Assert.Equal(new[] { 1, 3 }, Enumerable.Range(1, 10).Where(i => Unlocked(menu, i)));
        // Lives has no key and reads as 0, so the out-of-lives panel shows.
        Assert.True(menu.outoflives.activeSelf);
        PlayerPrefs.SetInt("Lives", 1);
        // The panel is rechecked each frame, so a single life hides it.
        Engine.RunFrame(0);
        Assert.False(menu.outoflives.activeSelf);
        menu.Select_Level(3);
        Engine.RunFrame(0);
        Assert.Equal(3, PlayerPrefs.GetInt("LevelSelected"));
        Assert.Equal("CarSelection", Application.loadedLevelName);
        menu.BackPressed();
        Engine.RunFrame(0);
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void CompletingTheHighestUnlockedLevelUnlocksTheNextInTheLevelMenu()
    {
        // The menu start writes the defaults, including LevelInfo 1.
        Make<MainMenuManager>();
        Engine.RunFrame(0);
        var level = GamePlay(1);
        level.LevelComplete();
        var menu = LevelMenu();
        Assert.True(Unlocked(menu, 2));
        Assert.False(Unlocked(menu, 3));
        // Completing level 1 again leaves LevelInfo at 2 and level 3 locked, because level 1 is no
        // longer the highest unlocked level.
        level.LevelComplete();
        Assert.Equal(2, PlayerPrefs.GetInt("LevelInfo"));
        Assert.Equal(0, PlayerPrefs.GetInt("LevelInfo3"));
    }
}
