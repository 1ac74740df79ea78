/*
 * Level selection screen. It reads saved progress from PlayerPrefs, where LockedFrom is the first
 * locked level index, and shows a lock overlay on each level button at or beyond that index.
 * Pressing an unlocked level saves it as LevNo before gameplay loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
 
public class SelectionUI : MonoBehaviour {

    public GameObject[] LockedArr;
    public GameObject LockedText,PlayButton;
    int LevNO, LockedFrom;
	void Start () {
        LockedText.SetActive(false);
        PlayButton.SetActive(true);
        LevNO = PlayerPrefs.GetInt("LevNo");
        LockedFrom = PlayerPrefs.GetInt("LockedFrom");
        // GetInt returns 0 for a missing key, so on a first run this stores 1 and level 0 starts
        // unlocked.
        if (LockedFrom == 0)
            PlayerPrefs.SetInt("LockedFrom",1);
        LockedFrom = PlayerPrefs.GetInt("LockedFrom");
        // With LockedFrom 3, overlays 0 to 2 are hidden and every later one is shown.
        for (int i=0; i<LockedArr.Length; i++)
        {
            if (i < LockedFrom)
                LockedArr[i].SetActive(false);
            else
                LockedArr[i].SetActive(true); 
        }
        
        

    }

    public void LevButtonPressed(int L)
    {
        // A locked press leaves LevNo at its previous value, so Play would start the last chosen
        // unlocked level.
        if (L<LockedFrom)
        {
            PlayButton.SetActive(true);
            LockedText.SetActive(false);
            PlayerPrefs.SetInt("LevNo",L);

        }
        else
        {
            PlayButton.SetActive(false);
            LockedText.SetActive(true);
        }        
    }
    public void PlayButtonOnClick()
    {
        Time.timeScale = 1f;
        MASHApplication.LoadLevel("Gameplay_FlyingDolphin");
    }
    public void BackButtonOnClick()
    {
        Time.timeScale = 1f;
        MASHApplication.LoadLevel("ModeSelection");
    }

}
