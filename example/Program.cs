// The host's part, which Unity plays in the game: it builds the first two scenes as they are laid
// out in the editor, loads SplashScene and runs frames until the splash has opened the main menu.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

SceneManager.AddScene("SplashScene", () =>
{
    var sound = new GameObject("SoundManager");
    var soundManager = sound.AddComponent<SoundManager>();
    soundManager.otherSound = sound.AddComponent<AudioSource>();
    soundManager.BgSound = sound.AddComponent<AudioSource>();
    soundManager.BgSound.clip = new AudioClip { name = "background music" };
    soundManager.ButtonClickedSound = new AudioClip { name = "button click" };
    soundManager.LevelCOmpleteSound = new AudioClip { name = "level complete" };
    soundManager.LevelFailSound = new AudioClip { name = "level fail" };
    new GameObject("SplashManager").AddComponent<SplashManager>();
    new GameObject("IAPManager").AddComponent<IAPManager>();
    new GameObject("AdsManager").AddComponent<AdsManager>();
});
SceneManager.AddScene("MainMenu", () =>
{
    var menu = new GameObject("MainMenuManager").AddComponent<MainMenuManager>();
    menu.TotalLives = new GameObject("TotalLives").AddComponent<Text>();
    menu.TotalCoins = new GameObject("TotalCoins").AddComponent<Text>();
    menu.LoadingImage = new GameObject("LoadingImage").AddComponent<Image>();
    menu.LoadingImage.gameObject.SetActive(false);
});

SceneManager.LoadScene("SplashScene");
while (Application.loadedLevelName != "MainMenu")
    Engine.RunFrame(1 / 30f);
Engine.RunFrame(1 / 30f);

var mainMenu = Object.FindObjectOfType<MainMenuManager>();
System.Console.WriteLine("Scene: " + Application.loadedLevelName);
System.Console.WriteLine(mainMenu.TotalLives.text);
System.Console.WriteLine("Coins: " + mainMenu.TotalCoins.text);
