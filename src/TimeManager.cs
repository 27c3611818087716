using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Level countdown. Minute and Seconds are set in the Inspector, and reaching zero fails the level
/// once.
/// </summary>
public class TimeManager : MonoBehaviour {

	public int Minute;
	public float Seconds = 59;
	[FormerlySerializedAs("a")]
	public bool TimerStopped;
	public bool TimerBool;

	private GamePlayUi gp_ui;
	// Use this for initialization
	void Start () {

		gp_ui = FindObjectOfType<GamePlayUi>();
		gp_ui.TimerText.text =   "0" + Minute + " : " + Seconds.ToString("F0");	
	}
	
	// Update is called once per frame
	void Update () {

		if(!TimerStopped)
		GameTimer();
	}

	public void GameTimer()
	{
		Seconds -= Time.deltaTime;
		// When seconds run out, the count rolls to 59 and not 60. Starting at Minute 1 and Seconds
		// 59 gives about 118 seconds.
		if(Seconds <= 0  & Minute > 0)
		{
			Minute--;
			Seconds = 59;
		}
		else if(Seconds == 0  && Minute > 0)
		{
			Seconds = 59;
			
		}
		else if(Seconds < 0 && Minute == 0 && !TimerStopped)
		{
			// TimerStopped stops the countdown, so LevelFail is called only once.
			TimerStopped = true;
			gp_ui.LevelFail();
		}

		// The leading "0" assumes Minute is below 10.
		if(Seconds < 9.5f)
			gp_ui.TimerText.text = "0" + Minute + " : 0" + Seconds.ToString("F0");
		else
			gp_ui.TimerText.text = "0" + Minute + " : " + Seconds.ToString("F0");
	}
}
