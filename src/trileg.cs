using UnityEngine;
using System.Collections;

/// <summary>
/// Runs on a child of the enemy body. All components are read from the parent, and the sphere here
/// acts as the detection trigger.
/// </summary>
public class trileg : EnemyBase
{
    ImpactReceiver imp;
    NavMeshAgent nav;
    chara ca;
    Animator am;
    SphereCollider sc;
    public GameObject target;
    bool noticef = false;
    RaycastHit hitobj;
    public bool firstnotice = false;
    chara targ;
    CharacterMotorZ cmo;
	bool readystart=false;
	bool paralysis=false;
	int preatt;

    // Use this for initialization
    void Start()
    {
        cmo=transform.parent.GetComponent<CharacterMotorZ>();
        sc = transform.GetComponent<SphereCollider>();
        nav = transform.parent.GetComponent<NavMeshAgent>();
		am = transform.parent.GetComponent<Animator>();
        ca = transform.parent.GetComponent<chara>();
        imp = transform.parent.GetComponent<ImpactReceiver>();
		// Remembers the attribute so a later change triggers the reset below.
		preatt=ca.attribute;
        // A preset target skips detection, so target must already be assigned.
        if (firstnotice == true)
        {
            targ = target.GetComponent<chara>();
            noticef = true;
            ca.noticef = true;
            if (sc != null)
            {
                sc.enabled = false;
            }
            am.SetBool("menace", true);
            StartCoroutine("adm");
            nav.enabled = true;
            NavMeshHit hit;
            // Snaps the body onto the navmesh within 500 units (area mask 1) before the agent
            // starts.
            if (NavMesh.SamplePosition(transform.parent.position, out hit, 500f, 1))
            {
                transform.parent.position = hit.position;
            }
        }
		readystart=true;
    }

    void OnTriggerStay(Collider coll)
    {
		// Triggers can fire before Start has cached the components.
		if (readystart)
		{
        if (checkpara.nowparalysis)
        {
            return;
        }
        if (noticef == false)
        {
            chara find = coll.gameObject.GetComponent<chara>();
			if (find == null)
			{
				return;
			}
            if (find.attribute != ca.attribute&&find.nowhp>0)
			{
                Vector3 pos = transform.position;
				// Ignores layers 9 and 11. The ray starts 0.5 up and one unit ahead of this
				// transform.
				int laymask = ( 1 << 9 )|( 1 << 11 );
				laymask=~laymask;
                pos.y+=0.5f;
                if (Physics.Raycast(pos + transform.forward, coll.gameObject.transform.position - (pos + transform.forward), out hitobj, 245.0f,laymask))
                {
                    // Re-read from the hit, so an occluding character of another attribute is
                    // targeted instead.
                    find = hitobj.transform.gameObject.GetComponent<chara>();
                    if (find != null && find.attribute != ca.attribute)
                    {
                        target = hitobj.transform.gameObject;
                        targ = target.GetComponent<chara>();
                        noticef = true;
                        ca.noticef = true;
                        sc.enabled = false;
                        am.SetBool("menace", true);
                        StartCoroutine("adm");
                        nav.enabled = true;
                        cmo.inputMoveDirection=Vector3.zero;
                        NavMeshHit hit;
                        if (NavMesh.SamplePosition(transform.parent.position, out hit, 500f, 1))
                        {
                            transform.parent.position = hit.position;
                        }
                    }
                }
            }
        }
		}
    }
  
	/// <summary>
	/// Squared comparison. CheckDist(5) is true when sqrMagnitude &lt; 25.
	/// </summary>
	bool CheckDist(float dist)
	{
		return (target.transform.position - transform.position).sqrMagnitude < dist * dist;
	}
	
	bool KeepSight()
	{
		float compdeg=Quaternion.LookRotation(target.transform.position-transform.position).eulerAngles.y;
		// Facing counts within ±4 degrees of yaw. DeltaAngle handles wrap-around, so 359 against 2
		// gives 3.
		if (Mathf.DeltaAngle(transform.rotation.eulerAngles.y,compdeg)<4&&Mathf.DeltaAngle(transform.rotation.eulerAngles.y,compdeg)>-4)
		{
			return true;	
		}
		return false;
	}

    /// <summary>
    /// The animator bools are cleared after a short delay so they act as one-shot triggers.
    /// </summary>
    IEnumerator adm()
    {
        yield return new WaitForSeconds(0.4f);
        am.SetBool("menace", false);
    }
    IEnumerator adi()
    {
        yield return new WaitForSeconds(0.1f);
        am.SetBool("attack1", false);
    }
    IEnumerator adu()
    {
        yield return new WaitForSeconds(0.1f);
        am.SetBool("attack0", false);
    }

