/*
 * Drives a charged fireball. It orbits the left hand, closing in while `magicuse.shot` is false,
 * then flies straight along the camera's last facing. A hit on a non-player character of another
 * attribute deals `pw`+60 damage and attaches a burn effect if the target has none yet. Hitting
 * anything else outside layer 11 leaves a fire floor tagged with the caster's attribute. Either
 * outcome freezes the ball and destroys it 0.3 s later.
 */
using UnityEngine;
using System.Collections;

public class fire_ready : MonoBehaviour {
	
	
	GameObject lefthand;
	magicuse mus;
	ParticleSystem pt;
	GameObject camera;
	SphereCollider spc;
	chara pc;
	bool stopf = false;
	public GameObject fire_feet;//fire_feet
	public GameObject firehit;//firehit
	public GameObject FF;//FF
	public GameObject fireimpact;
	GameObject playerobj;
	
	bool once = false;
	
	Vector3 forward;
	float sumtime = 0;
	IEnumerator  End(){
		yield return new WaitForSeconds (0.3f);
		Destroy (gameObject);
	}
	void OnTriggerEnter(Collider other){
		// Checking `stopf` first means the ball resolves only one collision, even though it
		// lingers 0.3 s before it is destroyed.
		if (!stopf && other.gameObject.GetComponent<player> () == null) {
			chara ch = other.gameObject.GetComponent<chara>();
			if(ch!=null && ch.attribute != pc.attribute){
				Instantiate(firehit, transform.position, Quaternion.LookRotation(transform.position - camera.transform.position));//firehit
				// The burn effect is looked up by its clone name, so a target never carries two
				// copies. The damage still applies on every hit.
				if(other.gameObject.transform.FindChild("fire_feet(Clone)") == null){
					GameObject obj2 = (GameObject)Instantiate(fire_feet);
					obj2.transform.parent = other.gameObject.transform;
					obj2.GetComponent<status_burned>().target = other.gameObject;
					obj2.GetComponent<status_burned>().Ini();
				}
				ch.damaged(pc.pw+60, transform.position, playerobj, true);
				StartCoroutine("End");
				stopf = true;
			}else if(other.gameObject.layer != 11){
				GameObject obj = Instantiate (FF, transform.position, Quaternion.LookRotation(Vector3.up)) as GameObject;//FF
				// The floor gets the caster's attribute, so it can tell friend from foe.
				obj.GetComponent<firefloor>().hostatt = pc.attribute;
				StartCoroutine("End");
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
			// Example: at 0.5 s the orbit radius is 0.28. After 0.78 s it is clamped to 0, keeping
			// the ball on the hand.
			float s = 0.78f - sumtime;
			if(s<0){
				s = 0;
			}
			transform.position = lefthand.transform.position + 
				Mathf.Sin (sumtime * 10.5f) * camera.transform.up * s +
					Mathf.Cos (sumtime * 10.5f) * camera.transform.right * s;
			// The direction is re-read every charging frame and frozen once the shot starts.
			forward = camera.transform.forward;
			
			
		} else {
			
			// The 3.5 s limit is measured from spawn, charge time included, so a long charge
			// shortens the flight.
			if(sumtime>3.5f){
				spc.enabled = false;
				stopf = true;
				StartCoroutine ("End");
			}
			
			pt.startSize = 4f;
			// The collider and the `fireimpact` effect are set up only on the first flight frame.
			// After that, `once` also keeps the ball flying if `shot` resets.
			if(!once){
				spc.enabled = true;
				Instantiate (fireimpact,lefthand.transform.position + camera.transform.forward, Quaternion.identity);
			}
			once = true;
			
			if(!stopf){
				transform.position += forward*30*Time.deltaTime;
			}
		}
	}
}
