using UnityEngine;

/// <summary>
/// A fish with a death effect of its own, which the shark shows in place of the default blood.
/// </summary>
public class Prey : MonoBehaviour {
	public GameObject DeathParticle;
}
