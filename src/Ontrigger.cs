/*
 * One script serves many trigger colliders, and each one acts according to its own tag. It reacts
 * only to colliders tagged Player. On entry it sets GamePlayUi checker flags or records a speed.
 * On exit it judges the move, showing foul or praise text and taking 5 from DrivingPoints for
 * fouls. In car selection, a CarChecker trigger switches between the Select and Buy buttons based
 * on the car's stored ownership key.
 */
using UnityEngine;

public class Ontrigger : MonoBehaviour {

	private CarSelection carselect;
	private GamePlayUi gpui;
	// Use this for initialization
	void Start () {
		gpui = FindObjectOfType<GamePlayUi>();
		carselect = FindObjectOfType<CarSelection>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col)
	{
		if(this.gameObject.tag == "CarChecker" && col.gameObject.tag == "Player")
		{
			// The ownership key is the car object's name. A value of 0, or a missing key, shows
			// Buy with the car's price; a value of 1 shows Select.
			if(PlayerPrefs.GetInt(col.gameObject.name) == 0)
			{
				carselect.Selectbtn.gameObject.SetActive(false);
				carselect.Buybtn.gameObject.SetActive(true);
				carselect.PriceText.text = col.gameObject.GetComponent<CarUnlockStatus>().CarPrice.ToString();
			}
			else if(PlayerPrefs.GetInt(col.gameObject.name) == 1)
			{
				carselect.Selectbtn.gameObject.SetActive(true);
				carselect.Buybtn.gameObject.SetActive(false);
			}
		}

		if(this.gameObject.tag == "Parking" && col.gameObject.tag == "Player")
		{
			gpui.ParkingImage.gameObject.SetActive(true);
		}

		if(this.gameObject.tag == "SpeedChecker" && col.gameObject.tag == "Player")
		{
			// The entry speed here is the baseline that the SlowPole exit compares against.
			gpui.firstSpeed = col.gameObject.GetComponent<RCC_CarControllerV3>().speed;
		}

		if(this.gameObject.tag == "StopPole" && col.gameObject.tag == "Player")
		{
			gpui.stopCheckerBool = true;
		}

		if(this.gameObject.tag == "RightTurn" && col.gameObject.tag == "Player")
		{
			gpui.RightIndicatorChecker_Bool = true;
		}

		if(this.gameObject.tag == "LeftTurn" && col.gameObject.tag == "Player")
		{
			gpui.LeftIndicatorChecker_Bool = true;
		}

		if(this.gameObject.tag == "SpeedLimit" && col.gameObject.tag == "Player")
		{
			gpui.SpeedLimitChecker_Bool = true;
		}

		// The first entry sets LaneChanger_bool, so the penalty comes once per level. A
		// LaneChangerExit praises only if that flag was never set.
		if(this.gameObject.tag == "LaneChanger" && col.gameObject.tag == "Player" && !gpui.LaneChanger_bool)
		{
			gpui.LaneChanger_bool = true;
			gpui.LaneChanger_FoulText.gameObject.SetActive(true);
			PlayerPrefs.SetInt("DrivingPoints",PlayerPrefs.GetInt("DrivingPoints") - 5);
		}

		if(this.gameObject.tag == "LaneChangerExit" && col.gameObject.tag == "Player" && !gpui.LaneChanger_bool)
		{
			gpui.LaneChanger_AppreciateText.gameObject.SetActive(true);
		}

		if(this.gameObject.tag == "NoParking" && col.gameObject.tag == "Player")
		{
			gpui.NoParking_Bool = true;
		}

		if(this.gameObject.tag == "Uturn" && col.gameObject.tag == "Player")
		{
			gpui.Uturn_Check = true;
		}

		// No_Uturn_Check only gets set once a Uturn zone has been entered.
		if(this.gameObject.tag == "NoUTurn" && col.gameObject.tag == "Player" && gpui.Uturn_Check)
		{
			gpui.No_Uturn_Check = true;
		}

	}

