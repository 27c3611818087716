/*
 * Decides whether a level is passed once Check_level_Completion is called, by reading
 * "LevelSelected" from PlayerPrefs and testing the flags held on the scene's GamePlayUi. Each
 * level from 1 to 10 needs some flags true and others false, then calls LevelComplete or
 * LevelFail. Any other level value does nothing. The GamePlayUi is found in Start, so the check
 * must not run before this object has started.
 */
using UnityEngine;

public class CompletionCheck : MonoBehaviour
{
    /// <summary>
    /// Found once in Start; null until then or if the scene has no GamePlayUi.
    /// </summary>
    GamePlayUi gpui;
 
    void Start()
    {
        
        gpui = FindObjectOfType<GamePlayUi>();
        
    }

    // Update is called once per frame
    void Update()
    {
      
    }

    /// <summary>
    /// Exactly one of LevelComplete or LevelFail is called for levels 1 to 10, so one call settles
    /// the result.
    /// </summary>
    public void Check_level_Completion()
    {
        if (PlayerPrefs.GetInt("LevelSelected") == 1)
        {
            // Levels 1, 4, 7 and 8 share this test: both flags true and SpeedLimitBool false.
            if (gpui.RightIndicatorChecker && gpui.Go_Slow && !gpui.SpeedLimitBool)
            {
                gpui.LevelComplete();

            }
            else
            {
                gpui.LevelFail();
            }
            
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 2)
        {
            // Same as level 1, and LaneChanger_bool must also be false.
            if (gpui.RightIndicatorChecker && gpui.Go_Slow && !gpui.SpeedLimitBool && !gpui.LaneChanger_bool)
            {
                gpui.LevelComplete();

            }
            else
            {
                gpui.LevelFail();

            }
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 3)
        {
            // Only level that tests Uturn_Check, with no indicator or Go_Slow requirement.
            if (gpui.Uturn_Check && !gpui.SpeedLimitBool && !gpui.NoParking_Bool)
            {
                gpui.LevelComplete();
            }
            else
            {
                gpui.LevelFail();

            }
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 4)
        {
            if (gpui.RightIndicatorChecker && gpui.Go_Slow && !gpui.SpeedLimitBool)
            {
                gpui.LevelComplete();
            }
            else
            {
                gpui.LevelFail();

            }

        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 5)
        {
            // Only SpeedLimitBool decides level 5; every other flag is ignored.
            if (!gpui.SpeedLimitBool)
            {
                gpui.LevelComplete();
            }
            else
            {
                gpui.LevelFail();

            }
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 6)
        {
            if (gpui.RightIndicatorChecker && gpui.Go_Slow && !gpui.NoParking_Bool && !gpui.LaneChanger_bool && !gpui.SpeedLimitBool)
            {
                gpui.LevelComplete();

            }
            else
            {
                gpui.LevelFail();

            }
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 7)
        {
            if (gpui.RightIndicatorChecker && gpui.Go_Slow && !gpui.SpeedLimitBool)
            {
                gpui.LevelComplete();

            }
            else
            {
                gpui.LevelFail();

            }
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 8)
        {
            if (gpui.RightIndicatorChecker && gpui.Go_Slow && !gpui.SpeedLimitBool)
            {
                gpui.LevelComplete();

            }
            else
            {
                gpui.LevelFail();

            }
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 9)
        {
            // Adds StopSign to the level 2 rule.
            if (gpui.RightIndicatorChecker && gpui.Go_Slow  && gpui.StopSign && !gpui.LaneChanger_bool && !gpui.SpeedLimitBool)
            {
                gpui.LevelComplete();

            }
            else
            {
                gpui.LevelFail();

            }
        }
        else if (PlayerPrefs.GetInt("LevelSelected") == 10)
        {
            // Strictest test: level 9's rule and NoParking_Bool false.
            if (!gpui.NoParking_Bool && gpui.RightIndicatorChecker && gpui.Go_Slow && gpui.StopSign && !gpui.LaneChanger_bool && !gpui.SpeedLimitBool)
            {
                gpui.LevelComplete();
            }
            else
            {
                gpui.LevelFail();
            }
        }
    }

}
