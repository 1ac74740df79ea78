using UnityEngine;

public class FishSimulator : MonoBehaviour
{
	///Level number
	private int LevNO;
	private int LockedFrom;
	/// The rigidbody to control very accuratly 
	private Rigidbody rigid;
	/// Wether the W is pressed or not 
	private bool keyPressedW;
	/// Wether A is pressed or not 
	private bool keyPressedA;
	/// Wether S is pressed or not 
	private bool keyPressedS;
	/// Wether D is pressed or not 
	private bool keyPressedD;
	///The boolean to check if the arrow front is pressed or not Ex: Button or Key 
	private bool keyPressedArrowForward;
	
	/// The rotation speed under water 
	public float UnderRotationSpeed = 0.01f;
	
	/// The maximum value of the swim velocity 
	public float SwimMaxVelocity = 5f;
	/// The real velocity the fish is now swimming in 
	private float CurrentVelocity;
	/// The acceleration value of the swim virtual velocity 
	public float SwimAcceleration = 5f;
	/// The state of the fish if the key Shift or the boost button is pressed 
	private bool keyPressedBoost;
	/// The current multiplier value of the boost the fish has , The value is between 1 and the Max value 
	private float BoostCurrentValue = 1f;
	/// The Maximum boost value, The value is between 1 and the Max value 
	public float BoostMaxValue = 1.5f;
	/// The acceleration value of the boost virtual velocity 
	public float BoostAcceleration = 1f;
	/// The reference to the buoyancy script, The script that allow me to play with the fish and not bounce to like a ball 
	private Buoyancy Buoy;
	/// Indicates player's state gameplay state
	private FishState CurrentState = FishState.WaterSurface;
	/// The time elapsed when the player in water surface gamestate 
	private float TimeOnSurface;
	/// The time elapsed when the player in under water gamestate 
	private float TimeInWater;
	/// The value that indicates how much up or down the fish is moving 
	private float RotateUp;
	/// The value that indicates the rotation of the fish on the side 
	private float RotateLeft;
	/// The value that indicates if the fish is moving forward 
	private float Forward;
	///The boolean value that indicates if the fish collides with the upper water area 
	private bool WaterUpColliding;
	
	public GameObject MouthJoint;
	public Animator AnimationController;
	public GameObject AttackedPrey;
	private GameObject EatenPrey;
	public GameObject BloodDefault;

	/// Health of the shark fish
	public float MaxHealth = 100;
	public float CurrentHealth = 100;
	public float HealthStarvingSpeed = 0.1f;
	public SharkHealthBar Bar;
	
	public GameObject ManualAttackButton;
	
	// Use this for initialization
	void Start ()
	{
		// PlayerPrefs.GetInt returns 0 when the key is missing.
		LevNO = PlayerPrefs.GetInt ("LevNo");
		LockedFrom = PlayerPrefs.GetInt ("LockedFrom");
		rigid = GetComponent<Rigidbody> ();
		Buoy = GetComponent<Buoyancy> ();

		if (AnimationController == null) {
			AnimationController = GetComponent<Animator> ();
		}
		ManualAttackButton.SetActive (false);
		
	}
	
	public void ForwardButtonDown ()
	{
		keyPressedArrowForward = true;
	}

	public void IncrementHealthBy (float value)
	{
		CurrentHealth += value;
		// Health is capped at the maximum, so 95 plus 10 gives 100.
		if (CurrentHealth > MaxHealth) {
			CurrentHealth = MaxHealth;
		}
	}
	
	public void ManualAttackButtonPressed ()
	{
		// A press during an attack is ignored, so only one DoneManualAttack is pending at a time.
		if (AnimationController.GetBool ("Attack")) {
			return;
		}
		
		AnimationController.SetBool ("Attack", true);
		Invoke ("DoneManualAttack", 1.0f);
	}
	
	public void DoneManualAttack ()
	{
		AnimationController.SetBool ("Attack", false);
		if (AttackedPrey != null) {
			AttackedPrey.GetComponent<FishAttackAI> ().ReduceHealth ();
		}
	}
	
	public void DisableManualAttack ()
	{
		ManualAttackButton.SetActive (false);
	}
	
	public void EnableManualAttack ()
	{
		ManualAttackButton.SetActive (true);
	}
	
