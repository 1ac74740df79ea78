using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuHandler : MonoBehaviour {

    // Use this for initialization
    void Start () {
   
    }

    /// <summary>
    /// Loads the ModeSelection scene through MASHApplication.LoadLevel.
    /// </summary>
    public void LoadAdsTestSceneWithLoadingScreen()
    {
        MASHApplication.LoadLevel("ModeSelection");
    }

	


 
    // Update is called once per frame
    void Update () {
	
	}
}