	void OnTriggerExit(Collider col)
	{

		if(this.gameObject.tag == "Parking" && col.gameObject.tag == "Player")
		{
			gpui.ParkingImage.gameObject.SetActive(false);
		}

		if(this.gameObject.tag == "SlowPole" && col.gameObject.tag == "Player")
		{
			Debug.Log(col.gameObject.name);
			// A foul needs both a higher speed than the recorded baseline and at least 20. For
			// example, baseline 25 and exit 30 is a foul; baseline 35 and exit 30 gets praise;
			// baseline 10 and exit 15 also gets praise, because 15 is below 20.
			gpui.SecondSpeed = col.gameObject.GetComponent<RCC_CarControllerV3>().speed;
			if(gpui.SecondSpeed > gpui.firstSpeed && col.gameObject.GetComponent<RCC_CarControllerV3>().speed >= 20)
			{
				gpui.Slow_FoulText.gameObject.SetActive(true);
				PlayerPrefs.SetInt("DrivingPoints",PlayerPrefs.GetInt("DrivingPoints") - 5);
			}
			else
			{
				gpui.Go_Slow = true;
				gpui.Slow_AppreciateText.gameObject.SetActive(true);
			}
		}

		if(this.gameObject.tag == "StopPole" && col.gameObject.tag == "Player")
		{
			// Clearing the flag stops Update from latching StopSign after the car leaves. The
			// judgement below reads whatever was latched while the car was inside.
			gpui.stopCheckerBool = false;
		}

		if(this.gameObject.tag == "StopPole" && col.gameObject.tag == "Player")
		{
			if(!gpui.StopSign)
				{
					gpui.Stop_FoulText.gameObject.SetActive(true);
				PlayerPrefs.SetInt("DrivingPoints",PlayerPrefs.GetInt("DrivingPoints") - 5);
				}
			else if(gpui.StopSign)
				{
					gpui.Stop_AppreciateText.gameObject.SetActive(true);
				}
		}

		if(this.gameObject.tag == "RightTurn" && col.gameObject.tag == "Player")
		{
			gpui.RightIndicatorChecker_Bool = false;
		}


		if(this.gameObject.tag == "RightTurn" && col.gameObject.tag == "Player")
		{
			// The checker was latched in GamePlayUi.Update if the right indicator was on at any
			// point inside the zone.
			if(gpui.RightIndicatorChecker)
			{
				gpui.Indicator_AppreciateText.gameObject.SetActive(true);
			}
			else
			{
				gpui.Indicator_FoulText.gameObject.SetActive(true);
				PlayerPrefs.SetInt("DrivingPoints",PlayerPrefs.GetInt("DrivingPoints") - 5);
			}
		}

		if(this.gameObject.tag == "LeftTurn" && col.gameObject.tag == "Player")
		{
			gpui.LeftIndicatorChecker_Bool = false;
		}


		if(this.gameObject.tag == "LeftTurn" && col.gameObject.tag == "Player")
		{
			if(gpui.LeftIndicatorChecker)
			{
				gpui.Indicator_AppreciateText.gameObject.SetActive(true);
			}
			else
			{
				gpui.Indicator_FoulText.gameObject.SetActive(true);
				PlayerPrefs.SetInt("DrivingPoints",PlayerPrefs.GetInt("DrivingPoints") - 5);
			}
		}

		// Praise only comes if the zone flag is still set. Update clears that flag when the limit
		// is broken, so each SpeedLimit zone gives either a foul or praise, never both.
		if(this.gameObject.tag == "SpeedLimit" && col.gameObject.tag == "Player" && !gpui.SpeedLimitBool && gpui.SpeedLimitChecker_Bool)
		{
			gpui.SpeedLimitChecker_Bool = false;
			gpui.SpeedLimit_AppreciateText.gameObject.SetActive(true);
		}

		if(this.gameObject.tag == "NoParking" && col.gameObject.tag == "Player")
		{
			gpui.NoParking_Bool = false;
		}
	}
	}
