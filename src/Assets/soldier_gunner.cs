/*
 * Drives a ranged soldier from a trigger child of the character. Each LateUpdate it adopts a
 * target shared through chara, drops a lost target, handles death, then turns to face the target
 * and fires on a cooldown. Sight is gained in OnTriggerStay by a raycast; after that the detection
 * sphere is turned off and the NavMeshAgent turned on, and losing the target turns the sphere back
 * on. Start fetches the components on the parent, and the other methods rely on them.
 */
using UnityEngine;
using System.Collections;

public class soldier_gunner : MonoBehaviour {
	//攻撃はオリジナル
	private ImpactReceiver imp;

	private NavMeshAgent nav;
	private SphereCollider sc;

	private chara ca;
	private Animator am;
	public GameObject target;
	private bool noticef=false;
	private RaycastHit hitobj;
	public bool firstnotice=false;
	private chara targ;
	private CharacterMotorZ cmo;


	public float nextshottime=2.0f;
	float lastshotpasstime;

	/// <summary>
	/// Compares squared lengths so no square root is needed; CheckDist(70) is true when the squared
	/// distance is under 4900.
	/// </summary>
	bool CheckDist(float dist){
		return (target.transform.position - transform.position).sqrMagnitude < dist*dist;
	}

	/// <summary>
	/// True when the yaw toward the target is within 4 degrees of this object's yaw on either side;
	/// for example, facing 90 with the target at 93 gives a delta of 3, which is true.
	/// </summary>
	bool KeepSight(){
		float angle = Quaternion.LookRotation(target.transform.position-transform.position).eulerAngles.y;
		return Mathf.DeltaAngle(this.transform.rotation.eulerAngles.y,angle)<4 && Mathf.DeltaAngle(this.transform.rotation.eulerAngles.y,angle)>-4;
	}

	void OnTriggerStay (Collider coll){
		if (!noticef && ca != null) {
			chara co = coll.gameObject.GetComponent<chara> ();
			if (co != null) {
				if (co.attribute != ca.attribute && co.nowhp>0) {
					Vector3 eyepos=this.transform.position;
					// Sight rays ignore layers 9 and 11.
					int laymask = ~(1 << 9 | 1 << 11);
					eyepos.y += 0.5f;
					// The ray starts 0.5 above and 1 ahead of this object. The target becomes
					// whatever chara of another attribute the ray hits first, which may not be the
					// collider that started the check.
					if(Physics.Raycast (eyepos+this.transform.forward, coll.gameObject.transform.position-(eyepos+this.transform.forward), out hitobj, 245f, laymask )){
						if (hitobj.transform.gameObject.GetComponent<chara> () != null  && hitobj.transform.gameObject.GetComponent<chara> ().attribute != ca.attribute ) {
							target = hitobj.transform.gameObject;
							targ = target.GetComponent<chara> ();
							noticef = true;
							ca.noticef = true;

							sc.enabled = false;
							nav.enabled = true;
							cmo.inputMoveDirection=Vector3.zero;

							NavMeshHit hit;

							// Snaps the parent to the nearest NavMesh point within 500 units (area
							// mask 1) so the agent that was just enabled starts on the mesh.
							if(NavMesh.SamplePosition(transform.parent.position, out hit, 500.0f, 1)){
								transform.parent.position=hit.position;
							}
						}
					}
				}
			}
		}

	}

	void NoticeEnemy(){
		if (target == null) {
			if (ca.target_chara != null) {
				target = ca.target_chara;
				targ = target.GetComponent<chara> ();
				noticef = true;
				ca.noticef = true;
				nav.enabled = true;

				NavMeshHit hit;

				if(NavMesh.SamplePosition(transform.parent.position, out hit, 500.0f, 1)){
					transform.parent.position=hit.position;
				}
			}
		} else {
			if (ca.target_chara != null) {
				// When a target is already held, there is a 30 percent chance each frame of
				// switching to ca.target_chara.
				if(Random.Range(0,1f)<0.3f){
					target = ca.target_chara;
					targ = target.GetComponent<chara> ();
					noticef = true;
				}
			}
		}
	}

