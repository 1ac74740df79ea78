using UnityEngine;

/// <summary>
/// Logs the free-mode start event once, when this object starts.
/// </summary>
public class FreeGamePlayEvent : MonoBehaviour {

	// Use this for initialization
	void Start () {
		AdInitializer.LogFlurryEvent ("Free Mode Start ");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
