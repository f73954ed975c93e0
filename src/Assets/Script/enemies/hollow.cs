/*
 * Drives an enemy with a ranged attack and two melee attacks; it has no NavMeshAgent and moves by
 * giving a direction to the parent's CharacterMotorZ. Each attack cycle snapshots the target
 * position into pretarget and rolls whether the cycle is a shot. The enemy turns toward the
 * snapshot, then either triggers attack1 or walks forward until it is close enough for attack2 or
 * attack0. The flags targetposgetf, directiondecided and nextshot carry a cycle across frames and
 * are cleared together when a melee attack starts or the shot timer ends. LateUpdate runs the
 * notice, stop-chase, death and action steps in that order.
 */
using UnityEngine;
using System.Collections;

public class hollow : EnemyBase {

    ImpactReceiver imp;
    chara ca;
    Animator am;
    public GameObject target;
    bool noticef = false;

    RaycastHit hitobj;

    public bool firstnotice = false;
    chara targ = null;

    CharacterMotorZ cmo;

    /// <summary>
    /// Latched once the enemy faces pretarget, so later frames count as aimed without rechecking
    /// the angle.
    /// </summary>
    bool directiondecided = false;
    /// <summary>
    /// False means a new cycle: MainAction takes a fresh pretarget snapshot and rerolls nextshot.
    /// </summary>
    bool targetposgetf = false;
    /// <summary>
    /// Target position frozen at the start of the cycle; the aim and range checks use it rather
    /// than the live position.
    /// </summary>
    Vector3 pretarget;

    /// <summary>
    /// True for a ranged cycle (attack1) and false for a melee cycle.
    /// </summary>
    bool nextshot;

	/// <summary>
	/// With searchf set, Start looks up the target by search_targetname instead of using the
	/// assigned target.
	/// </summary>
	public bool searchf = false;
	public string search_targetname;

	/// <summary>
	/// Squared check against the snapshot: CheckDist(13) passes below 169, so 12 units away (144)
	/// is in range.
	/// </summary>
	bool CheckDist(float dist) {
		return (pretarget - this.transform.position).sqrMagnitude < dist * dist;
	}
	/// <summary>
	/// Uses the same 4 degree window as the melee enemies, measured to the snapshot.
	/// </summary>
	bool KeepSight() {
		float angle = Quaternion.LookRotation (pretarget - this.transform.position).eulerAngles.y;
		return Mathf.DeltaAngle(this.transform.rotation.eulerAngles.y, angle) < 4 && Mathf.DeltaAngle(this.transform.rotation.eulerAngles.y, angle) > -4;
	}
	
