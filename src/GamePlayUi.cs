/*
 * Runs one driving level: it sets up the scene, checks the player's driving against traffic rules,
 * and shows the pause, fail and complete screens. Start reads the LevelSelected and CarNumber
 * PlayerPrefs keys and turns on the matching Levels and Cars entries. It then points both RCC
 * cameras at that car and moves the car to the SpawnPoint. Time is held almost frozen behind the
 * objective panel until OkPressed. Trigger zones running Ontrigger set the public checker flags.
 * Update turns those flags into latched outcomes, and the zone exit handlers then score them. Each
 * foul shows its text and takes 5 from the stored DrivingPoints key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlayUi : MonoBehaviour {

	[Header("-----UI Elements-----------")]
	public Image PauseImage;
	public Image LevelCompleteImage;
	public Image LevelFailImage;
	public Image ObjectiveImage;
	public Image loadingImage;
	public Text ObjectiveText;
	public Text TimerText;
	public Text LevelComleteTExt;
	public Image TimerImage;
	public string[] ObjectiveTexts;
	public GameObject[] Cars;
	public GameObject[] Levels;
	public bool UpdateStopper;
	public Image IntroPanel;
	public Image ParkingImage;

	//**********************************************
	[Header("------Game Booleans-----------")]
	public bool EngineOn;
	public bool seatbeltCheckbool;
	public bool SeatBeltIs_On;
	public bool Go_Slow;
	public bool StopSign;
	public bool stopCheckerBool;
	public bool RightIndicator_On;
	public bool LeftIndicator_On;
	public bool RightIndicatorChecker;
	public bool RightIndicatorChecker_Bool;
	public bool LeftIndicatorChecker;
	public bool LeftIndicatorChecker_Bool;
	public bool Race_Pressed_Flag;
	public bool SpeedLimitBool;
	public bool SpeedLimitChecker_Bool;
	public bool LaneChanger_bool;
	public bool NoParking_Bool;
	public bool Uturn_Check;
	public bool No_Uturn_Check;
	//**********************************************
	[Header("-------Foul Texts------------------")]
	public Text SeatBelt_FoulText;
	public Text Slow_FoulText;
	public Text Stop_FoulText;
	public Text Indicator_FoulText;
	public Text SpeedLimit_FoulText;
	public Text LaneChanger_FoulText;
	//**********************************************
	[Header("-------Appreciate Texts----------------")]
	public Text SeatBelt_AppreciateText;
	public Text Slow_AppreciateText;
	public Text Stop_AppreciateText;
	public Text Indicator_AppreciateText;
	public Text SpeedLimit_AppreciateText;
	public Text LaneChanger_AppreciateText;
	//**********************************************
	[Header("------Others-------------------")]
	public GameObject Current_car;
	public float firstSpeed ;
	public float SecondSpeed ;
	public Button SeatBeltButton;
	public Button EngineStartButton;
	public Sprite SeatbeltOn_Image;
	public Sprite seatbeltOff_Image;
	public Sprite engineoffimage;
	public Sprite engineonimage;

	void  Start () {

		// A missing key reads as 0, so the panel shows while the stored count is 0, 1 or 2. That
		// means it appears on the first three level loads, going from 2 to 3 on the last one.
		if(PlayerPrefs.GetInt("IntroPanel") <= 2)
		{
			IntroPanel.gameObject.SetActive(true);
			PlayerPrefs.SetInt("IntroPanel",PlayerPrefs.GetInt("IntroPanel") + 1);
		}
		else
		{
			IntroPanel.gameObject.SetActive(false);
		}

		ObjectiveImage.gameObject.SetActive(true);

		// LevelSelected is 1-based, as set by LevelSelection.Select_Level, so level 1 reads entry
		// 0. ObjectiveTexts and Levels both need an entry for every playable level.
		ObjectiveText.text = ObjectiveTexts[PlayerPrefs.GetInt("LevelSelected") - 1];

		// A tiny nonzero scale makes physics, Invoke and the timer crawl while the objective panel
		// is up. OkPressed puts it back to 1.
		Time.timeScale = 0.000001f;

		// CarNumber is used directly as a 0-based index, unlike LevelSelected.
		Cars[PlayerPrefs.GetInt("CarNumber")].SetActive(true);

		Levels[PlayerPrefs.GetInt("LevelSelected") - 1].SetActive(true);

		FindObjectOfType<RCC_Camera>().playerCar = Cars[PlayerPrefs.GetInt("CarNumber")].transform;

		FindObjectOfType<RCC_FixedCamera>().currentCar = Cars[PlayerPrefs.GetInt("CarNumber")].transform;

		Current_car = Cars[PlayerPrefs.GetInt("CarNumber")];

		// FindWithTag only finds active objects, so the spawn point of the level switched on above
		// is found. Position and rotation are both copied from it.
		Current_car.transform.position = GameObject.FindWithTag("SpawnPoint").transform.position;

		Current_car.transform.rotation = GameObject.FindWithTag("SpawnPoint").transform.rotation;

	}

	void Update()
	{
		// The seatbelt check only runs once the engine is running. It stops for good after
		// CheckSpeed sets seatbeltCheckbool, so it is judged once per level.
		if(Current_car.GetComponent<RCC_CarControllerV3>().engineRunning && !seatbeltCheckbool)
		{
			CheckSpeed();
		}

		// stopCheckerBool is true only while the car is inside a StopPole zone. Dropping below 3
		// there latches StopSign, which the zone exit reads.
		if(stopCheckerBool && Current_car.GetComponent<RCC_CarControllerV3>().speed < 3)
		{
			StopSign = true;
		}


		// Turning the indicator on at any moment inside a turn zone latches the checker. The turn
		// is judged only when the car leaves the zone.
		if(RightIndicatorChecker_Bool && RightIndicator_On)
		{
			RightIndicatorChecker = true;
		}

		if(LeftIndicatorChecker_Bool && LeftIndicator_On)
		{
			LeftIndicatorChecker = true;
		}

		// Going over 60 inside a SpeedLimit zone clears the zone flag and sets SpeedLimitBool.
		// This gives exactly one penalty and stops the exit handler from also showing praise.
		if(SpeedLimitChecker_Bool && Current_car.GetComponent<RCC_CarControllerV3>().speed > 60 && !SpeedLimitBool && SpeedLimitChecker_Bool )
		{
			SpeedLimitChecker_Bool = false;
			SpeedLimitBool = true;
			SpeedLimit_FoulText.gameObject.SetActive(true);
			// DrivingPoints has no lower bound here. For example, 100 points after 21 fouls
			// becomes -5.
			PlayerPrefs.SetInt("DrivingPoints",PlayerPrefs.GetInt("DrivingPoints") - 5);
		}
	}

	public void PausePressed()
	{
		PauseImage.gameObject.SetActive(true);
		Time.timeScale = 0.00001f;
	}

	public void ResumePressed()
	{
		SoundManager.instance.OnButtonPressedSound();

		Time.timeScale = 1;
		PauseImage.gameObject.SetActive(false);
	}

	public void RestartPressed()
	{
		// Lives are only taken away in LevelFailedInvoke. At 0 lives, restart sends the player to
		// the main menu instead of reloading the level.
		if(PlayerPrefs.GetInt("Lives") > 0)
		{
			loadingImage.gameObject.SetActive(true);
			// timeScale is global and stays set across scene loads, so it is reset before loading,
			// away from the near-zero pause value.
			Time.timeScale = 1;
			SceneManager.LoadScene(Application.loadedLevelName);
		}
		else
		{
			loadingImage.gameObject.SetActive(true);
			Time.timeScale = 1;
			SceneManager.LoadScene("MainMenu");
		}
	}

	public void NextPressed()
	{
		loadingImage.gameObject.SetActive(true);
		// The level number is raised first, then capped. For example, level 10 becomes 11, is
		// stored back as 10, and the main menu loads. Otherwise GamePlay reloads with the same
		// CarNumber.
		PlayerPrefs.SetInt("LevelSelected",PlayerPrefs.GetInt("LevelSelected") + 1);
		if(PlayerPrefs.GetInt("LevelSelected") > 10)
		{
			PlayerPrefs.SetInt("LevelSelected",10);
			SceneManager.LoadScene("MainMenu");
		}
		else
		{
			SceneManager.LoadScene("GamePlay");
		}
	}

	public void HomePressed()
	{
		loadingImage.gameObject.SetActive(true);
		SceneManager.LoadScene("MainMenu");
	}
	
	public void OkPressed()
	{
		Time.timeScale = 1;
		ObjectiveImage.gameObject.SetActive(false);
	}

	/// <summary>
	/// Always adds 500 coins. Only when the selected level equals LevelInfo, LevelInfo advances by one
	/// and its unlock key LevelInfo&lt;n+1&gt; is set. On level 10 with fewer than 50 points, only the message changes.
	/// </summary>
	public void LevelComplete()
	{
		PlayerPrefs.SetInt("CoinsEarned",PlayerPrefs.GetInt("CoinsEarned") + 500);

		LevelComleteTExt.text = "You have " + PlayerPrefs.GetInt("DrivingPoints") + "/100 Driving Points";
		if(PlayerPrefs.GetInt("LevelSelected") == PlayerPrefs.GetInt("LevelInfo"))
		{
			if(PlayerPrefs.GetInt("LevelSelected") == 10 && PlayerPrefs.GetInt("DrivingPoints") < 50)
			{
				LevelComleteTExt.text = "You have    " + PlayerPrefs.GetInt("DrivingPoints") + "/100   Driving Points which are not enough to be a good driver. Try Again";
			}
			PlayerPrefs.SetInt("LevelInfo",PlayerPrefs.GetInt("LevelInfo") + 1);
			// The key name uses the already-raised value. For example, LevelInfo 3 becomes 4 and
			// writes LevelInfo4 = 1, which LevelSelection.Start reads to unlock the Level_4
			// button.
			PlayerPrefs.SetInt("LevelInfo" + PlayerPrefs.GetInt("LevelInfo"),1);
		}

		// The 2 second delay runs in scaled time, so it only lasts 2 real seconds while timeScale
		// is 1.
		Invoke("LevelCompletedInvoke",2.0f);
	}

	public void LevelCompletedInvoke()
	{
		LevelCompleteImage.gameObject.SetActive(true);
		Time.timeScale = 0.000001f;
	}

	public void LevelFail()
	{
			Invoke("LevelFailedInvoke",2.0f);
	}
	
	public void LevelFailedInvoke()
	{
		LevelFailImage.gameObject.SetActive(true);
		// Lives drop by one each time the fail screen appears, with no floor. RestartPressed and
		// LevelSelection read the result.
		int lives = PlayerPrefs.GetInt("Lives");
		lives--;
		PlayerPrefs.SetInt("Lives",lives);
		Time.timeScale = 0.00001f;
	}

	public void SeatBeltPressed()
	{
		if(!SeatBeltIs_On)
		{
			SeatBeltIs_On = true;
			// The button sprite is the only visual sign of the state. CheckSpeed reads
			// SeatBeltIs_On at the moment the car first goes over 5.
			SeatBeltButton.GetComponent<Image>().sprite = SeatbeltOn_Image;
		}
		else if(SeatBeltIs_On)
		{
			SeatBeltIs_On = false;
			SeatBeltButton.GetComponent<Image>().sprite = seatbeltOff_Image;
		}
	}

	public void EngineButonPressed()
	{
		if(!EngineOn)
		{
			EngineOn = true;
			EngineStartButton.GetComponent<Image>().sprite = engineonimage;
		}
		else if(EngineOn)
		{
			EngineOn = false;
			EngineStartButton.GetComponent<Image>().sprite = engineoffimage;
		}
	}

	public void RightIndicatorPressed()
	{
		// Each press flips the state. Update only latches it while the car is inside the matching
		// turn zone.
		RightIndicator_On = !RightIndicator_On;
	}

	public void LeftIndicatorPressed()
	{
		LeftIndicator_On = !LeftIndicator_On;
	}

	public void RacePressed()
	{
		SoundManager.instance.OnButtonPressedSound();
		// The flag is true only between the press and release events.
		Race_Pressed_Flag = true;
	}

	public void RaceReleased()
	{
		Race_Pressed_Flag = false;
	}

	public void 	CheckSpeed()
	{
		// The first frame above 5 decides the outcome. With no belt, the player gets the foul text
		// and loses 5 points; with the belt on, the praise text shows. Either way
		// seatbeltCheckbool latches, so fastening the belt after passing 5 changes nothing.
		if(Current_car.GetComponent<RCC_CarControllerV3>().speed > 5 && !SeatBeltIs_On && !seatbeltCheckbool)
		{
			seatbeltCheckbool = true;
			SeatBelt_FoulText.gameObject.SetActive(true);
			PlayerPrefs.SetInt("DrivingPoints",PlayerPrefs.GetInt("DrivingPoints") - 5);
		}
		else if(Current_car.GetComponent<RCC_CarControllerV3>().speed > 5 && SeatBeltIs_On && !seatbeltCheckbool)
		{
			seatbeltCheckbool = true;
			SeatBelt_AppreciateText.gameObject.SetActive(true);
		}
	}

	public void CrossPressed()
	{
		SoundManager.instance.OnButtonPressedSound();
		IntroPanel.gameObject.SetActive(false);
	}
}
