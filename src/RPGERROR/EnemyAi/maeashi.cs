/*
 * Drives a melee enemy from a child object of the body it controls. A trigger sphere plus a
 * line-of-sight raycast pick a target, and Update then chases it with the parent's NavMeshAgent.
 * Update plays either a close attack or a rare leaping dash attack by setting Animator bools.
 * Start caches the parent's components, and readyf keeps OnTriggerStay idle until that has
 * happened. The shared chara supplies hit points, attribute, a handed-over target and turn speed,
 * and gets this script's noticef back each frame.
 */
using UnityEngine;
using System.Collections;

public class maeashi : EnemyBase
{

	NavMeshAgent nav;
	chara ca;
	Animator am;
	SphereCollider sc;


	public bool firstnotice;
	public GameObject target;
	bool noticef;
	RaycastHit hitobj;

	chara targ;

	ImpactReceiver imp;

	CharacterMotorZ cmo;

	/// <summary>
	/// Attribute seen on the previous frame; when ca.attribute no longer matches, Update drops the
	/// target and stores the new value.
	/// </summary>
	int preatt;

	bool readyf;

	bool paralysis;

	/// <summary>
	/// Seconds since the last attack began; the dash attack needs at least 3.
	/// </summary>
	float lasttime;

	void Start()
	{
		cmo = transform.parent.GetComponent<CharacterMotorZ>();
		sc = transform.GetComponent<SphereCollider>();

		nav = transform.parent.GetComponent<NavMeshAgent>();
		am = transform.parent.GetComponent<Animator>();
		ca = transform.parent.GetComponent<chara>();


		imp = transform.parent.GetComponent<ImpactReceiver>();

		preatt = ca.attribute;

		// With firstnotice set, the chase starts at once on the target assigned in the inspector,
		// so target must be assigned in that case.
		if(firstnotice)
		{
			targ = target.GetComponent<chara>();
			noticef = true;
			ca.noticef = true;
			sc.enabled = false;
			nav.Resume();
			nav.SetDestination(target.transform.position);
		}

		readyf = true;
	}

	void OnTriggerStay(Collider coll)
	{
		if(readyf)
		{
			if(checkpara.nowparalysis)
			{
				return;
			}

			if(!noticef)
			{
		
				chara find = coll.gameObject.GetComponent<chara>();

				if(find != null && find.attribute != ca.attribute)
				{
					Vector3 startpos = this.transform.position;
					
					// Mask covering every layer except 9 and 10, so the ray passes through those
					// two layers.
					int ignore = 1<<9 | 1<<10;
					ignore = ~ignore;
					
					startpos.y += 0.5f;
					
					// The ray starts half a unit up and one unit ahead of this object and aims at
					// the touching object, up to 245 units. The first thing hit must itself be an
					// opposing chara, so anything else in between blocks noticing.
					if(Physics.Raycast(startpos + transform.forward, coll.gameObject.transform.position - (startpos + transform.forward), out hitobj, 245.0f, ignore))
					{
		
						chara findcheck = hitobj.transform.gameObject.GetComponent<chara>();

						if(findcheck != null && findcheck.attribute != ca.attribute)
						{
							target = hitobj.transform.gameObject;
							targ = target.GetComponent<chara>();
							noticef = true;
							ca.noticef = true;
							// The detection sphere stays off while a target is held; the reset in
							// Update turns it back on.
							sc.enabled = false;
							nav.Resume();
							nav.SetDestination(target.transform.position);
						}
					}
				}
			}
		}
	}

	bool CheckDist(float dist)
	{
		// Compares squared lengths to skip a square root: for dist 5 the limit is 25, so a target
		// 4 units away (16) counts as near.
		if((target.transform.position - transform.position).sqrMagnitude < dist * dist)
			return true;
		return false;
	}

	bool KeepSight()
	{
		float angle = Quaternion.LookRotation(target.transform.position - transform.position).eulerAngles.y;

		// True when the target's bearing is within 4 degrees of this object's yaw either way.
		// DeltaAngle wraps, so a yaw of 358 against a bearing of 1 gives 3 and passes.
		if(Mathf.DeltaAngle(transform.rotation.eulerAngles.y, angle) < 4.0f && Mathf.DeltaAngle(transform.rotation.eulerAngles.y, angle) > -4.0f)
			return true;
		return false;
	}

	IEnumerator adi()
	{
		// After 0.2 s the body is pushed toward the target with force 300 for the leap. The null
		// check covers a target lost during the wait.
		yield return new WaitForSeconds(0.2f);
		if(target != null)
			imp.AddImpact(target.transform.position - transform.parent.position, 300.0f, false);
		am.SetBool("dashattack", false);
	}

