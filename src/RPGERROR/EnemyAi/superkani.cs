/*
 * Runs a charging tackle enemy from a child trigger. After OnTriggerStay spots an opposing chara
 * in sight, a menace pose holds for 1.1 s before MainAction takes over. When the Animator reaches
 * wait, MainAction starts a charge and turns toward the target. Once facing after more than 1 s,
 * it dashes forward with tacklerange on. TackleHit ends a dash on contact, or the dash ends itself
 * after 5 s; either way chargef allows the next charge. Each Animator bool is raised briefly and
 * cleared by its own coroutine.
 */
using UnityEngine;
using System.Collections;

public class superkani : EnemyBase
{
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

	SphereCollider sc;

	/// <summary>
	/// True when a new charge may begin; starting true lets the first charge follow the menace
	/// pose.
	/// </summary>
	bool chargef = true;

	public GameObject hitef;

	int preatt;

	/// <summary>
	/// Damage trigger meant to be live only during a dash; Start turns it off.
	/// </summary>
	public SphereCollider tacklerange;

	/// <summary>
	/// Seconds spent charging; a dash needs more than 1.
	/// </summary>
	float chargetime;

	/// <summary>
	/// Seconds into the current dash; past 5 the dash ends without a hit.
	/// </summary>
	float dashtime;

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

