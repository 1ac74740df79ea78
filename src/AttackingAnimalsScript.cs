/*
 * Each frame it checks this object's children and ends the game through the UI handler once a
 * third child named "Shark_Attacking(Clone)" appears.
 */
using UnityEngine;

public class AttackingAnimalsScript : MonoBehaviour {

	// Use this for initialization
    public UIHandler UiHandlerScript;
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Waits until the completion dialogue shows, scheduling at most one delayed check at a
        // time.
        if (transform.childCount >= 2 && !IsInvoking("CompleteIfAttackerEaten") && !UiHandlerScript.GameCompleteDialogue.activeSelf) { Invoke("CompleteIfAttackerEaten",0.01f); }
	}

    void CompleteIfAttackerEaten() {
        // Index 2 exists only with three or more children.
        if (transform.childCount > 2 && transform.GetChild(2).name == "Shark_Attacking(Clone)")
        {
            UiHandlerScript.GameComplete();
        }
    }
}