	IEnumerator adu()
	{
		// Clearing attack after 0.154 s makes the bool act as a one-shot trigger for the Animator.
		yield return new WaitForSeconds(0.154f);
		am.SetBool("attack", false);
	}

	void Update()
	{
		if(checkpara.nowparalysis)
		{
			return;
		}

		// With no target, take the one stored on chara, re-enable the agent and snap the body to
		// the nearest NavMesh point within 500 units.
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

		if(ca.movef)
		{
			am.SetBool("move", true);
		}
		else
		{
			am.SetBool("move", false);
		}

		// Drop the chase when the target is gone or at 0 hp, or when this body's attribute
		// changed. This clears the menace and attack bools and halts the motor.
		if((noticef && (target == null || targ.nowhp == 0)) || preatt != ca.attribute)
		{
			target = null;
			targ = null;
			am.SetBool("menace", false);
			am.SetBool("dashattack", false);
			am.SetBool("attack", false);
			noticef = false;
			ca.noticef = false;
			sc.enabled = true;
			cmo.inputMoveDirection = Vector3.zero;
			preatt = ca.attribute;
		}

		if(ca.nowhp <= 0)
		{
			am.SetBool("die", true);	
			nav.Stop(true);
			cmo.inputMoveDirection = Vector3.zero;
		
			if(ca.disf)
			{
				// While ca.disf is set the body shrinks by a factor of 1.1 per frame. From scale 1
				// it drops below 0.1 after 25 frames and is destroyed; the return keeps a dead
				// body from acting.
				transform.parent.localScale = new Vector3(transform.parent.localScale.x / 1.1f, transform.parent.localScale.y / 1.1f, transform.parent.localScale.z / 1.1f);
			}
			
			if(transform.parent.localScale.x < 0.1f)
			{
				Destroy(transform.parent.gameObject);
			}
			return;
		}

		if(noticef)
		{
			bool sight = KeepSight();
			bool d = CheckDist(5.0f);

			// Close attack needs the target within 5 units and in view.
			if(d && sight)
			{
				nav.Stop(true);
						
				// Starts only when no attack bool is set and the attack state isn't already
				// playing, so one swing runs at a time.
				if(!am.GetBool("dashattack") && !am.GetBool("attack"))
				{
					if(!am.GetCurrentAnimatorStateInfo(0).IsName("attack"))
					{
						am.SetBool("attack", true);
						StartCoroutine("adu");
						lasttime = 0;
					}
				}
			}

			// Dash attack needs the target in view, 3 s since the last attack and within 23 units.
			// It then has a 3 percent chance per frame, so it fires after a random wait.
			if(sight && lasttime >= 3.0f && CheckDist(23) && UnityEngine.Random.Range(0.0f, 1.0f) < 0.03f && !am.GetBool("dashattack") && !am.GetBool("attack"))
			{
					
				if(!am.GetCurrentAnimatorStateInfo(0).IsName("dashattack"))
				{
					am.SetBool("dashattack", true);
					StartCoroutine("adi");
					// Lifts the body one unit as the leap begins.
					transform.parent.transform.position = transform.parent.transform.position + Vector3.up;
					lasttime = 0;
				}
			}

			lasttime += Time.deltaTime;

			// While either attack is flagged or playing, the agent holds still; otherwise it
			// resumes and heads for the target's current position each frame.
			if(am.GetCurrentAnimatorStateInfo(0).IsName("attack") || am.GetCurrentAnimatorStateInfo(0).IsName("dashattack") || am.GetBool("dashattack") || am.GetBool("attack"))
			{
				nav.Stop(true);
				cmo.inputMoveDirection = Vector3.zero;
			}
			else
			{
				cmo.inputMoveDirection = Vector3.zero;
				nav.Resume();
				nav.SetDestination(target.transform.position);
				
			}

			if(!sight)
			{
				Vector3 lookdir = target.transform.position;
				lookdir.y = this.transform.position.y;
							
				// Turning is done here only inside 5 units and outside attacks, toward the target
				// at this object's height. It turns by at most ca.noticerotatespeed degrees per
				// frame until KeepSight passes.
				if(d && !am.GetBool("dashattack") && !am.GetBool("attack"))
				{
					if(!am.GetCurrentAnimatorStateInfo(0).IsName("attack"))
					{
						if(!am.GetCurrentAnimatorStateInfo(0).IsName("dashattack"))
						{
							transform.parent.rotation = Quaternion.RotateTowards(transform.parent.rotation, Quaternion.LookRotation(lookdir - transform.parent.position), ca.noticerotatespeed);
						}
					}
				}
			}
		}


		// The early returns for paralysis and death skip this copy to chara.
		ca.noticef = noticef;
	}
}
