/*
 * Speeds up a spline mover and its child fish tagged Fish while the player is within a set
 * distance, and slows them back down when the player leaves. The isNear flag makes each switch
 * happen once per crossing, not every frame.
 */
using UnityEngine;

public class DistanceSpeed : MonoBehaviour {

	public SWS.splineMove Move;
	public float CurrentDistance = 0f;
	public GameObject Player;
	public bool isNear = false;
	public GameObject[] Fishes;

	public float MinDistanceToSpeedUp = 30f;
	public float NormalSpeed = 1.5f;
	public float FastSpeed = 3f; 

	private void Start () {
		Move = this.gameObject.GetComponent <SWS.splineMove>();
		Player = GameObject.FindGameObjectWithTag ("Player");
		Move.ChangeSpeed (NormalSpeed);

		//intilitaion array
		int num = 0;
		// Two passes over the children: the first counts the children tagged Fish so the array can
		// be sized, and the second fills the array in child order.
		for(int x = 0; x < this.transform.childCount; x++){
			
			GameObject g = this.transform.GetChild(x).gameObject;
			if(g.CompareTag("Fish")){
				num++;
			}
		}
		
		Fishes = new GameObject[num];
		
		num = 0;
		for(int x =0; x < this.transform.childCount; x++){
			
			GameObject g = this.transform.GetChild(x).gameObject;
			if(g.CompareTag("Fish")){
				Fishes[num] = g;
				num++;
			}
		}
	}
	
	private void ChangeAnimationSpeed(float sp){
		
		for(int i = 0 ; i<Fishes.Length ; i++)
		{  
			GameObject fish = Fishes[i];
			
			if( fish != null ){
				
				if( fish.GetComponent<Animation>() != null){
					fish.GetComponent<Animation>()["Motion"].speed = sp;
				}
				if( fish.GetComponent<Animator>() != null){
					fish.GetComponent<Animator>().SetFloat("Speed", sp);			
				}
			}
			
		}
	}

	private void LateUpdate () {
		CurrentDistance = Vector3.Distance (Player.transform.position, this.transform.position);
		// Example: with MinDistanceToSpeedUp at 30, a distance of 29.9 switches to the fast speed,
		// while a distance of exactly 30 counts as far.
		if (CurrentDistance < MinDistanceToSpeedUp) {
			if (!isNear) {
				isNear = true;
				Move.ChangeSpeed (FastSpeed);
				ChangeAnimationSpeed(3f);
			}
		} else {
			if (isNear) {
				isNear = false;
				Move.ChangeSpeed (NormalSpeed);
				ChangeAnimationSpeed(1f);
			}
		}
	
	}

}
