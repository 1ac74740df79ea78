using UnityEngine;

public class AttackingAnimalsScript : MonoBehaviour {

	// Use this for initialization
    public UIHandler UiHandlerScript;
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (transform.childCount >= 2 && !IsInvoking("Cal") && !UiHandlerScript.GameCompleteDialogue.activeSelf) { Invoke("Cal",0.01f); }
	}

    void Cal() {
        // Rechecked after the delay; GetChild(2), the third child, throws unless count exceeds 2.
        if (transform.childCount > 2 && transform.GetChild(2).name == "Shark_Attacking(Clone)")
        {
            UiHandlerScript.GameComplete();
        }
    }
}
