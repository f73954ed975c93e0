/*
 * Drives an enemy that spots foes with a trigger and a line-of-sight ray, chases them with its
 * NavMeshAgent, and picks between two attacks by distance and facing. Unless paralysed, LateUpdate
 * calls NoticeEnemy, StopChase and Dead in order, then MainAction while alive. preatt remembers
 * the chara attribute, so a change of side drops the chase. usagi_unique reads target.
 */
using UnityEngine;
using System.Collections;

public class usagi : EnemyBase
{
		private ImpactReceiver imp;
		private UnityEngine.NavMeshAgent nav;
		private chara ca;
		private UnityEngine.Animator am;
		public GameObject target;
		private bool noticef;
		private RaycastHit hitobj;
		public bool firstnotice;
		private chara targ;
		private CharacterMotorZ cmo;
		private int preatt;






		/// <summary>
		/// Looks only while not chasing. The ray starts 0.5 up and one unit ahead, reaches 245
		/// units and skips layers 9 and 10. It counts only if its first hit is a chara of another
		/// attribute.
		/// </summary>
		private void OnTriggerStay (Collider coll)
		{
				if (checkpara.nowparalysis) {
						return;
				}
				if (noticef == false) {
					
						chara other = coll.gameObject.GetComponent<chara> ();
						if (other != null && other.attribute != ca.attribute && other.nowhp > 0) {
				
								Vector3 eyepos = transform.position;
								int mask = 1 << 9 | 1 << 10;
								mask = ~mask;
								eyepos.y = eyepos.y + 0.5f;
								if (Physics.Raycast (eyepos + transform.forward, coll.gameObject.transform.position - (eyepos + transform.forward), out hitobj, 245f, mask)) {
										chara ch = hitobj.transform.gameObject.GetComponent<chara> ();
					
										if (ch != null && ch.attribute != ca.attribute) {
												target = hitobj.transform.gameObject;
												targ = target.GetComponent<chara> ();
												noticef = true;
												ca.noticef = true;
												nav.enabled = true;
												cmo.inputMoveDirection = Vector3.zero;
												NavMeshHit navhit;
						
												// Snaps the parent to the nearest NavMesh point
												// within 500 units before the agent moves.
												if (NavMesh.SamplePosition (transform.parent.position, out navhit, 500.0f, 1)) {
														transform.parent.position = navhit.position;
												}

										}

								}
				




						}

				}
		}

		private bool CheckDist (float dist)
		{
				//第一引数以下で距離が近い
				//距離を計算して
				return (target.transform.position - transform.position).sqrMagnitude < dist * dist;
		}

		private bool KeepSight ()
		{
				// True only when the yaw to the target is strictly within 4 degrees either side;
				// pitch is ignored.
				float angle = Quaternion.LookRotation (target.transform.position - transform.position).eulerAngles.y;
		
				return Mathf.DeltaAngle(transform.rotation.eulerAngles.y, angle) < 4 && Mathf.DeltaAngle(transform.rotation.eulerAngles.y, angle) > -4;




		}



		private void NoticeEnemy ()
		{
				// With no target, adopt ca.target_chara and start chasing. With one, switch to it
				// at 30% per call without touching nav or ca.noticef.
				if (target == null) {
						if (ca.target_chara != null) {
								target = ca.target_chara;
								targ = target.GetComponent<chara> ();
								noticef = true;
								ca.noticef = true;
								nav.enabled = true;
								NavMeshHit navhit;
				
								if (NavMesh.SamplePosition (transform.parent.position, out navhit, 500.0f, 1)) {
										transform.parent.position = navhit.position;
								}
						}
			
				} else if (ca.target_chara != null && Random.Range (0.0f, 1.0f) < 0.3f) {
						target = ca.target_chara;
						targ = target.GetComponent<chara> ();
						noticef = true;

				}
		}

		private void StopChase ()
		{
		// Grouping is (noticef and the target gone or at exactly 0 HP) or an attribute change. An
		// attribute change therefore resets even when not chasing, and updating preatt makes each
		// change reset once.
		if (noticef && (target == null || targ.nowhp == 0) || preatt != ca.attribute) {
										target = null;
										targ = null;
										ca.target_chara = null;
										am.SetBool ("attack1", false);
										am.SetBool ("attack2", false);
										noticef = false;
										ca.noticef = false;
										preatt = ca.attribute;
										cmo.inputMoveDirection = Vector3.zero;
								}
			
								




		}

