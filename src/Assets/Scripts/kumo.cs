/*
 * AI for an enemy whose body components sit on the parent object: it reads and writes the parent's
 * chara and drives its NavMeshAgent, motor and Animator to chase and melee a target. Each
 * LateUpdate, unless checkpara reports paralysis, it takes the attacker stored in
 * chara.target_chara as its target and drops the chase when the target dies or the attribute
 * changes. It then either plays the death shrink or runs the chase-and-attack step.
 */
using UnityEngine;
using System.Collections;

public class kumo : EnemyBase {
	
	private ImpactReceiver imp;
	private NavMeshAgent nav;
	private chara ca;
	private Animator am;
	public GameObject target;
	private bool noticef=false;
	private RaycastHit hitobj;
	public bool firstnotice = false;
	private chara targ;
	private CharacterMotorZ cmo;
	private int preatt;
	
	//指定した距離内にターゲットがいるかどうかのチェック
	private bool CheckDist(float dist){
		// Compares squared distances, so no square root is needed.
		return (target.transform.position-transform.position).sqrMagnitude<dist*dist;
	}
	
	//そっぽ向いてないかのチェック（斬撃の向き変えた時用）
	private bool KeepSight(){
		float rota = Quaternion.LookRotation(target.transform.position-transform.position).eulerAngles.y;
		// Facing counts as on target within 4 degrees either way; DeltaAngle handles the wrap at
		// 360.
		return Mathf.DeltaAngle(transform.rotation.eulerAngles.y,rota)<4 && Mathf.DeltaAngle(transform.rotation.eulerAngles.y,rota)>-4;
	}
	
	//気づく処理、仲間が気づくと呼応して気づく
	private void NoticeEnemy(){
		if(target==null){
			if(ca.target_chara!=null){
				target = ca.target_chara;
				targ = target.GetComponent<chara>();
				noticef = true;
				ca.noticef = true;
				nav.enabled = true;
                NavMeshHit hit;
                // On first notice, the parent is snapped onto the navmesh within 500 units.
                if(NavMesh.SamplePosition(transform.parent.position,out hit, 500,1)){
                    transform.parent.position = hit.position;
                }
			}
		}else{//追跡状態の時は目標アルゴリズムの更新を試みる
	        // While chasing, a newer attacker replaces the target with a 30% chance each frame.
	        if(ca.target_chara!=null && Random.Range(0.0f,1.0f)<0.3f){
				target = ca.target_chara;
				targ = target.GetComponent<chara>();
				noticef = true;
			}
		}
	}
	
	//攻撃対象を倒した時とか、他のものに対象を変えた時のチェック
	private void StopChase(){
		// Since && binds tighter than ||, an attribute change alone also resets, even when not
		// chasing.
		if(noticef && (target==null || targ.nowhp==0) || preatt!=ca.attribute){
			target = null;
			targ = null;
			ca.target_chara = null;
			am.SetBool("attack",false);
			noticef = false;
			ca.noticef = false;
			// Storing the new attribute makes the reset fire once per change.
			preatt = ca.attribute;
			cmo.inputMoveDirection = Vector3.zero;
		}
	}
	
	//死んだか確認、死んでいるならアニメーションを行い、透明度をゼロにした後去る。
	private int Dead(){
		if(ca.nowhp<=0){
			am.SetBool("die",true);
			nav.Stop(true);
			cmo.inputMoveDirection = Vector3.zero;
			if(ca.disf){
			    // Once chara is flagged to disappear, the parent shrinks by 1/1.05 each frame and
			    // is destroyed below scale 0.1, e.g. from 1 after about 48 frames.
			    transform.parent.localScale = new Vector3(transform.parent.localScale.x/1.05f,transform.parent.localScale.y/1.05f,transform.parent.localScale.z/1.05f);
			}
			if(transform.parent.localScale.x<0.1f){
				Destroy(transform.parent.gameObject);
			}
			return 1;
		}
		return 0;
	}
	
	//主動作
	private void MainAction(){
		//追跡状態
		if(noticef){
			//そっぽ向いていないか
			bool sputf = KeepSight();
			//距離は格闘の攻撃球の大きさ以内になってるか（格闘の攻撃球積んでる）
			bool distf = CheckDist(5);
			// The attack starts only within 5 units while facing the target; SetAttackFalse clears
			// the flag 0.1 s later, giving the animator a short pulse.
			if(sputf && distf==true){ 
				am.SetBool("attack",true);
				//攻撃の硬直
				StartCoroutine("SetAttackFalse");
			}		
			// Movement halts while the attack flag or attack state is active.
			if(am.GetCurrentAnimatorStateInfo(0).IsName("attack") || am.GetBool("attack")){
				nav.Stop(true);
				cmo.inputMoveDirection = Vector3.zero;
			}else{
			//（攻撃中じゃないなら進む）
				cmo.inputMoveDirection = Vector3.zero;
				nav.Resume();
				nav.SetDestination(target.transform.position);
			if(sputf==false){
				Vector3 look = target.transform.position;
				look.y = transform.position.y;
				// Turning by hand happens only when close, off target and not attacking; farther
				// away only the agent's path moves the body.
				if(distf==true && am.GetBool("attack")==false){
					if(am.GetCurrentAnimatorStateInfo(0).IsName("attack")==false){
						transform.parent.rotation = Quaternion.RotateTowards(transform.parent.rotation,Quaternion.LookRotation(look-transform.parent.position),ca.noticerotatespeed);
					}
				}
			}
			}
		}
		if(ca.movef){
			am.SetBool("move",true);
		}else{
		    am.SetBool("move",false);
		}
	}
		
	//攻撃硬直
	IEnumerator SetAttackFalse(){
		yield return new WaitForSeconds(0.1f);
		am.SetBool("attack",false);
	}
	
	void Start () {
		cmo = transform.parent.GetComponent<CharacterMotorZ>();
		nav = transform.parent.GetComponent<NavMeshAgent>();
		am = transform.parent.GetComponent<Animator>();
		ca = transform.parent.GetComponent<chara>();
		imp = transform.parent.GetComponent<ImpactReceiver>();
		preatt = ca.attribute;
		//初期からターゲットいるなら最初から気づいとく
		if(firstnotice){
		    targ = target.GetComponent<chara>();
		    noticef = true;
				ca.noticef = true;
		    nav.enabled = true;
            NavMeshHit hit;
            if(NavMesh.SamplePosition(transform.parent.position,out hit, 500,1)){
                transform.parent.position = hit.position;
            }
		}
	}
	
	//パラライズしている時にはAIの処理の更新を止める
	void LateUpdate () {
		if(checkpara.nowparalysis){
			return;
		}
		NoticeEnemy();
		StopChase();
		if(Dead()==1){
			return;
		}
		MainAction();
	}
}
