/*
 * Drives an enemy that takes its target from the parent's chara instead of detecting one. It turns
 * toward the target and, when facing it, starts an attack animation at random. LateUpdate calls
 * NoticeEnemy, StopChase and Dead in that order, and calls MainAction only while alive.
 * rodisunique reads target.
 */
using UnityEngine;
using System.Collections;

public class rodis : MonoBehaviour
{

		ImpactReceiver imp;
		UnityEngine.NavMeshAgent nav;
		chara ca;
		UnityEngine.Animator am;
		public GameObject target;
		bool noticef;
		RaycastHit hitobj;
		public bool firstnotice;
		chara targ;
		CharacterMotorZ cmo;



		bool CheckDist (float dist)
		{
				//第一引数以下で距離が近い
				//距離を計算して
				return (target.transform.position - transform.position).sqrMagnitude < dist * dist;
		}

		bool KeepSight ()
		{
				// True only when the yaw to the target is strictly within 4 degrees either way.
				// Facing 350 with the target at yaw 2 gives DeltaAngle 12, so false.
				float angle = Quaternion.LookRotation (target.transform.position - transform.position).eulerAngles.y;
		
				return Mathf.DeltaAngle(transform.rotation.eulerAngles.y, angle) < 4 && Mathf.DeltaAngle(transform.rotation.eulerAngles.y, angle) > -4;




		}



		void NoticeEnemy ()
		{
				// With no target, adopt ca.target_chara, enable the agent and snap the parent to
				// the NavMesh within 500 units. With one, switch to ca.target_chara at 30% per
				// call.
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

		void StopChase ()
		{
				if (noticef) {
						// Ends the chase only when the target is gone or its HP is exactly 0.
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


		int Dead ()
		{

				// Each call with HP at 0 or less shrinks the parent by 1.05 if ca.disf is set, and
				// destroys it below 0.1 x scale. Returning 1 skips MainAction.
				if (ca.nowhp <= 0) {
						am.SetBool ("die", true);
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

		void MainAction ()
		{
				if (noticef) {

						bool isSight = KeepSight ();
						// isNear is fixed to true, so only the facing test gates the attack.
						bool isNear = true;
		
						if (isSight && isNear) {
			
				
								// An attack starts at a 1% chance per frame when facing and no
								// attack is running. SetAttackFalse clears the bool 0.1 seconds
								// later; after that, the attack state itself blocks a new roll.
								if (!(am.GetCurrentAnimatorStateInfo (0).IsName ("attack")) && !(am.GetBool ("attack")) && Random.Range (0f, 100f) < 1f) {
										am.SetBool ("attack", true);
										StartCoroutine ("SetAttackFalse");
								}
				
				
				
						}
				
			
						if ((am.GetCurrentAnimatorStateInfo (0).IsName ("attack")) || (am.GetBool ("attack"))) {
								cmo.inputMoveDirection = Vector3.zero;
					} else {
					
						Vector3 eyepos = transform.position;
							int mask = 1 << 9 | 1 << 10;
							mask = ~mask;
							eyepos.y = eyepos.y + 0.8f;
							// Casts from 0.8 up and one unit ahead, up to 50 units, skipping
							// layers 9 and 10. A first hit on any chara turns the parent toward
							// the target; any other hit, or no hit, zeroes the motor.
							if (Physics.Raycast (eyepos + transform.forward, target.transform.position - (eyepos + transform.forward), out hitobj, 50f, mask)) {
									if (hitobj.transform.gameObject.GetComponent<chara> () == null) {
											cmo.inputMoveDirection = Vector3.zero;
									} else {
										
											Vector3 look = target.transform.position;
											look.y = transform.position.y;
											
											
											
											
											transform.parent.rotation = Quaternion.RotateTowards (transform.parent.rotation, Quaternion.LookRotation (look - transform.parent.position), ca.noticerotatespeed);
											
											
									
									}
							} else {
									cmo.inputMoveDirection = Vector3.zero;
							}
							
							// The attack checks below already hold in this branch, so when not
							// facing the parent turns again. That can mean two RotateTowards steps
							// in one frame.
							if (!isSight) {
									Vector3 look = target.transform.position;
									look.y = transform.position.y;
									
									
									
									
									if (isNear && !am.GetBool ("attack")) {
											if (!(am.GetCurrentAnimatorStateInfo (0).IsName ("attack"))) {
													transform.parent.rotation = Quaternion.RotateTowards (transform.parent.rotation, Quaternion.LookRotation (look - transform.parent.position), ca.noticerotatespeed);
											}
									}
							}
						}
				}
		}

		/// <summary>
		/// Started by name; renaming this method breaks StartCoroutine.
		/// </summary>
		IEnumerator SetAttackFalse ()
		{
				yield return new WaitForSeconds (0.1f);
				am.SetBool ("attack", false);
		
		}

		// Use this for initialization
		void Start ()
		{

				cmo = transform.parent.GetComponent<CharacterMotorZ> ();
				nav = transform.parent.GetComponent<UnityEngine.NavMeshAgent> ();
				am = transform.parent.GetComponent<UnityEngine.Animator> ();
				ca = transform.parent.GetComponent<chara> ();
				imp = transform.parent.GetComponent<ImpactReceiver> ();

		
				// firstnotice needs target set in advance. nav is not enabled here.
				if (firstnotice) {
						targ = target.GetComponent<chara> ();
						noticef = true;
						ca.noticef = true;
						NavMeshHit navhit;
				
						if (NavMesh.SamplePosition (transform.parent.position, out navhit, 500.0f, 1)) {
								transform.parent.position = navhit.position;
						}
				}

		}

		void LateUpdate ()
		{
				NoticeEnemy ();
		
				StopChase ();
		
				if (Dead () == 1) {
						return;
				}
		
		

		
				MainAction ();
		
		
		
				
		}
		

}