		private int Dead ()
		{

				// While HP is 0 or less, stops the agent and shrinks the parent by 1.05 per call
				// if ca.disf is set, destroying it below 0.1 x scale (48 calls from scale 1).
				// Returning 1 skips MainAction.
				if (ca.nowhp <= 0) {
						am.SetBool ("die", true);
						nav.Stop (true);
						cmo.inputMoveDirection = new Vector3 (0, 0, 0);
						if (ca.disf) {
								transform.parent.localScale = new Vector3 (transform.parent.localScale.x / 1.05f, transform.parent.localScale.y / 1.05f, transform.parent.localScale.z / 1.05f);
						}
						if (transform.parent.localScale.x < 0.1f) {
								Destroy (transform.parent.gameObject);
						}
						return 1;
				} else {
						return 0;
				}


		}

		private void MainAction ()
		{
				if (noticef) {

						bool isSight = KeepSight ();
						// Strict squared-distance tests: within 20 units and within 10 units.
						bool isNear = CheckDist (20);
						bool isNear2 = CheckDist (10);



						// A new attack starts only when neither attack is playing or flagged.
						// attack1 needs facing, range 20 and a 2-in-300 roll per frame. Failing
						// that, facing within range 10 starts attack2, so at close range attack2
						// nearly always comes first.
						if (!(am.GetCurrentAnimatorStateInfo (0).IsName ("attack1")) && !(am.GetBool ("attack1"))) {
								if (!(am.GetCurrentAnimatorStateInfo (0).IsName ("attack2")) && !(am.GetBool ("attack2"))) {
								
										if (isSight && isNear && Random.Range (0, 300) < 2) {
												am.SetBool ("attack1", true);
												StartCoroutine ("SetAttackFalse");
										} else if (isSight && isNear2) {
												am.SetBool ("attack2", true);
												StartCoroutine ("SetAttack2False");
										}
								}
						}




						// During either attack the agent stops and the motor is zeroed. Otherwise
						// the agent resumes and re-paths to the target every frame, and the motor
						// stays at zero.
						if (am.GetCurrentAnimatorStateInfo (0).IsName ("attack1") || (am.GetBool ("attack1")) || (am.GetCurrentAnimatorStateInfo (0).IsName ("attack2")) || (am.GetBool ("attack2"))) {
								nav.Stop (true);
								cmo.inputMoveDirection = Vector3.zero;
						} else {

								cmo.inputMoveDirection = Vector3.zero;
								nav.Resume ();
								nav.SetDestination (target.transform.position);

								// When not facing and within 10 units, turns the parent by at most
								// ca.noticerotatespeed degrees per frame.
								if (!isSight) {
										Vector3 look = target.transform.position;
										look.y = transform.position.y;


										if (isNear2 && !am.GetBool ("attack1")) {
												if (!(am.GetCurrentAnimatorStateInfo (0).IsName ("attack1"))) {
														transform.parent.rotation = Quaternion.RotateTowards (transform.parent.rotation, Quaternion.LookRotation (look - transform.parent.position), ca.noticerotatespeed);

												}
										}
								
								}			
						}
				}

				// The move bool mirrors ca.movef on every call, chasing or not.
				if(ca.movef == true){
					am.SetBool("move",true);
				}else{
					am.SetBool("move",false);
				}

		}


		/// <summary>
		/// Both coroutines are started by name, and each clears its bool 0.1 seconds later.
		/// </summary>
		IEnumerator SetAttackFalse ()
		{

				yield return new WaitForSeconds (0.1f);
				am.SetBool ("attack1", false);
		

		}

		IEnumerator SetAttack2False ()
		{
				yield return new WaitForSeconds (0.1f);
				am.SetBool ("attack2", false);
		}



		void Start ()
		{

				cmo = transform.parent.GetComponent<CharacterMotorZ> ();
				nav = transform.parent.GetComponent<UnityEngine.NavMeshAgent> ();
				am = transform.parent.GetComponent<UnityEngine.Animator> ();
				ca = transform.parent.GetComponent<chara> ();
				imp = transform.parent.GetComponent<ImpactReceiver> ();
				preatt = ca.attribute;
				// firstnotice needs target assigned beforehand.
				if (firstnotice) {
						targ = target.GetComponent<chara> ();
						noticef = true;
						ca.noticef = true;
						nav.enabled = true;
						NavMeshHit navhit;
				
						if (NavMesh.SamplePosition (transform.parent.position, out navhit, 500.0f, 1)) {
								transform.parent.position = navhit.position;
						}
				}



		}

		void LateUpdate ()
		{
				if (checkpara.nowparalysis) {
						return;
				}

				NoticeEnemy ();

				StopChase ();

				if (Dead () == 1) {
						return;
				}
		
				MainAction ();
				
		}
}
