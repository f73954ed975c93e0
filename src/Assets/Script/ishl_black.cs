/*
 * Drives an enemy that spots foes with a trigger sphere and a line-of-sight ray, then picks random
 * actions: dash, stomp or pause. Each LateUpdate runs NoticeEnemy, which may adopt the target held
 * by the parent's chara, then StopChase, which drops a lost target, then Dead, which ends the
 * frame once HP is gone, and finally MainAction. nowaction is shared with the nextactionfalse
 * coroutine and with black_unique, and both can clear it.
 */
using UnityEngine;
using System.Collections;

public class ishl_black : EnemyBase
{
		private SphereCollider sc;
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
		private int action;
		public bool nowaction;
		private int nextaction;
		private float waitti;
		public ParticleSystem ps;


		/// <summary>
		/// Only looks while not chasing. Once a target is found the sphere collider is disabled, so
		/// it stops reporting contacts.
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
								// After inversion the ray hits every layer except 9 and 10.
								int mask = 1 << 9 | 1 << 10;
								mask = ~mask;
								eyepos.y = eyepos.y + 0.5f;
								// The ray starts 0.5 up and one unit ahead. It counts only if its
								// first hit is a chara of another attribute, so walls block
								// detection.
								if (Physics.Raycast (eyepos + transform.forward, coll.gameObject.transform.position - (eyepos + transform.forward), out hitobj, 245f, mask)) {
										chara ch = hitobj.transform.gameObject.GetComponent<chara> ();
					
										if (ch != null && ch.attribute != ca.attribute) {
												target = hitobj.transform.gameObject;
												targ = target.GetComponent<chara> ();
												noticef = true;
												ca.noticef = true;
												sc.enabled = false;
												nav.enabled = true;
												cmo.inputMoveDirection = Vector3.zero;
												NavMeshHit navhit;
				
												// Snaps the parent to the nearest NavMesh point
												// within 500 units (area mask 1) before the agent
												// starts.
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
				// pitch is ignored. Facing 90 with the target at 93 gives DeltaAngle 3, so true; a
				// target at 280 gives -170, so false.
				float angle = Quaternion.LookRotation (target.transform.position - transform.position).eulerAngles.y;
		
				return Mathf.DeltaAngle(transform.rotation.eulerAngles.y, angle) < 4 && Mathf.DeltaAngle(transform.rotation.eulerAngles.y, angle) > -4;




		}
		


		private void NoticeEnemy ()
		{
				// With no target, adopt ca.target_chara and start the chase. With one, switch to
				// ca.target_chara at a 30% chance per call, leaving sc, nav and ca.noticef as they
				// are.
				if (target == null) {
						if (ca.target_chara != null) {
								target = ca.target_chara;
								targ = target.GetComponent<chara> ();
								noticef = true;
								ca.noticef = true;
								sc.enabled = false;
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
				if (noticef) {
						// Unity's == also treats a destroyed target as null. The chase ends only
						// when HP is exactly 0.
						if (target == null || targ.nowhp == 0) {
								target = null;
								targ = null;
								ca.target_chara = null;
								am.SetBool ("attack", false);
								noticef = false;
								ca.noticef = false;
						}
			
								
				}



		}

		private int Dead ()
		{

				// While HP is 0 or less, each call divides the parent scale by 1.05 if ca.disf is
				// set, and destroys the parent once x drops below 0.1. From scale 1 that takes 48
				// calls, since 1.05^48 is about 10.4. Returning 1 makes LateUpdate skip
				// MainAction.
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

						if (nowaction == false) {
								// Roll 0 to 999: below 400 is action 0 (dash, 40%), 400 to 649 is
								// action 1 (stomp, 25%), the rest is action 2 (pause, 35%). Only
								// actions 0 and 2 reset waitti.
								nextaction = Random.Range (0, 1000);
								if (nextaction < 400) {
										nowaction = true;
										action = 0;
										waitti = 0.0f;
								} else if (nextaction < 650) {
										action = 1;
										nowaction = true;
								} else {
										nowaction = true;
										action = 2;
										waitti = 0.0f;
								}
						} else {
				
								if (action == 2) {
										waitti = waitti + Time.deltaTime;
										if (waitti > 2.0f) {
												nowaction = false;
										}
								} else if (action == 1) {
										// Sets stomp once per action. nextactionfalse clears the
										// bools and nowaction 0.4 seconds later.
										if (!(am.GetCurrentAnimatorStateInfo (0).IsName ("stomp")) && !(am.GetBool ("stomp"))) {
												am.SetBool ("stomp", true);
												StartCoroutine ("nextactionfalse");
					
										}
				
								} else if (action == 0) {
										am.SetBool ("dash", true);
					
					
										bool keepsight = KeepSight ();
				
				
										// Until facing within 4 degrees, the parent turns on the
										// horizontal plane by at most ca.noticerotatespeed degrees
										// per frame.
										if (!keepsight) {
												Vector3 look = target.transform.position;
												look.y = transform.position.y;
						
						
						
						
												transform.parent.rotation = Quaternion.RotateTowards (transform.parent.rotation, Quaternion.LookRotation (look - transform.parent.position), ca.noticerotatespeed);

						
								
										}

								}
			
			
				
			
								// While the animator is in the dash state with dash set, drives
								// forward and counts time. After more than 4.5 seconds the dash
								// ends. action -1 matches no branch, so nothing new starts until
								// the coroutine clears nowaction.
								if (am.GetCurrentAnimatorStateInfo (0).IsName ("dash")&&am.GetBool ("dash")) {
										ps.Play();
										cmo.inputMoveDirection = transform.rotation * Vector3.forward;
										waitti = waitti + Time.deltaTime;
										if (waitti > 4.5f) {
												action = -1;
												am.SetBool ("dash", false);
												StartCoroutine ("nextactionfalse");
												cmo.inputMoveDirection = Vector3.zero;
						ps.Stop();
										}
								}
						}
				} else {
				
						am.SetBool ("dash", false);
						am.SetBool ("stomp", false);
						cmo.inputMoveDirection = Vector3.zero;
				}		
				
		}

		/// <summary>
		/// Started by name, so renaming this method breaks the StartCoroutine calls.
		/// </summary>
		IEnumerator nextactionfalse ()
		{
				yield return new WaitForSeconds (0.4f);
				am.SetBool ("dash", false);
				am.SetBool ("stomp", false);

				nowaction = false;
		
		}

		
		void Start ()
		{

				cmo = transform.parent.GetComponent<CharacterMotorZ> ();
				sc = transform.GetComponent<SphereCollider> ();
				nav = transform.parent.GetComponent<UnityEngine.NavMeshAgent> ();
				am = transform.parent.GetComponent<UnityEngine.Animator> ();
				ca = transform.parent.GetComponent<chara> ();
				imp = transform.parent.GetComponent<ImpactReceiver> ();


				// firstnotice requires target to be assigned beforehand, because its chara is read
				// immediately.
				if (firstnotice) {
						targ = target.GetComponent<chara> ();
						noticef = true;
						ca.noticef = true;
						if (sc != null) {
								sc.enabled = false;
						}
						nav.enabled = true;
						NavMeshHit navhit;
				
						if (NavMesh.SamplePosition (transform.parent.position, out navhit, 500.0f, 1)) {
								transform.parent.position = navhit.position;
						}
				}



		}

		void LateUpdate ()
		{
				// While paralysed nothing runs, death handling included.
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