    // Update is called once per frame
    void Update()
    {
        if (checkpara.nowparalysis)
        {
            return;
        }

        if (target == null)
        {
            if (ca.target_chara != null)
            {
                target = ca.target_chara;
                targ = target.GetComponent<chara>();
                noticef = true;
                ca.noticef = true;
                sc.enabled = false;
                nav.enabled = true;
                NavMeshHit hit;
                if (NavMesh.SamplePosition(transform.parent.position, out hit, 500f, 1))
                {
                    transform.parent.position = hit.position;
                }
            }
        }
        else
        {
            // 30% chance per frame, so how often the target switches depends on frame rate.
            if (ca.target_chara != null && Random.Range(0f, 1f) < 0.3f)
            {
                target = ca.target_chara;
                targ = target.GetComponent<chara>();
                noticef = true;
            }
        }


        // Drops the target when it is gone or dead, or when this enemy's attribute changed.
        if (((noticef == true && (target == null || targ.nowhp == 0)))||preatt != ca.attribute)
        {
			target=null;
			targ=null;
            ca.target_chara = null;
            am.SetBool("menace", false);
            am.SetBool("attack1", false);
            am.SetBool("attack0", false);
            noticef = false;
            ca.noticef = false;
            sc.enabled = true;
			preatt=ca.attribute;
            cmo.inputMoveDirection=Vector3.zero;
        }

        // While disf is set, the body shrinks by 1/1.05 each frame. From scale 1 it reaches below
        // 0.1 after about 48 frames and is destroyed.
        if (ca.nowhp <= 0)
        {
            am.SetBool("die", true);
			nav.Stop(true);
            cmo.inputMoveDirection=Vector3.zero;
            if (ca.disf)
            {
                transform.parent.localScale = new Vector3(transform.parent.localScale.x / 1.05f, transform.parent.localScale.y / 1.05f, transform.parent.localScale.z / 1.05f);
            }
            if (transform.parent.localScale.x < 0.1f)
            {
                Destroy(transform.parent.gameObject);
            }
            return;
        }

        if (noticef == true)
        {
            // Chasing and attacking wait until the menace animation has finished and the agent is
            // enabled.
            if (am.GetBool("menace") == false && am.GetCurrentAnimatorStateInfo(0).IsName("menace") == false && nav.enabled == true)
            {
				bool sight=KeepSight();
				bool clos=CheckDist(5);
				// 60% chance per frame of attack1. Because attack1 is already set at that point,
				// attack0 below only starts when this roll fails.
				if (sight&&clos&&Random.Range(0f,1f)<0.6f&&!am.GetBool("attack1")&&!am.GetBool("attack0")){
				if (am.GetCurrentAnimatorStateInfo(0).IsName("attack1") == false)
                {
                    am.SetBool("attack1", true);
                    StartCoroutine("adi");
				}	
				}
				if (clos&&sight)
				{
					nav.Stop(true);
					if (!am.GetBool("attack1")&&!am.GetBool("attack0"))
					{
					if (am.GetCurrentAnimatorStateInfo(0).IsName("attack0") == false&&am.GetBool("attack1")==false)
					{
                    am.SetBool("attack0", true);
                    StartCoroutine("adu");
					}
					}
				}
                // The agent stays stopped while either attack is playing or pending.
                if (am.GetCurrentAnimatorStateInfo(0).IsName("attack0") ||am.GetCurrentAnimatorStateInfo(0).IsName("attack1") || am.GetBool("attack1") || am.GetBool("attack0"))
                {
                    nav.Stop(true);
					cmo.inputMoveDirection=Vector3.zero;
                }
                else
                {
					cmo.inputMoveDirection=Vector3.zero;
            		nav.Resume();
                    nav.SetDestination(target.transform.position);
                }
				// The body turns itself only when close. Farther away the agent does the steering.
				if (!sight)
				{
					Vector3 temppo=target.transform.position;
				    temppo.y = transform.position.y;
					if (clos&&!am.GetBool("attack1")&&!am.GetBool("attack0")){
					if (am.GetCurrentAnimatorStateInfo(0).IsName("attack0") == false)
					{
					if (!am.GetCurrentAnimatorStateInfo(0).IsName("attack1")){
                    transform.parent.rotation = Quaternion.RotateTowards(transform.parent.rotation, Quaternion.LookRotation(temppo - transform.parent.position), ca.noticerotatespeed);
					}
					}
					}
				}
            }
            else
            {
                // During menace the enemy only turns to face the target, on the horizontal plane.
                Vector3 temppo=target.transform.position;
				temppo.y = transform.position.y;
                transform.parent.rotation = Quaternion.RotateTowards(transform.parent.rotation, Quaternion.LookRotation(temppo - transform.parent.position), ca.noticerotatespeed);
            }
        }
		ca.noticef = noticef;
        // The move animation follows ca.movef except while menace is set or playing.
        if (am.GetBool("menace") == false )
        {
            if (am.GetCurrentAnimatorStateInfo(0).IsName("menace")==false)
            {
                if (ca.movef)
                {
                    am.SetBool("move", true);
                }
                else
                {
                    am.SetBool("move", false);
                }
            }
            else
            {
                if (noticef == true)
                {
                    if (nav.enabled == true)
                    {
                        nav.Stop(true);
                    }
                }
            }
        }
        else
        {
            if (noticef == true)
            {
                if (nav.enabled == true)
                {
                    nav.Stop(true);
                }
            }
        }
    }
}
