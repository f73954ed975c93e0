/*
 * Drives a melee enemy whose script sits on a child object and moves, turns and animates the
 * parent. A chase starts in one of two ways: the child's trigger sphere spots an opposing chara
 * through a sight raycast, or the parent chara supplies target_chara. Either way the sphere is
 * turned off, the NavMeshAgent is turned on and the parent is snapped onto the navmesh. Each
 * LateUpdate then runs the notice, stop-chase, death and action steps in that order. MainAction
 * paths toward the target and, when close and facing it, raises a short attack pulse on the
 * Animator.
 */
using UnityEngine;
using System.Collections;

public class hae : EnemyBase {

    SphereCollider sc;
    ImpactReceiver imp;
	NavMeshAgent nav;
    chara ca;
    Animator am;
    public GameObject target;
    /// <summary>
    /// True while chasing a target, and kept in step with the parent chara's noticef flag.
    /// </summary>
    bool noticef = false;

    RaycastHit hitobj;

    public bool firstnotice = false;
    /// <summary>
    /// Cached chara of the target, which StopChase reads so it can drop a target whose nowhp has
    /// reached zero.
    /// </summary>
    chara targ = null;

    CharacterMotorZ cmo;
    /// <summary>
    /// Attribute recorded at the last reset; when the parent chara's attribute changes, StopChase
    /// drops the current target.
    /// </summary>
    int preatt;
    /// <summary>
    /// Set at the end of Start, so trigger callbacks never use the component references before they
    /// are cached.
    /// </summary>
    bool charaready = false;