	void StopChase(){
		if (noticef) {
			// A destroyed target compares equal to null, which also ends the chase and re-enables
			// the detection sphere.
			if (target == null || targ.nowhp==0) {
				cmo.inputMoveDirection=Vector3.zero;
				target =null;
				targ = null;
				ca.target_chara = null;
				am.SetBool ("attack", false);
				noticef = false;
				ca.noticef = false;
				sc.enabled = true;
			}
		}
	}

	int Dead(){
		if (ca.nowhp <= 0) {
			am.SetBool ("die", true);
			nav.Stop (true);
			cmo.inputMoveDirection=Vector3.zero;
			if (ca.disf) {
				// Divides the parent's scale by 1.05 each frame; starting from scale 1, it takes
				// about 48 frames for x to fall below 0.1, when the whole character is destroyed.
				transform.parent.localScale = new Vector3 (transform.parent.localScale.x / 1.05f, transform.parent.localScale.y / 1.05f, transform.parent.localScale.z / 1.05f);
			}
			if (transform.parent.localScale.x < 0.1f) {
				Destroy (transform.parent.gameObject);
			}
			// A return of 1 makes LateUpdate skip MainAction; NoticeEnemy and StopChase have
			// already run by then.
			return 1;
		}
		return 0;
	}

	void MainAction(){


		if (noticef) {
			am.SetBool ("notice", true);
			lastshotpasstime+=Time.deltaTime;
			bool angl=KeepSight();
			bool dist=CheckDist(70f);
			// Firing needs alignment, a distance within 70 and an elapsed cooldown; Start primes
			// the timer to nextshottime so the first shot can come at once.
			if(angl && dist && lastshotpasstime>=nextshottime){
				lastshotpasstime=0;
					am.SetBool ("attack", true);

				// SetAttackFalse clears the attack flag after 0.1 s, so the Animator sees it only
				// as a short pulse.
				StartCoroutine ("SetAttackFalse");
			}
			
			nav.Stop (true);
			Vector3 target0 = target.transform.position;
			target0.y = transform.position.y;
			// The gunner never walks while engaged. It stops the agent and turns the parent by up
			// to ca.noticerotatespeed degrees per frame, with the target's height flattened so the
			// turn stays horizontal.
			transform.parent.rotation = Quaternion.RotateTowards(transform.parent.rotation, Quaternion.LookRotation(target0 - transform.parent.position), ca.noticerotatespeed);
			
			if (angl==false) {
				Vector3 target1 = target.transform.position;
				target1.y = transform.position.y;
				if(dist && !am.GetBool("attack")){
					if(!am.GetCurrentAnimatorStateInfo(0).IsName("attack")){
						// When out of alignment but in range and not attacking, a second turn step
						// is applied, so the turn that frame is up to twice as large.
						transform.parent.rotation = Quaternion.RotateTowards(transform.parent.rotation, Quaternion.LookRotation(target1 - transform.parent.position), ca.noticerotatespeed);
					}
				}
			}


			
		} else {
			am.SetBool ("notice", false);
		}
	}

	IEnumerator SetAttackFalse(){
		yield return new WaitForSeconds(0.1f);
		am.SetBool ("attack", false);
	}

	// Use this for initialization
	void Start () {
		lastshotpasstime = nextshottime;
		cmo=transform.parent.GetComponent<CharacterMotorZ>();
		sc=transform.GetComponent<SphereCollider>();
		nav=transform.parent.GetComponent<NavMeshAgent>();
		am=transform.parent.GetComponent<Animator>();
		ca=transform.parent.GetComponent<chara>();
		imp = transform.parent.GetComponent<ImpactReceiver>();
		
		
		if (firstnotice) {
			// With firstnotice set, target must already be assigned, because it is read here.
			targ=target.GetComponent<chara>();

			noticef = true;
			ca.noticef = true;
			if(sc!=null){
				sc.enabled = false;
			}
			nav.enabled = true;
			NavMeshHit hit;
			
			if(NavMesh.SamplePosition(transform.parent.position, out hit, 500.0f, 1)){
				transform.parent.position=hit.position;
			}
		}
	}
	
	void LateUpdate () {
		NoticeEnemy ();
		StopChase ();
		if (Dead () == 1) {
			return;
		}
		MainAction ();
	}
}