	public void EatPreyFinally (GameObject P)
	{
		gameObject.SendMessage("DeathCall",P);
		Debug.Log ("Eat prey Inside");
		DisableManualAttack ();
		// The pending manual attack must not fire ReduceHealth on the prey that is now being
		// eaten.
		if (IsInvoking ("DoneManualAttack")) {
			CancelInvoke ("DoneManualAttack");
		}
		
		IncrementHealthBy (10);
		P.transform.parent = MouthJoint.transform;
		P.transform.localEulerAngles = new Vector3 (0, 0, 90);
		P.transform.localPosition = new Vector3 (-0.0122f, 0.0143f, 0.0133f);
		P.transform.localScale = new Vector3 (P.transform.localScale.x * 0.8f, P.transform.localScale.y * 0.8f,
		                                      P.transform.localScale.z * 0.8f);
		// While AttackedPrey is set, EatPrey ignores new prey. Two seconds later DoneAttack destroys
		// the eaten prey and clears AttackedPrey, unless a fish that started biting took its place.
		AttackedPrey = P;
		EatenPrey = P;
		
		GameObject FX = BloodDefault;
		if (P.GetComponent<Prey> () != null) {
			if (P.GetComponent<Prey> ().DeathParticle != null) {
				FX = P.GetComponent<Prey> ().DeathParticle;
			}
		}
		
		if (FX != null) {
			GameObject tempFx = Instantiate (FX);
			tempFx.transform.parent = MouthJoint.transform;
			tempFx.transform.localEulerAngles = new Vector3 (0, 90, 0);
			tempFx.transform.localPosition = new Vector3 (0, 0, 0);
			// The effect is unparented after placement, so it stays where the mouth was and does
			// not follow the shark.
			tempFx.transform.parent = null;
		}
		AnimationController.SetBool ("Attack", true);
		Invoke ("DoneAttack", 2.0f);
	}

	private void AttackingFishLevController()
	{
		
		Debug.Log("huhuhuhu ^^^^^ " + AttackedPrey.GetComponent<FishAttackAI>().Name);

	}
	
	public void EatPrey (GameObject P)
	{
		Debug.Log ("Eat prey");
		if (AttackedPrey == null) {
			EatPreyFinally (P);
		}
	}
	
	public void DoneAttack ()
	{
		AnimationController.SetBool ("Attack", false);
		Destroy (EatenPrey);
		if (AttackedPrey == EatenPrey) {
			AttackedPrey = null;
		}
	}
	
	
	public void ForwardButtonUp ()
	{
		keyPressedArrowForward = false;
	}
	
	
	private void ChangeFishStateFromWaterSurfaceToUnderWater ()
	{
		CurrentState = FishState.UnderWater;
		
		// Disable the buoyancy from the character
		Buoy.Enabled = false;
		// Disable the gravity from the character
		rigid.useGravity = false;
		
	}
	
	private void TestPlayerStateOnWaterUpCollission ()
	{
		WaterUpColliding = true;
	}
	
	private void TestPlayerStateOnWaterUpNotColliding ()
	{
		WaterUpColliding = false;
	}
	
	private void ChangeFishStateFromUnderWaterToWaterSurface ()
	{
		CurrentState = FishState.WaterSurface;
		Buoy.Enabled = true;
		rigid.useGravity = true;
	}

	

	
	private void TestPlayerStateOnWaterTopNotColliding ()
	{
		
		// Touching the upper water area forces the surface state, whatever the input.
		if (WaterUpColliding) {
			Debug.Log ("Log 2.0");
			ChangeFishStateFromUnderWaterToWaterSurface ();

		} else if (CurrentState == FishState.WaterSurface && RotateUp < 0 && keyPressedArrowForward) {
			Debug.Log ("Log 2.1");
			ChangeFishStateFromWaterSurfaceToUnderWater ();

			} 



		
		
	}
	
	private void TestPlayerStateOnWaterTopCollission ()
	{
		// Diving needs pitch down with forward held. Surfacing needs pitch level or up with
		// forward held.
		if (CurrentState == FishState.WaterSurface && RotateUp < 0 && keyPressedArrowForward) {
			ChangeFishStateFromWaterSurfaceToUnderWater ();
		} else if (CurrentState == FishState.UnderWater && RotateUp >= 0 && keyPressedArrowForward) {
			ChangeFishStateFromUnderWaterToWaterSurface ();
		}
	}
	
	void OnTriggerStay (Collider other)
	{
		if (other.CompareTag ("WaterTop")) {
			TestPlayerStateOnWaterTopCollission ();
		} else if (other.CompareTag ("WaterUp")) {
			TestPlayerStateOnWaterUpCollission ();
		}
	}
	
