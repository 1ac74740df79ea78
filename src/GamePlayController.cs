/*
 * Sets up the chosen level when the scene starts. It reads the saved level number, moves the
 * player to that level's start point, activates that level and destroys the others. Two seconds
 * later it shows that level's help text and slows game time almost to a stop.
 */
using UnityEngine;
using UnityEngine.UI; 

public class GamePlayController : MonoBehaviour 
{
	
	public static int LevelNO;
	public static int UnLockedLev;
	public GameObject[] PlayerPositionAtStart;
	
	public GameObject[] LevelArr;
	
	public GameObject HelpDialogue;

	public Text HelpingText;

	public string[] HelpTextArr;

	public GameObject Player;

	// Use this for initialization
	void Start()                                          
	{ 
		HelpDialogue.SetActive(false);
		LevelNO = PlayerPrefs.GetInt("LevNo");
		UnLockedLev = PlayerPrefs.GetInt ("LockedFrom");
		// A stored value of 0 is treated as unset, so the first run saves 1 as the unlocked level.
		if (UnLockedLev == 0) {
			PlayerPrefs.SetInt("LockedFrom", 1);
		}

		Debug.Log ("Level No is &&&&& " + LevelNO);
		for (int i = 0, max = LevelArr.Length; i < max; i++) {
			if (LevelNO == i) {
				Player.transform.position = PlayerPositionAtStart[i].transform.position;
				LevelArr[i].SetActive(true);
				AdInitializer.LogFlurryEvent ("Level"+i);
			}else{
				Destroy(LevelArr[i]);
			}	
		}

		Invoke ("Help",2f);

	}
	
	// Update is called once per frame
	void Update()                                       
	{
		
	}

	void Help(){
		HelpingText.text = HelpTextArr [LevelNO];
		HelpDialogue.SetActive (true);
		Time.timeScale = 0.0001f;
	}
}
