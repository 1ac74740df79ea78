/*
 * Drives the in-game dialogues and level progression. Pausing, help, completion and failure drop
 * Time.timeScale near zero. Resuming, restarting and levelling up set it back to 1. Every scene
 * load here also resets LevHandling.CounterOfHuman_TopWater. Completion and level-up read and
 * write the LevNo and LockedFrom PlayerPrefs keys used by the level selection screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class UIHandler : MonoBehaviour
{

    public GameObject HelpDialogue, PauseScreenDialogue, GameCompleteDialogue, GameFailDialogue;
    int LevelNO , UnLockedLev;
    private bool LevUpCheck;
    /// <summary>
    /// Awake runs before any Start, so every dialogue is already hidden on the first frame.
    /// </summary>
    void Awake()
    {
        HelpDialogue.SetActive(false);
        PauseScreenDialogue.SetActive(false);
        GameCompleteDialogue.SetActive(false);
        GameFailDialogue.SetActive(false);
    }
     
    void Start()
    {
        // LevUpCheck lets LeveUpButtonPressed advance LevNo at most once for this handler.
        LevUpCheck = true;
    }

    public void PauseButtonPressed()
    {
        PauseScreenDialogue.SetActive(true);
        Time.timeScale = 0.001f;
    }

    public void ResumeButtonPressed()
    {
        Time.timeScale = 1f;
        PauseScreenDialogue.SetActive(false);
        HelpDialogue.SetActive(false);
    }

    public void GameComplete()
    {
        Time.timeScale = 0.0001f;
        LevelNO = PlayerPrefs.GetInt("LevNo");
        UnLockedLev = PlayerPrefs.GetInt("LockedFrom");
        if (LevelNO >= 11)
        {
            PlayerPrefs.SetInt("LockedFrom", 12);
            PlayerPrefs.SetInt("LockedFrom", 11);
        }
        // Only clearing the newest unlocked level unlocks another. With LevNo 4 and LockedFrom 5,
        // LockedFrom becomes 6. Replaying an older level changes nothing.
        if ((LevelNO+1) == UnLockedLev)
        PlayerPrefs.SetInt("LockedFrom", PlayerPrefs.GetInt("LockedFrom") + 1);
        GameCompleteDialogue.SetActive(true);
        LevHandling.CounterOfHuman_TopWater = 0;
        AdInitializer.ShowGameCompleteScreenAdd();
    }

    public void RestartButtonPressed()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("Gameplay_FlyingDolphin");
        LevHandling.CounterOfHuman_TopWater = 0;
    }


    public void RestartFreeModeButtonPressed()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("FreeGameplay_FlyingDolphin");
        LevHandling.CounterOfHuman_TopWater= 0;
        AdInitializer.ShowChartboost();

    }

    public void HomeButtonPressed()
    {
        SceneManager.LoadScene("LevelSelectionScene");
        LevHandling.CounterOfHuman_TopWater = 0;
        AdInitializer.ShowBackToMainMenuScreenAdd();
    }
    public void HomeFreeModeButtonPressed()
    {
        SceneManager.LoadScene("ModeSelection");
        LevHandling.CounterOfHuman_TopWater = 0;

    }
    /// <summary>
    /// SharkHealthBar calls this when its bar empties and this fail dialogue is not yet active.
    /// </summary>
    public void TimeOver()
    {
        GameFailDialogue.SetActive(true);
        Time.timeScale = 0.001f;
        LevHandling.CounterOfHuman_TopWater = 0;
        AdInitializer.ShowGameFaillScreenAdd();
    }


    public void HelpDialogueInGamePlayButtonPressed()
    {
        HelpDialogue.SetActive(true);
        Time.timeScale = 0.0001f;
    }



    public void LeveUpButtonPressed()
    {
        LevHandling.CounterOfHuman_TopWater = 0;
        LevelNO = PlayerPrefs.GetInt("LevNo");
        UnLockedLev = PlayerPrefs.GetInt("LockedFrom");
        if (LevUpCheck)
        {
            LevUpCheck = false;
            // LevNo advances only while it is below LockedFrom. After level 4 is cleared,
            // LockedFrom is 6, so LevNo becomes 5 and the reloaded gameplay scene plays it.
            if (LevelNO < UnLockedLev)
            {
                PlayerPrefs.SetInt("LevNo", PlayerPrefs.GetInt("LevNo") + 1);
            }
            
        }


        Time.timeScale = 1f;
        SceneManager.LoadScene("Gameplay_FlyingDolphin");
        
    }


}
