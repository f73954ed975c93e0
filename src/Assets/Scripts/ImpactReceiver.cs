/*
 * Gives a CharacterController knockback: AddImpact adds a flat horizontal push divided by mass,
 * and Update moves the controller by it while easing it toward zero.
 */
using UnityEngine;

public class ImpactReceiver : MonoBehaviour {
	
	public bool disable = false;
	public float mass = 3.0f;
	private CharacterController character;
	private Vector3 impact = Vector3.zero;
	
	void Start(){
		if(!disable){
		    character = GetComponent<CharacterController>();
		}
	}
	
	void Update(){
		if(!disable){
		    if(impact.magnitude > 0.2F){character.Move(impact * Time.deltaTime);}
	    	impact = Vector3.Lerp(impact, Vector3.zero, 5 * Time.deltaTime);
		}
	}
	
	public void AddImpact(Vector3 dir, float force, bool ignorelimit = false){
		// Force is capped at 200 unless ignorelimit is set.
		if(!ignorelimit&&force>200){
			force = 200;
		}
		dir.Normalize();
		dir.y = 0;
		impact += dir.normalized * force / mass;
	}
}
