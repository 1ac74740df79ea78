using UnityEngine;

/// <summary>
/// While Enabled, keeps the Rigidbody floating at the water line (y 0): below it, an upward push that grows with depth.
/// </summary>
public class Buoyancy : MonoBehaviour {

	public bool Enabled = true;
	private float UpwardForce = 40f;
	private Rigidbody rigid;

	void Start () {
		rigid = GetComponent<Rigidbody> ();
	}

	void Update () {
		if (Enabled && transform.position.y < 0f) {
			rigid.AddForce (new Vector3 (0, -transform.position.y * UpwardForce, 0));
		}
	}
}