    void OnTriggerStay(Collider coll) {
        if (charaready == true) {

            // While paralysed the enemy notices nothing.
            if (checkpara.nowparalysis) {
                return;
            }

            if (noticef == false) {
                chara other = coll.gameObject.GetComponent<chara>();
                if (other != null)
                {
                    // Only living charas of a different attribute can start a chase.
                    if (other.attribute != ca.attribute && other.nowhp > 0)
                    {
                        Vector3 dir = this.transform.position;
                        // The sight ray ignores layers 9 and 11.
                        int layerMask = ~((1 << 9) | (1 << 11));
                        dir.y = dir.y + 0.5f;
                        // Casts from half a unit up and one unit ahead toward the other collider,
                        // up to 245 units. The chase starts only if the first thing hit is an
                        // opposing chara, so obstacles block sight. The target becomes the object
                        // that was hit, not necessarily coll.
                        if (Physics.Raycast(dir + this.transform.forward, coll.gameObject.transform.position - (dir + this.transform.forward), out hitobj, 245f, layerMask))
                        {
                            chara ch = hitobj.transform.gameObject.GetComponent<chara>();
                            if (ch != null && ch.attribute != ca.attribute)
                            {
                                target = hitobj.transform.gameObject;
                                targ = target.GetComponent<chara>();
                                noticef = true;
                                ca.noticef = true;
                                // Turning off the sphere stops further trigger scans; the agent
                                // takes over movement and the motor input is cleared.
                                sc.enabled = false;
                                nav.enabled = true;
                                cmo.inputMoveDirection = Vector3.zero;

                                NavMeshHit nhit;
                                // Moves the parent to the nearest navmesh point within 500 units
                                // (area mask 1), so the newly enabled agent starts on the mesh.
                                if (NavMesh.SamplePosition(this.transform.parent.position, out nhit, 500f, 1))
                                {
                                    this.transform.parent.position = nhit.position;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Compares squared lengths: CheckDist(10) passes when sqrMagnitude is under 100, so a target 8
    /// units away (64) is in range.
    /// </summary>
    bool CheckDist(float dist) {
        return (target.transform.position - this.transform.position).sqrMagnitude < dist * dist;
    }
    /// <summary>
    /// True when the target lies within 4 degrees either side of the facing yaw. DeltaAngle wraps,
    /// so facing 358 with the target at 1 gives 3 and passes, while facing 350 with the target at 2
    /// gives 12 and fails.
    /// </summary>
    bool KeepSight() {
        float angle = Quaternion.LookRotation(target.transform.position - this.transform.position).eulerAngles.y;
        return Mathf.DeltaAngle(this.transform.rotation.eulerAngles.y, angle) < 4 && Mathf.DeltaAngle(this.transform.rotation.eulerAngles.y, angle) > -4;
    }
	
	/// <summary>
	/// Adopts the parent chara's target_chara. With no target it starts the chase the same way
	/// OnTriggerStay does. With a target it switches with a 30% chance per call, so a new
	/// target_chara usually takes over within a few frames.
	/// </summary>
	void NoticeEnemy() {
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

                NavMeshHit nhit;
                if (NavMesh.SamplePosition(this.transform.parent.position, out nhit, 500f, 1))
                {
                    this.transform.parent.position = nhit.position;
                }
            }
        }
        else {
            if (ca.target_chara != null)
            {
                if (Random.Range(0f,1f)<0.3f) {
                target = ca.target_chara;
                    targ = target.GetComponent<chara>();
                noticef = true;
                }
            }
        }
	}

    void StopChase() {
        // Resets when the chased target is gone or dead, and on any attribute change even when
        // idle. Unity's == treats a destroyed object as null, so targ is read only while target
        // still exists.
        if ((noticef == true && (target == null || targ.nowhp == 0)) || (preatt != ca.attribute)) {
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
    /// <summary>
    /// Returns 1 while dead so that LateUpdate skips MainAction. With disf set, each call divides
    /// the parent's scale by 1.05; starting from 1, the 48th call brings it below 0.1 and the
    /// parent is destroyed.
    /// </summary>
    int Dead() {
        if (ca.nowhp <= 0)
        {
            am.SetBool("die", true);
            nav.Stop(true);
            cmo.inputMoveDirection = Vector3.zero;

            if (ca.disf)
            {
                this.transform.parent.localScale = new Vector3(this.transform.parent.localScale.x / 1.05f, this.transform.parent.localScale.y / 1.05f, this.transform.parent.localScale.z / 1.05f);
            }
            if (transform.parent.localScale.x < 0.1f) {
                Destroy(this.transform.parent.gameObject);
            }

            return 1;
        }
        return 0;
    }
    void MainAction() {
        if (noticef == true)
        {

            bool keepsight = KeepSight();
            // The attack range is 10 units.
            bool dist = CheckDist(10);

            // The attack bool is raised only briefly; SetAttackFalse clears it 0.1 s later.
            if (keepsight == true && dist == true) {
                am.SetBool("attack", true);
                StartCoroutine("SetAttackFalse");
            }

            // Holds still while the attack state plays or its bool is still set, so the agent does
            // not move during the attack.
            if (am.GetCurrentAnimatorStateInfo(0).IsName("attack") == true || am.GetBool("attack") == true)
            {
                nav.Stop(true);
                cmo.inputMoveDirection = Vector3.zero;

            }
            else
            {
                cmo.inputMoveDirection = Vector3.zero;

                // Otherwise resumes the agent and repaths to the target's current position on
                // every call.
                nav.Resume();

                nav.SetDestination(target.transform.position);


                // Turns the parent by at most noticerotatespeed degrees per call, and only when in
                // range and not attacking. The y value is flattened so the turn stays level.
                if (keepsight == false)
                {
                    Vector3 p = target.transform.position;
                    p.y = this.transform.position.y;
                    if (dist == true && am.GetBool("attack") == false)
                    {
                        if (am.GetCurrentAnimatorStateInfo(0).IsName("attack") == false)
                        {
                            this.transform.parent.rotation = Quaternion.RotateTowards(this.transform.parent.rotation, Quaternion.LookRotation(p - this.transform.parent.position), ca.noticerotatespeed);
                        }
                    }
                }
            }

        }


        // The move bool follows the parent chara's movef whether or not the enemy is chasing.
        if (ca.movef)
        {
            am.SetBool("move", true);
        }
        else
        {
            am.SetBool("move", false);
        }
    }
    IEnumerator SetAttackFalse() {
        yield return new WaitForSeconds(0.1f);
        am.SetBool("attack", false);
    }

    /// <summary>
    /// Caches the parent's components. With firstnotice set, the public target must already be
    /// assigned, and the chase starts without any sight check.
    /// </summary>
    void Start()
    {
        cmo = this.transform.parent.GetComponent<CharacterMotorZ>();
        sc = this.transform.GetComponent<SphereCollider>();
        nav = this.transform.parent.GetComponent<NavMeshAgent>();
        am = this.transform.parent.GetComponent<Animator>();
        ca = this.transform.parent.GetComponent<chara>();
        imp = this.transform.parent.GetComponent<ImpactReceiver>();
        preatt = ca.attribute;

        if (firstnotice)
        {
            targ = target.GetComponent<chara>();

            noticef = true;
            ca.noticef = true;
            if (sc != null) {
                sc.enabled = false;
            }
            nav.enabled = true;

            NavMeshHit nhit;
            if (NavMesh.SamplePosition(this.transform.parent.position, out nhit, 500f, 1))
            {
                this.transform.parent.position = nhit.position;
            }
        }

        charaready = true;

    }
    /// <summary>
    /// The order matters. StopChase runs after NoticeEnemy, so a newly taken target that is dead or
    /// gone is cleared before MainAction reads it. Dead returning 1 stops the action step.
    /// </summary>
    void LateUpdate()
    {
        if (checkpara.nowparalysis)
        {
            return;
        }

        NoticeEnemy();
        StopChase();
        if (Dead() == 1) return;
        MainAction();
    }
}
