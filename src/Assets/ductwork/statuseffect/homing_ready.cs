/*
 * A glowing shot spirals in to the left wrist while held, then chases the nearest living enemy and
 * damages the first chara of another attribute it touches. Start looks up the Player,
 * playercamera, tekubi_L_ and hand by name, so those objects must already exist. Update orbits the
 * shot until the hand's magicuse.shot turns true, then enables the trigger and steers it every
 * frame. A hit, a collider off layer 11, or 3.5 seconds after Start sets stopf and destroys the
 * shot 0.3 s later.
 */
using UnityEngine;
using System.Collections;

//ホーミング弾　敵を追いかける光の弾
public class homing_ready : MonoBehaviour {
	
	
	GameObject lefthand;
	magicuse mus;
	ParticleSystem pt;
	GameObject camera;
	SphereCollider spc;
	chara pc;
	bool stopf = false;
	GameObject playerobj;
	
	bool once = false;
	
	Vector3 forward;
	float sumtime = 0;
	IEnumerator  End(){
		yield return new WaitForSeconds (0.3f);
		Destroy (gameObject);
	}
	void OnTriggerEnter(Collider other){
		// The Player's own colliders are skipped, and stopf keeps a second contact from dealing
		// damage again or starting End twice.
		if (!stopf && other.gameObject.GetComponent<player> () == null) {
			chara ch = other.gameObject.GetComponent<chara>();
			if(ch!=null && ch.attribute != pc.attribute){
				ch.damaged(pc.pw+60, transform.position, playerobj, true);
				StartCoroutine("End");
				stopf = true;
			}else if(other.gameObject.layer != 11){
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
			// The orbit radius shrinks by one unit per second from 0.78, so at 0.5 s it is 0.28
			// and from 0.78 s on the shot sits on the wrist.
			float s = 0.78f - sumtime;
			if(s<0){
				s = 0;
			}
			transform.position = lefthand.transform.position + 
				Mathf.Sin (sumtime * 10.5f) * camera.transform.up * s +
					Mathf.Cos (sumtime * 10.5f) * camera.transform.right * s;
			forward = camera.transform.forward;
			
			
		} else {
			
			if(sumtime>3.5f){
				spc.enabled = false;
				stopf = true;
				StartCoroutine ("End");
			}
			
			pt.startSize = 4f;
			// once latches the release, so the trigger is enabled only on the first released frame
			// and the orbit branch never runs again, even if shot turns false.
			if(!once){
				spc.enabled = true;
			}
			once = true;
			
			if(!stopf){
				//一番近い敵へ向きを変える
				float mindis = float.MaxValue;
				foreach(chara c in FindObjectsOfType(typeof(chara))){
					float dis = Vector3.Distance(c.transform.position, transform.position);
					if(c.attribute != pc.attribute && c.nowhp > 0 && dis < mindis){
						mindis = dis;
						// Each nearer enemy found replaces the heading, so the last assignment
						// aims at the closest one; forward keeps its length, and the shot moves at
						// 30 times that length per second.
						forward = (c.transform.position - transform.position).normalized * forward.magnitude;
					}
				}
				transform.position += forward*30*Time.deltaTime;
			}
		}
	}
}
