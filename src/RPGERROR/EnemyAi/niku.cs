/*
 * Controls an enemy body from a child trigger. OnTriggerStay notices an opposing chara by sight,
 * and LateUpdate runs NoticeEnemy, StopChase, Dead and MainAction in that order, returning early
 * when paralysed or dead. Once it has a target, the body follows it with the parent's
 * NavMeshAgent. When facing the target within 10 units it raises a short attack bool that
 * SetAttackFalse clears after 0.1 s. Chase state lives in noticef, target and targ, mirrored onto
 * the shared chara.
 */
using UnityEngine;
using System.Collections;

public class niku : EnemyBase
{
	SphereCollider sc;
	
	
	ImpactReceiver imp;
	
	NavMeshAgent nav;
	chara ca;
	Animator am;

	public GameObject target;
	bool noticef;

	RaycastHit hitobj;

	public bool firstnotice;

	chara targ;

	CharacterMotorZ cmo;

	int preatt;

	void OnTriggerStay(Collider coll)
	{
		if(checkpara.nowparalysis)
		{
			return;
		}
		
		if(!noticef)
		{
			
			chara find = coll.gameObject.GetComponent<chara>();
			
			// Characters at 0 hp or below aren't noticed.
			if(find != null && find.attribute != ca.attribute && find.nowhp > 0)
			{
				Vector3 startpos = this.transform.position;
				
				int ignore = 1<<9 | 1<<10;
				ignore = ~ignore;
				
				startpos.y += 0.5f;
				
				// Line-of-sight ray from half a unit up and one unit ahead, skipping layers 9 and
				// 10; the first thing hit must be an opposing chara.
				if(Physics.Raycast(startpos + transform.forward, coll.gameObject.transform.position - (startpos + transform.forward), out hitobj, 245.0f, ignore))
				{
					
					chara findcheck = hitobj.transform.gameObject.GetComponent<chara>();
					
					if(findcheck != null && findcheck.attribute != ca.attribute)
					{
						target = hitobj.transform.gameObject;
						targ = target.GetComponent<chara>();
						noticef = true;
						ca.noticef = true;
						sc.enabled = false;
						nav.enabled = true;
						cmo.inputMoveDirection = Vector3.zero;
						
						NavMeshHit MNH;
						// Snaps the body to the nearest NavMesh point within 500 units so the
						// freshly enabled agent stands on the mesh; if none is found the body
						// stays put.
						if (NavMesh.SamplePosition(transform.parent.position, out MNH, 500.0f, 1))
						{
							transform.parent.position = MNH.position;
						}
					}
				}
			}
		}
	}

	bool CheckDist(float dist)
	{
		if((target.transform.position - transform.position).sqrMagnitude < dist * dist)
			return true;
		return false;
	}
	
	bool KeepSight()
	{
		float angle = Quaternion.LookRotation(target.transform.position - transform.position).eulerAngles.y;
		
		if(Mathf.DeltaAngle(transform.rotation.eulerAngles.y, angle) < 4.0f && Mathf.DeltaAngle(transform.rotation.eulerAngles.y, angle) > -4.0f)
			return true;
		return false;
	}

	void NoticeEnemy()
	{
		if(target == null)
		{
			if(ca.target_chara != null)
			{
				target = ca.target_chara;
				targ = target.GetComponent<chara>();
				noticef = true;
				ca.noticef = true;
				sc.enabled = false;
				nav.enabled = true;
				
				NavMeshHit MNH;
				if (NavMesh.SamplePosition(transform.parent.position, out MNH, 500.0f, 1))
				{
					transform.parent.position = MNH.position;
				}
			}
		}
		else if(ca.target_chara != null && (UnityEngine.Random.Range(0.0f, 1.0f) < 0.3f))
		{
			// While already chasing, each frame has a 30 percent chance of switching to chara's
			// stored target.
			target = ca.target_chara;
			targ = target.GetComponent<chara>();
			noticef = true;
		}
	}