	void OnTriggerExit (Collider other)
	{
		if (other.CompareTag ("WaterTop")) {
			TestPlayerStateOnWaterTopNotColliding ();
		} else if (other.CompareTag ("WaterUp")) {
			TestPlayerStateOnWaterUpNotColliding ();
		}
	}
	
	public void ToggleBoost ()
	{
		keyPressedBoost = !keyPressedBoost;
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		CurrentHealth -= HealthStarvingSpeed * Time.deltaTime;
		// The bar receives a fraction of the maximum, so 50 out of 100 gives 0.5.
		Bar.SetHealthValue (CurrentHealth / MaxHealth);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (CurrentState == FishState.WaterSurface) {
			TimeOnSurface += Time.deltaTime;
		} else {
			TimeOnSurface = 0f;
		}
		
		if (CurrentState == FishState.UnderWater) {
			TimeInWater += Time.deltaTime;
		} else {
			TimeInWater = 0f;
		}
		
		 
		
		Vector3 Direction = new Vector3 (CnControls.CnInputManager.GetAxis ("Horizontal"), CnControls.CnInputManager.GetAxis ("Vertical"));
		
		
		if (keyPressedW) {
			RotateUp = 1;
		}
		
		if (keyPressedS) {
			RotateUp = -1;
		}
		
		if (keyPressedD) {
			RotateLeft = 1;
		}
		
		if (keyPressedA) {
			RotateLeft = -1;
		}
		
		if (keyPressedArrowForward) {
			Forward = 1;
		}
		
		// Keys override the stick. The stick value is used only when neither key of a pair is
		// held. If W and S are both held, S wins because it is assigned later.
		if (!keyPressedW && !keyPressedS) {
			RotateUp = Direction.y;
		}
		
		if (!keyPressedD && !keyPressedA) {
			RotateLeft = Direction.x;
		}

		// The rotation is in degrees per frame and is not scaled by Time.deltaTime.
		transform.Rotate (new Vector3 (0, RotateLeft, RotateUp));
		
		
		if (keyPressedArrowForward) {
			// With the defaults, speed goes from 0 to SwimMaxVelocity (5) in one second and falls
			// back just as fast.
			CurrentVelocity += Time.deltaTime * SwimAcceleration;
		} else {
			CurrentVelocity -= Time.deltaTime * SwimAcceleration;
		}
		
		if (CurrentVelocity < 0) {
			CurrentVelocity = 0;
		}
		
		if (CurrentVelocity > SwimMaxVelocity) {
			CurrentVelocity = SwimMaxVelocity;
		}
		
		if (keyPressedBoost) {
			// With the defaults, the boost climbs from 1 to 1.5 in half a second.
			BoostCurrentValue += Time.deltaTime * BoostAcceleration;
		} else {
			BoostCurrentValue -= Time.deltaTime * BoostAcceleration;
		}
		
		if (BoostCurrentValue < 1) {
			BoostCurrentValue = 1;
		}
		
		if (BoostCurrentValue > BoostMaxValue) {
			BoostCurrentValue = BoostMaxValue;
		}
		
		// With CurrentVelocity 5 and BoostCurrentValue 1.5, Speed is 7.5. The animator's Speed gets
		// the same value.
		float Speed = CurrentVelocity * BoostCurrentValue;
		
		
		if (CurrentState == FishState.UnderWater) {
			// Underwater, gravity and buoyancy are off, so velocity is set directly along the
			// fish's right axis and no other force moves it.
			rigid.velocity = transform.right * Speed;
		}
		
		if (CurrentState == FishState.WaterSurface && keyPressedArrowForward) {
			// At the surface, buoyancy and gravity stay active, so thrust is added as a force
			// rather than replacing the velocity.
			rigid.AddForce (transform.right * 100f * Time.deltaTime * Speed);
		}
		
		
		if (CurrentState == FishState.UnderWater) {
			// Unity reports eulerAngles in the range 0 to 360, so a slight negative tilt reads as
			// about 359 and still passes the greater-than-1 test. The rotation by minus x brings
			// that axis back toward zero while underwater.
			if (transform.eulerAngles.x < -1 || transform.eulerAngles.x > 1) {
				transform.Rotate (new Vector3 (transform.eulerAngles.x * -1, 0, 0));
				
			}
		}


		AnimationController.SetFloat ("Speed", Speed);



	}
}