	void OnTriggerStay(Collider coll)
	{
		if(checkpara.nowparalysis)
		{
			return;
		}
		
		if(!noticef)
		{
			
			chara find = coll.gameObject.GetComponent<chara>();
			
			if(find != null && find.attribute != ca.attribute && find.nowhp > 0)
			{
				Vector3 startpos = this.transform.position;
				
				int ignore = 1<<9 | 1<<10;
				ignore = ~ignore;
				
				startpos.y += 0.5f;
				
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
						// MainAction waits until adm clears menace 1.1 s later before any charge.
						am.SetBool("menace", true);
						StartCoroutine("adm");
						nav.enabled = true;
						cmo.inputMoveDirection = Vector3.zero;
						NavMeshHit MNH;
						
						if (NavMesh.SamplePosition(transform.parent.position, out MNH, 500.0f, 1))
						{
							transform.parent.position = MNH.position;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Contacts are dropped unless a dash has turned tacklerange on.
	/// </summary>
	void OnTriggerEnter(Collider coll){ if(tacklerange.enabled) TackleHit(coll); }//tacklerangeのトリガー

	void TackleHit(Collider coll)
	{
		chara cp = coll.gameObject.GetComponent<chara>();
		
		if(cp != null && cp.attribute != ca.attribute && cp.nowhp > 0)
		{
			// Turning tacklerange off and zeroing dashtime at once limits each dash to one hit.
			tacklerange.enabled = false;
			dashtime = 0;
			
			Instantiate(hitef, coll.gameObject.transform.position, Quaternion.identity);
			// Damage is pw plus 50; the knockback is a flat 120 away from this object.
			cp.damaged(ca.pw + 50, transform.position, transform.parent.gameObject, true);
			
			coll.gameObject.GetComponent<ImpactReceiver>().AddImpact(coll.gameObject.transform.position - transform.position, 120.0f, false);
			
			// While hit is set the dash branch in MainAction is skipped, so the forward push
			// stops; chargef lets a new charge start from wait.
			am.SetBool("hit", true);
			StartCoroutine("SetHitFalse");
			
			cmo.inputMoveDirection = Vector3.zero;
			chargef = true;
		}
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
			target = ca.target_chara;
			targ = target.GetComponent<chara>();
			noticef = true;
		}
	}

	void StopChase()
	{
		// Drops the target when it is gone or at 0 hp, or on an attribute change. It then clears
		// ca.target_chara and turns the detection sphere back on.
		if((noticef && (target == null || targ.nowhp == 0)) || preatt != ca.attribute)
		{
			target = null;
			targ = null;
			ca.target_chara = null;
			am.SetBool("attack", false);
			noticef = false;
			ca.noticef = false;
			sc.enabled = true;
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
			
			return 1;
		}
		
		return 0;
	}

	void MainAction()
	{
		if(checkpara.nowparalysis)
		{
			return;
		}

		if(noticef)
		{
			bool sight = KeepSight();
			
			if(noticef && (target == null || targ.nowhp == 0) || preatt != ca.attribute)
			{
				target = null;
				targ = null;
				ca.target_chara = null;
				am.SetBool("menace", false);
				am.SetBool("dash", false);
				am.SetBool("charge", false);
				am.SetBool("hit", false);
				noticef = false;
				ca.noticef = false;
				sc.enabled = true;
				tacklerange.enabled = false;
				chargef = true;
				cmo.inputMoveDirection = Vector3.zero;
				preatt = ca.attribute;
			}
			
			if(ca.nowhp <= 0)
			{
				am.SetBool("die", true);	
				cmo.inputMoveDirection = Vector3.zero;
				
				if(ca.disf)
				{
					transform.parent.localScale = new Vector3(transform.parent.localScale.x / 1.05f, transform.parent.localScale.y / 1.05f, transform.parent.localScale.z / 1.05f);
				}
				
				if(transform.parent.localScale.x < 0.1f)
				{
					Destroy(transform.parent.gameObject);
				}
				return;
			}

			if(!am.GetBool("menace"))
			{
				if(chargef)
				{
					// A charge can start only from the wait state, so a dash or hit animation has
					// to finish first.
					if(am.GetCurrentAnimatorStateInfo(0).IsName("wait"))
					{					
						StartCoroutine("SetChargeFalse");
						chargef = false;
						am.SetBool("charge", true);
						chargetime = 0;
						dashtime = 0;
					}
				}
				
				Vector3 lookdir = target.transform.position;
				lookdir.y = this.transform.position.y;
				
				// The dash bool is cleared after 0.2 s, so the state name check keeps the push
				// going for the whole dash animation.
				if(!am.GetBool("hit") && (am.GetBool("dash") || am.GetCurrentAnimatorStateInfo(0).IsName("dash")))
				{
					// The dash moves along this object's forward through the motor, not through
					// the agent.
					cmo.inputMoveDirection = transform.forward;
					dashtime += Time.deltaTime;
					tacklerange.enabled = true;
					
					// After 5 s without a hit the dash ends. The body stops, tacklerange goes off,
					// dashend is signalled and a new charge is allowed.
					if(dashtime > 5.0f)
					{
						cmo.inputMoveDirection = Vector3.zero;
						tacklerange.enabled = false;
						am.SetBool("dashend", true);
						StartCoroutine("SetDashEndFalse");
						chargetime = 0;
						chargef = true;
						dashtime = 0;
					}
				}
				else if(am.GetBool("charge") || am.GetCurrentAnimatorStateInfo(0).IsName("charge"))
				{
					// Charging turns the body toward the target at this object's height by up to
					// ca.noticerotatespeed degrees per frame. The state check keeps it turning
					// after SetChargeFalse clears the bool.
					chargetime += Time.deltaTime;
					transform.parent.rotation = Quaternion.RotateTowards(transform.parent.rotation, Quaternion.LookRotation(lookdir - transform.parent.position), ca.noticerotatespeed);
					
					// The dash starts only when facing within 4 degrees after more than 1 s;
					// chargetime was zeroed when the charge began.
					if(sight && chargetime > 1.0f)
					{
						am.SetBool("dash", true);
						StartCoroutine("SetDashFalse");
					}
				}
			}
		}
	}

	IEnumerator SetChargeFalse()
	{
		yield return new WaitForSeconds(0.2f);
		am.SetBool("charge", false);
	}

	IEnumerator SetHitFalse()
	{
		yield return new WaitForSeconds(0.2f);
		am.SetBool("hit", false);
	}

	IEnumerator SetDashFalse()
	{
		yield return new WaitForSeconds(0.2f);
		am.SetBool("dash", false);
	}

	IEnumerator SetDashEndFalse()
	{
		yield return new WaitForSeconds(0.2f);
		am.SetBool("dashend", false);
	}

	IEnumerator adm()
	{
		// Length of the menace pose before charging may start.
		yield return new WaitForSeconds(1.1f);
		am.SetBool("menace", false);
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

		// Kept off until the first dash so contact does no damage before then.
		tacklerange.enabled = false;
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
