/*
 * Toggles a burrowed state. Dive sets canmovef, disables the capsule and moves the object to layer
 * 11, which the enemy sight raycasts ignore; Fly reverses all three.
 */
using UnityEngine;

public class sas_unique : MonoBehaviour {
	CapsuleCollider cc;
	public bool canmovef=false;
	
	// Use this for initialization
	void Start () {
		cc=GetComponent<CapsuleCollider> ();
	}
	
	void Dive () {
		canmovef = true;
		cc.enabled = false;
		gameObject.layer = 11;
	}

	void Fly(){
		canmovef = false;
		cc.enabled = true;
		gameObject.layer = 0;
	}
}