	void StopChase()
	{
		// Also fires on an attribute change. It clears ca.target_chara so NoticeEnemy won't pick
		// the old target up again next frame.
		if((noticef && (target == null || targ.nowhp == 0)) || preatt != ca.attribute)
		{
			target = null;
			targ = null;
			ca.target_chara = null;
			am.SetBool("attack", false);
			noticef = false;
			ca.noticef = false;
			preatt = ca.attribute;
			cmo.inputMoveDirection = Vector3.zero;
		}
	}

	int Dead()
	{
		if(ca.nowhp <= 0)
		{
			am.SetBool("die", true);	
			nav.Stop(true);
			cmo.inputMoveDirection = Vector3.zero;
			
			if(ca.disf)
			{
				// Shrinks by a factor of 1.05 per frame while ca.disf is set; from scale 1 it
				// drops below 0.1 after 48 frames and is destroyed.
				transform.parent.localScale = new Vector3(transform.parent.localScale.x / 1.05f, transform.parent.localScale.y / 1.05f, transform.parent.localScale.z / 1.05f);
			}
			
			if(transform.parent.localScale.x < 0.1f)
			{
				Destroy(transform.parent.gameObject);
			}
			
			// Returns 1 while dead so LateUpdate skips MainAction.
			return 1;
		}

		return 0;
	}

	void MainAction()
	{
		if(noticef)
		{
			bool sight = KeepSight();
			bool d = CheckDist(10.0f);

			if(sight && d)
			{
				// Raised on every frame the target is in view and range, with each raise starting
				// another clearing coroutine.
				am.SetBool("attack", true);
				StartCoroutine("SetAttackFalse");
			}

			// The agent holds still while attack is flagged or playing, otherwise it resumes
			// toward the target's current position.
			if(am.GetCurrentAnimatorStateInfo(0).IsName("attack") || am.GetBool("attack"))
			{
				nav.Stop(true);
				cmo.inputMoveDirection = Vector3.zero;
			}
			else
			{
				cmo.inputMoveDirection = Vector3.zero;
				nav.Resume();
				nav.SetDestination(target.transform.position);
				
				if(!sight)
				{
					Vector3 lookdir = target.transform.position;
					lookdir.y = this.transform.position.y;
					
					// Turning happens only within 10 units and outside an attack, by at most
					// ca.noticerotatespeed degrees per frame, toward the target at this object's
					// height.
					if(d && !am.GetBool("attack"))
					{
						if(!am.GetCurrentAnimatorStateInfo(0).IsName("attack"))
						{
							transform.parent.rotation = Quaternion.RotateTowards(transform.parent.rotation, Quaternion.LookRotation(lookdir - transform.parent.position), ca.noticerotatespeed);
						}
					}
				}
			}
		}

		if(ca.movef)
		{
			am.SetBool("move", true);
		}
		else
		{
			am.SetBool("move", false);
		}
	}

	IEnumerator SetAttackFalse()
	{
		yield return new WaitForSeconds(0.1f);
		am.SetBool("attack", false);
	}

	void Start()
	{
		
		cmo = transform.parent.GetComponent<CharacterMotorZ>();
		sc = transform.GetComponent<SphereCollider>();

		nav = transform.parent.GetComponent<NavMeshAgent>();
		am = transform.parent.GetComponent<Animator>();
		ca = transform.parent.GetComponent<chara>();
		
		imp = transform.parent.GetComponent<ImpactReceiver>();
		
		preatt = ca.attribute;
		
		if(firstnotice)
		{
			// firstnotice needs target assigned in the inspector; sc may be missing here, hence
			// the null check.
			targ = target.GetComponent<chara>();
			noticef = true;
			ca.noticef = true;
			if(sc != null)
			{
				sc.enabled = false;
			}
			nav.enabled = true;
			NavMeshHit MNH;
			if (NavMesh.SamplePosition(transform.parent.position, out MNH, 500.0f, 1))
			{
				transform.parent.position = MNH.position;
			}
		}
	}

	void LateUpdate()
	{
		// Paralysis freezes every step below, including the death handling.
		if(checkpara.nowparalysis)
		{
			return;
		}

		NoticeEnemy();
		
		StopChase();
		
		if(Dead() == 1)
		{
			return;
		}
		
		MainAction();
	}
}
