/*
 * Drives a fish that leaves its spline path to chase and attack the player, then goes back to
 * where it left the path. Each LateUpdate measures the distance to the player. Inside SiteRadius
 * the fish detaches from its path parent and follows the player. Inside AttackRadius it attacks
 * and drains the player's health once a second. Once outside SiteRadius, it follows a saved marker
 * back and reattaches to the path when the follower reports arrival.
 */
using UnityEngine;

public class FishAttackAI : MonoBehaviour {
	private int LevNO;
	private int LockedFrom;

	public FishName Name;

	public GameObject PathParent;
	public bool isInSite = false;
	public bool isAttacking = false;
	private GameObject Player;
	private FishSimulator PlayerFish;
	/// <summary>
	/// SiteRadius 20 starts the chase and AttackRadius 3 starts the attack; both are compared with
	/// strict less-than.
	/// </summary>
	private float SiteRadius = 20f , AttackRadius = 3f;
	public float CurrentDistance = 5f;
	private float MaxRange = 500f;
	public SmoothFollowCSharp Follow;
	public bool isGettingBackToTrack = false;
	public bool isFollowingTrack = true;
	
	/// <summary>
	/// Unparented scene object that stores the world position and rotation the fish had when it
	/// left its path, and serves as the target for the trip back.
	/// </summary>
	private GameObject BeforeDetrackTransform;
	
	public Animator FishAnimator ;

	public float Currenthealth;
	public float MaxHealth = 100f;
	
	// Use this for initialization
	void Start () {
		LevNO = PlayerPrefs.GetInt("LevNo");
		LockedFrom = PlayerPrefs.GetInt("LockedFrom");
		Player = GameObject.FindGameObjectWithTag ("Player");
		Follow = this.gameObject.GetComponent <SmoothFollowCSharp>();
		BeforeDetrackTransform = new GameObject ();
		BeforeDetrackTransform.name = "BeforeDetrackTransform";
		BeforeDetrackTransform.transform.parent = null;
		FishAnimator = this.gameObject.GetComponent<Animator>();
		PlayerFish = Player.GetComponent <FishSimulator>();
		Currenthealth = MaxHealth;
	}
	
	private void EnableInSite(){
		isInSite = true;
		StartAttackFollow ();
	}

	private void DisableInSite(){
		isInSite = false;
		Follow.target = null;
	}

	private void DisablePath() {
		// The guard keeps a second entry into the site from overwriting the saved pose while the
		// fish is already off its path.
		if (isFollowingTrack) {
			BeforeDetrackTransform.transform.position = this.transform.position;
			BeforeDetrackTransform.transform.rotation = this.transform.rotation;

			this.transform.parent = null;
			isFollowingTrack = false;
			PathParent.GetComponent <SWS.splineMove>().Pause();
		}
		isGettingBackToTrack = false;
	}

	private void FollowPathAgain() {
		PathParent.GetComponent <SWS.splineMove>().Resume();
		// Resuming the spline and reparenting the fish to the path parent lets it travel with the
		// path again, starting from the saved pose.
		this.transform.parent = PathParent.transform;
		this.transform.position = BeforeDetrackTransform.transform.position;
		this.transform.rotation = BeforeDetrackTransform.transform.rotation;
		isGettingBackToTrack = false;
		isFollowingTrack = true;
		Follow.target = null;
	}

	private void BackToPath() {
		Follow.target = BeforeDetrackTransform.transform;
		Follow.distance = 1f;
		isGettingBackToTrack = true;
	}

	private void StartAttackFollow() {
		Follow.target = Player.transform;
		Follow.distance = 1f;
	}

	private void StopAttackAndStartFollow() {
		isAttacking = false;
		// stop attack
		FishAnimator.SetBool ("Attack", false);
		StartAttackFollow ();
		if (this.IsInvoking ("ReducePlayerHealth")) {
			CancelInvoke ("ReducePlayerHealth");
		}
		// The player's attacked-prey link is cleared only if it still points at this fish, so
		// leaving one attacker does not cancel the player's attack on another.
		if (PlayerFish.AttackedPrey == this.gameObject && PlayerFish.AttackedPrey != null) {
			PlayerFish.AttackedPrey = null;
			PlayerFish.DisableManualAttack ();
		}
	}