	/// <summary>
	/// Taking a target here touches no navmesh agent or trigger sphere. Once chasing, the 30%
	/// switch per call still applies.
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
        // Only a missing or dead target ends the chase; attribute changes do not reset this enemy.
        if (noticef == true)
        { 
		if (target == null || targ.nowhp == 0) {
            target = null;
            targ = null;
            ca.target_chara = null;
            am.SetBool("attack2", false);
            noticef = false;
            ca.noticef = false;
        }
        }
    }
    /// <summary>
    /// Returns 1 while dead so that MainAction is skipped. With disf set, the scale shrinks by 1.05
    /// per call until it is below 0.1, and then the parent is destroyed.
    /// </summary>
    int Dead() {
        if (ca.nowhp <= 0)
        {
            am.SetBool("die", true);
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
            if (targetposgetf == false) {

                targetposgetf = true;
                pretarget = target.transform.position;

                // Random.Range with floats includes both ends, so about 40% of cycles become
                // shots.
                if (Random.Range(0f,100f)<=40f) {
                    nextshot = true;
                } else {
                    nextshot = false;
                }
            }

            bool keepsight;

            // After aiming is latched, keepsight stays true even if the snapshot leaves the 4
            // degree window.
            if (directiondecided == true) {
                keepsight = true;
            } else {
				keepsight = KeepSight();
            }
            bool dist = CheckDist(13);

            // Melee starts only in a non-shot cycle, when no attack state or bool is active, and
            // when the enemy is facing the target within 13 units. Then 73% of the time it picks
            // attack2 and otherwise attack0.
            if (nextshot == false) {
                if (am.GetCurrentAnimatorStateInfo(0).IsName("attack1") == false && am.GetBool("attack1") == false)
                {
                    if (am.GetCurrentAnimatorStateInfo(0).IsName("attack0") == false && am.GetBool("attack0") == false)
                    {
                        if (am.GetCurrentAnimatorStateInfo(0).IsName("attack2") == false && am.GetBool("attack2") == false)
                        {
                            if (keepsight == true && dist == true)
                            {
                                if (Random.Range(0f, 100f) <= 73f)
                                {
                                    am.SetBool("attack2", true);
                                    StartCoroutine("SetAttackFalse");
                                }
                                else
                                {
                                    am.SetBool("attack0", true);
                                    StartCoroutine("SetAttackFalseB");
                                }
                            }
                        }

                    }
                }
            }

            // A melee attack ends the cycle: the flags clear so the next cycle takes a new
            // snapshot, and the forward walk stops.
            if (am.GetCurrentAnimatorStateInfo(0).IsName("attack0") == true || am.GetBool("attack0") == true
                || am.GetCurrentAnimatorStateInfo(0).IsName("attack2") == true || am.GetBool("attack2") == true)

            {
                nextshot = false;
                targetposgetf = false;
                directiondecided = false;
                cmo.inputMoveDirection = Vector3.zero;

            }
            else
            {
                // Turns toward the flattened snapshot until it is inside the window, then latches
                // directiondecided.
                if (keepsight == false)
                {
                    Vector3 p = pretarget;
                    p.y = this.transform.position.y;
                        this.transform.parent.rotation = Quaternion.RotateTowards(this.transform.parent.rotation, Quaternion.LookRotation(p - this.transform.parent.position), ca.noticerotatespeed);
                }
                else
                {
                    directiondecided = true;
                }

                // Once latched, the enemy keeps turning every frame. A shot cycle raises attack1
                // only while it is not already active. A melee cycle walks straight ahead until
                // the range check lets an attack start.
                if (directiondecided == true)
                {                  
                    Vector3 p = pretarget;
                    p.y = this.transform.position.y;
                    this.transform.parent.rotation = Quaternion.RotateTowards(this.transform.parent.rotation, Quaternion.LookRotation(p - this.transform.parent.position), ca.noticerotatespeed);

                    if (am.GetCurrentAnimatorStateInfo(0).IsName("attack1") == false && am.GetBool("attack1") == false && nextshot == true)
                    {
                        am.SetBool("attack1", true);
                        StartCoroutine("SetAttackFalseC");
                    }



                    if (nextshot == false)
                    {
                        cmo.inputMoveDirection = this.transform.rotation * Vector3.forward;
                    }
                }
            }

        }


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
        am.SetBool("attack2", false);
    }
    IEnumerator SetAttackFalseB() {
        yield return new WaitForSeconds(0.1f);
        am.SetBool("attack0", false);
    }
    /// <summary>
    /// The shot lasts 0.85 s; clearing the flags here starts a new cycle and stops any forward
    /// input.
    /// </summary>
    IEnumerator SetAttackFalseC() {
        yield return new WaitForSeconds(0.85f);
        am.SetBool("attack1", false);
        nextshot = false;
        targetposgetf = false;
        directiondecided = false;
        cmo.inputMoveDirection = Vector3.zero;
    }

    void Start()
    {
        cmo = this.transform.parent.GetComponent<CharacterMotorZ>();
        am = this.transform.parent.GetComponent<Animator>();
        ca = this.transform.parent.GetComponent<chara>();
        imp = this.transform.parent.GetComponent<ImpactReceiver>();

        // Starting with firstnotice needs either an assigned target or, with searchf set, an
        // object named search_targetname in the scene. The parent is then snapped to the nearest
        // navmesh point within 500 units.
        if (firstnotice)
        {
					if(!searchf){
            targ = target.GetComponent<chara>();
					} else {
						target = GameObject.Find(search_targetname);
						targ = target.GetComponent<chara>();
					}
            noticef = true;
            ca.noticef = true;

            NavMeshHit nhit;
            if (NavMesh.SamplePosition(this.transform.parent.position, out nhit, 500f, 1))
            {
                this.transform.parent.position = nhit.position;
            }
        }

    }
    /// <summary>
    /// The same order as the melee enemies: StopChase after NoticeEnemy keeps MainAction from
    /// reading a missing target, and death skips the action step.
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
