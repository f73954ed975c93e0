/*
 * Drives a charged stun orb. Until `magicuse.shot` is set, it spirals in around the left hand. It
 * then flies along the camera's last facing at 30 units per second with its trigger on. A hit on a
 * non-player character of another attribute with `cansennou` set gives that character a
 * `timetodeath`, sets its attribute to 0 and attaches the `feet` effect. The orb then destroys
 * itself 0.3 seconds later.
 */
using UnityEngine;
using System.Collections;

public class faint_ready : MonoBehaviour {
	
	
	GameObject lefthand;
	magicuse mus;
	ParticleSystem pt;
	GameObject camera;
	SphereCollider spc;
	chara pc;
	bool stopf = false;
	public GameObject feet;//feet
	public GameObject hit;//hit
	GameObject playerobj;
	
	bool once = false;
	
	Vector3 forward;
	float sumtime = 0;
	IEnumerator  End(){
		yield return new WaitForSeconds (0.3f);
		Destroy (gameObject);
	}
	/// <summary>
	/// The player is ignored. A non-character or same-attribute hit stops the orb unless the other
	/// object is on layer 11.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if (other.gameObject.GetComponent<player> () == null) {
			chara ch = other.gameObject.GetComponent<chara> ();
			if (ch != null && ch.attribute != pc.attribute && ch.cansennou) {
				Instantiate (hit, transform.position, Quaternion.LookRotation (transform.position - camera.transform.position));//hit
				other.gameObject.AddComponent(typeof(timetodeath));
				timetodeath ttd = other.gameObject.GetComponent<timetodeath>();
				ttd.timegap = 15;
				ttd.damage = 100000;
				ch.attribute = 0;
				
				GameObject obj2 = (GameObject)Instantiate (feet);
				obj2.transform.parent = other.gameObject.transform;
				obj2.transform.position = other.gameObject.transform.position;
				StartCoroutine ("End");
				stopf = true;
			} else if (other.gameObject.layer != 11) {
				StartCoroutine ("End");
				stopf = true;
			}
		}
	}
	// Use this for initialization
	void Start () {
	
		playerobj = GameObject.Find ("Player");
		pc = GameObject.Find ("Player").GetComponent<chara>();
		
		spc = GetComponent<SphereCollider>();
		spc.enabled = false;
		camera = GameObject.Find ("playercamera");
		lefthand = GameObject.Find ("tekubi_L_");
		mus = GameObject.Find ("hand").GetComponent<magicuse>();
		transform.position = lefthand.transform.position + 
			Mathf.Sin (sumtime * 10.5f) * camera.transform.up * 0.78f +
				Mathf.Cos (sumtime * 10.5f) * camera.transform.right * 0.78f;
		pt = GetComponent<ParticleSystem> ();
		pt.Play ();
	}
	
	// Update is called once per frame
	void Update () {
		
		sumtime += Time.deltaTime;
		
		if (!mus.shot && !once) {
			// Radius shrinks 1 unit per second. Example: at 0.3 s it is 0.48, and from 0.78 s the
			// orb sits on the hand. The angle advances 10.5 radians per second.
			float s = 0.78f - sumtime;
			if(s<0){
				s = 0;
			}
			transform.position = lefthand.transform.position + 
				Mathf.Sin (sumtime * 10.5f) * camera.transform.up * s +
					Mathf.Cos (sumtime * 10.5f) * camera.transform.right * s;
			// Captured while charging, so the flight direction is fixed at the moment of the shot.
			forward = camera.transform.forward;
			
			
		} else {
			
			// `sumtime` counts from spawn, so charging time also uses up the 3.5 s lifetime.
			if(sumtime>3.5f){
				spc.enabled = false;
				stopf = true;
				StartCoroutine ("End");
			}
			
			pt.startSize = 4f;
			// `once` makes the collider switch-on and the `Fireimpact` spawn happen on the first
			// flight frame only. It also keeps the orb in flight mode even if `shot` is later
			// cleared.
			if(!once){
				spc.enabled = true;
				Instantiate (Resources.Load("magic/Fireimpact"),lefthand.transform.position + camera.transform.forward, Quaternion.identity);
			}
			once = true;
			
			if(!stopf){
				transform.position += forward*30*Time.deltaTime;
			}
		}
	}
}