	private void ReducePlayerHealth() {
		PlayerFish.IncrementHealthBy (-1);
	}

	public void ReduceHealth() {
		// Each call removes 20 points. With MaxHealth at 100, the fifth hit brings health to
		// exactly 0, and only the sixth takes it to -20, below zero, so the fish is eaten.
		Currenthealth-=20f;
		if(Currenthealth<0f){

			PlayerFish.EatPrey(this.gameObject);
			
			if (this.gameObject.GetComponent <BoxCollider>() != null){
				Destroy (this.gameObject.GetComponent <BoxCollider>());
			}
			if (this.gameObject.GetComponent <Animation>() != null){
				Destroy (this.gameObject.GetComponent <Animation>());
			}
			if (this.gameObject.GetComponent <Animator>() != null){
				Destroy (this.gameObject.GetComponent <Animator>());
			}
			
			
			CountAttackedFishKill();
			
			Destroy(BeforeDetrackTransform);
			Destroy(this.gameObject.GetComponent <FishAttackAI>());
			Destroy (this.gameObject.GetComponent <SmoothFollowCSharp>());

			PlayerFish.EatPreyFinally(this.gameObject);

			this.gameObject.SendMessage("TestAllDeath");
		}
	}

	private void CountAttackedFishKill() {
		// A kill is counted only on levels 2, 5, 8 and 11, and only for a fish whose Name is
		// AttackedFish.
		if (LevNO == 2) {
			if(Name.ToString() == "AttackedFish"){
				LevHandling.CounterOfHuman_TopWater++;
			}
		}
		
		if (LevNO == 5) {
			if(Name.ToString() == "AttackedFish"){
				LevHandling.CounterOfHuman_TopWater++;
			}
		}
		
		if (LevNO == 8) {
			if(Name.ToString() == "AttackedFish"){
				LevHandling.CounterOfHuman_TopWater++;
			}
		}
		
		if (LevNO == 11) {
			if(Name.ToString() == "AttackedFish"){
				LevHandling.CounterOfHuman_TopWater++;
			}
		}
	}
	
	private void StopFollowAndAttack() {
		isAttacking = true;
		Follow.target = null;
		// start attack
		FishAnimator.SetBool ("Attack", true);
		// The first damage tick comes after one second, then one tick every second until
		// StopAttackAndStartFollow cancels it.
		InvokeRepeating ("ReducePlayerHealth",1,1);
		PlayerFish.AttackedPrey = this.gameObject;
		PlayerFish.EnableManualAttack ();
	}

	// Update is called once per frame
	void LateUpdate () {
		CurrentDistance = Vector3.Distance (Player.transform.position, this.transform.position);
		if (CurrentDistance < SiteRadius) {
			if (!isInSite) {
				// i was outside the site and now i'm inside it
				EnableInSite();
				
				DisablePath();
			} else {
				// i'm already inside the site
				if (CurrentDistance < AttackRadius) {
					// i'm so close to player
					if (!isAttacking) {
						// i just entered the attack radius so now i need to attack
						StopFollowAndAttack ();
					} else {
						// i'm already attacking
					}
				} else {
					// i am not in the attack raduis
					if (isAttacking){
						// i come out from the attack radius so now i need to start follow
						// stop attack and start follow
						StopAttackAndStartFollow();
					}
				}
			}
		} else {
			if (isInSite) {
				// i'm going out from the site
				DisableInSite();
				
				BackToPath();
			}
		}
		
		
		// The trip back ends when the follower reports ReachedDistance; checking isFollowingTrack
		// keeps the fish from reattaching twice.
		if (isGettingBackToTrack) {
			if(Follow.ReachedDistance && !isFollowingTrack){
				FollowPathAgain ();
			}
		}
		
	}
}
