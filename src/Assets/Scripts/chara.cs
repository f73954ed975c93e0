/*
 * Holds the stats and shared state of a character or building: level, power, defence, HP,
 * attribute, drops and notice flags that AI scripts such as kumo read and write. damaged applies
 * hits by subtracting defence, passes the attacker to linked characters through target_chara, and
 * on death gives the player quest progress, items and experience. FixedUpdate plays voices,
 * auto-heals, times player footsteps, wanders, turns toward suspicious sounds and knocks back;
 * buildings instead fade their material out and destroy themselves. Start fills the voice player
 * and the linked-character array that damaged uses.
 */
using UnityEngine;

public class chara : MonoBehaviour {
	
	public bool autoheal = false;
	/// <summary>
	/// Seconds without damage before auto-heal begins, counted through lastdamagetime.
	/// </summary>
	public float autohealbegintime = 25.0f;
	public bool neverdead = false;
	public bool cansennou = true;
	public string name;
	
	//出身都市
	public bool forcity = false;
	
	//以下AI用変数
	public bool melee_ready = false;
	
	//属性、0は中立
	public int attribute = 0;
	
	//HPなどのパラメータ
    public int lv = 1;
    public int pw = 10;
    public int df = 10;
    public int maxhp = 100;
    public int nowhp = 100;
	public int initlv = 1;
	public bool addnavmesh = true;
    /// <summary>
    /// Parallel to dropitemrate: dropitemrate[p] is the 0 to 1 chance that item dropitemindex[p] is
    /// given on death, and each entry rolls on its own.
    /// </summary>
    public int[] dropitemindex;
    public float[] dropitemrate;
    public bool burnable = true;
    

    public float noticerotatespeed = 10;
    /// <summary>
    /// The reward is dropexp + dropexp/5*lv with integer division, e.g. 25 at lv 3 gives 25+5*3=40.
    /// </summary>
    public int dropexp = 25;

    /// <summary>
    /// Gains applied by each LevelUp call.
    /// </summary>
    public int hpuplvup = 13;
    public int pwuplvup = 2;
    public int dfuplvup = 1;

	
	//以下生物用
	private bool playerf = false;
	/// <summary>
	/// Seconds between player footsteps when walking; dashing uses a gap 1.5 times shorter.
	/// </summary>
	public float player_walkstepgap;
	private Vector3 prepos;
	public bool movef = false;
	public bool enablerandommovement = false;
	/// <summary>
	/// Chance per fixed step that an idle wander begins; movetimebyonemove is how long one wander
	/// lasts in seconds.
	/// </summary>
	public float movefrequency = 0.01f;
	public float movetimebyonemove;
	public GameObject voiceplayer;
	public AudioClip v_damaged;
	public AudioClip v_notice;
	public AudioClip v_die;
	private bool ranmovef = false;
	private float rancount = 0;
	private float ashiotocount;
	private bool dieplayf = false;
	/// <summary>
	/// Fixed-step counter; movement detection runs only on even counts.
	/// </summary>
	private int twice = 0;
	/// <summary>
	/// Counts Update frames since target_chara was set.
	/// </summary>
	private int targetcount = 0;

	private CapsuleCollider ccr;
	public GameObject PlayerAshioto;
	
	//攻撃関係
	public GameObject attackball;
	public float attackdist = 5.0f;
	public AudioClip swingsound;
	
	//ダメージ関係
	private float lastdamagetime = 0;
	/// <summary>
	/// Reset to 1 on each hit, so the first heal after the wait lands on the first step.
	/// </summary>
	private float healperiod = 1f;
	private int predamage;
	private Vector3 backvec;
	/// <summary>
	/// Elapsed knockback time; starting at 100 keeps KnockBack idle until damaged resets it to 0.
	/// </summary>
	private float backcount = 100f;
	
	//気づく関連
	private Vector3 doubtpos;
	private bool doubtf = false;
	private bool prenotice = false;
	public bool noticef = false;
	public bool canthear = true;
	private Quaternion targetrota;
	private dashcamera dac;
	public bool disf = false;
	private CharacterMotorZ cmo;
	public player pl;
	private Animator am;
	/// <summary>
	/// chara components of link, which receive this character's attacker as their target.
	/// </summary>
	private chara[] linkc;
	public GameObject[] link;
	private GameObject vp;
	public GameObject target_chara;
	
	//建物関係、建物以外のオブジェクトでは不要
	public bool buttai = false;
	public bool buttai_complexmaterial = false;
	public Shader buttai_death_shader;
	public GameObject[] buttaicomp;
	private Material[] mat_comp;
	private Material mat;
	private bool b_death_first = true;
	
	public bool anti_para = false;
	/// <summary>
	/// Previous frame's paralysis, copied in LateUpdate.
	/// </summary>
	public bool preparalysis = false;
	public bool nowparalysis = false;
	
	
	//以下関数宣言
	public void Footstep(){
		if(!forcity){
		    Instantiate(PlayerAshioto,transform.position,Quaternion.identity);
		}
	}
	
	/// <summary>
	/// While neither noticing nor in doubt, it sometimes picks a heading within 45 degrees of the
	/// current facing and walks that way for movetimebyonemove seconds; otherwise it cancels the
	/// wander and, unless chasing, stops movement.
	/// </summary>
	void MoveRandomly(){
		if(!noticef&&!doubtf){
		    if(!ranmovef && Random.Range(0.0f,1.0f) <= movefrequency){
			    ranmovef = true;
			    rancount = 0;
				targetrota = Quaternion.LookRotation(new Vector3(Random.Range(-1.0f,1.0f),0,1.0f));
				// Multiplying by the current rotation makes the random turn relative to the
				// present facing.
				targetrota *= transform.rotation;
			}
			if(ranmovef){
				transform.rotation = Quaternion.RotateTowards(transform.rotation,targetrota,noticerotatespeed);
				rancount += Time.deltaTime;
				cmo.inputMoveDirection = transform.rotation * Vector3.forward;
			    if(rancount > movetimebyonemove){
				    ranmovef = false;
				    rancount = 0;
				    cmo.inputMoveDirection = Vector3.zero;
			    }
			}
		}else{
			ranmovef = false;
			rancount = 0;
			if(!noticef){
			    cmo.inputMoveDirection = Vector3.zero;
			}
		}
	}
	
	void ResetMelee(){
		melee_ready = false;
	}
	
	void Disappear(){
		disf = true;
	}
	
	/// <summary>
	/// The attack sphere spawns attackdist ahead, and its ca is set to this so that it uses this
	/// character's power and attribute.
	/// </summary>
	void AttackKai(){
		((GameObject)Instantiate(attackball,transform.position+transform.forward*attackdist,Quaternion.identity)).GetComponent<damageball>().ca = this;
	}
	
	void AttackSwingSound(){
		GetComponent<AudioSource>().clip=swingsound;
		GetComponent<AudioSource>().Play();
	}
	
	/// <summary>
	/// Only when canthear is false and nothing is noticed yet; DoubtRotate then turns toward
	/// ddoubtpos each fixed step.
	/// </summary>
	public void BeginDoubt(Vector3 ddoubtpos){
		//中立はこの動作をしない（顔がクリーチャーの方を向かない、攻撃しない）
		if(!canthear && !noticef && attribute!=0){
			doubtf = true;
			doubtpos = ddoubtpos;
		}
	}
	
	void DoubtRotate(){
		doubtpos.y = transform.position.y;
		targetrota = Quaternion.LookRotation(doubtpos-transform.position);
		transform.rotation = Quaternion.RotateTowards(transform.rotation,targetrota,noticerotatespeed);
		// Doubt ends when the raw yaw difference lies strictly between -1 and 1 degrees.
		if(targetrota.eulerAngles.y-transform.rotation.eulerAngles.y<1){
		    if(targetrota.eulerAngles.y-transform.rotation.eulerAngles.y>-1){
				doubtf = false;
			}	
		}
	}

	/// <summary>
	/// For the player it also raises the experience cap by 100; nowhp rises with maxhp so the
	/// damage already taken is kept.
	/// </summary>
	public void LevelUp(){
		if(pl!=null){
		    pl.maxexp += 100;
		}
		maxhp += hpuplvup;
		nowhp += hpuplvup;
		pw += pwuplvup;
		df += dfuplvup;
		lv += 1;
	}
	
	void Start(){
		if(voiceplayer!=null){
		    // The voice player is parented so it follows this character; all voices play through
		    // it.
		    vp = (GameObject)Instantiate(voiceplayer,transform.position,Quaternion.identity);
		    vp.name = "voiceplayer";
		    vp.transform.parent = transform;
		}
		// Starting at the gap lets the first step sound at once.
		ashiotocount = player_walkstepgap;
		am = GetComponent<Animator>();
		pl = GetComponent<player>();
		ccr = GetComponent<CapsuleCollider>();
		cmo = GetComponent<CharacterMotorZ>();
		prepos = transform.position;
		if(GetComponent<player>()!=null){
			playerf = true;
			if(!forcity){
			    dac = GameObject.Find("playercamera").GetComponent<dashcamera>();
			}
		}
		if(!playerf){
			if(link.Length>0){
				linkc = new chara[link.Length];
				for(int t=0;t<link.Length;t++){
					linkc[t] = link[t].GetComponent<chara>();
				}
			}	
		}
		if(!playerf){
			// Runs LevelUp initlv-1 times, e.g. initlv 3 gives two level-ups, reaching lv 3.
			for(int og=1;og<initlv;og++){
				LevelUp();
			}
		}
		NavMeshHit navhit;
		// Snaps the character onto the nearest navmesh point within 500 units (area mask 1) before
		// enabling its NavMeshAgent.
		if(addnavmesh&&NavMesh.SamplePosition(transform.position,out navhit,500,1)){
			transform.position = navhit.position;
			NavMeshAgent nav = GetComponent<NavMeshAgent>();
			if(nav!=null){
				nav.enabled = true;
			}
		}
		// HP is refilled after the level-ups, so every character starts at full maxhp.
		nowhp = maxhp;
		// Simple buildings cache their one material for the death fade.
		if(buttai && !buttai_complexmaterial){
			mat = gameObject.GetComponent<Renderer>().material;
		}
	}
	
	/// <summary>
	/// target_chara is cleared on the second Update after it is set, so AI scripts must read it
	/// within that window.
	/// </summary>
	void Update () {
		if(target_chara!=null){
			targetcount+=1;
			if(targetcount==2){
				target_chara = null;
				targetcount = 0;
			}
		}
	}
	
	/// <summary>
	/// Counts this character toward the active quest when its name matches the quest target and
	/// kills remain.
	/// </summary>
	public void CheckQuestNum(){
		player plas = GameObject.Find("Player").GetComponent<player>();
		if(plas.nowquestf && name == plas.qstdata.targetname && plas.qstdata.targetnum > 0){
			plas.qstdata.targetnum -= 1;
		}
	}

	
	/// <summary>
	/// With targetf false no attacker is recorded, leveldiff stays 0 and linked characters get a
	/// null target.
	/// </summary>
	public void damaged(int damage,Vector3 damagepos,GameObject target,bool targetf=true){
		// An attacker that no longer exists makes the hit be ignored.
		if(targetf && target==null){
			return;
		}
		int leveldiff = 0;
		int adj;
		// A character already at 0 HP ignores further hits.
		if(nowhp!=0){
			if(v_damaged!=null){
			    vp.GetComponent<AudioSource>().clip = v_damaged;
			    vp.GetComponent<AudioSource>().Play();
			}
			// Only an attacker of another attribute becomes the target and sets the level
			// difference.
			if(targetf && target.GetComponent<chara>().attribute != attribute){
				target_chara = target;
				leveldiff = lv-target.GetComponent<chara>().lv;
			}
			for(int h=0;h<link.Length;h++){
				if(linkc[h]!=null){
				    linkc[h].target_chara = target;
				}
			}
			lastdamagetime = 0;
			healperiod = 1f;
			if (playerf && !movef){
				// Damage minus defence, divided by 1.05 and truncated, e.g. 30 against df 10 gives
				// 19.
				predamage = adj = (int)((damage-df)/1.05f);
				nowhp -= adj;
				// A result of 0 or less becomes exactly 1 damage: subtracting adj and then adding
				// adj-1 leaves a net loss of 1.
				if(predamage<=0){
					nowhp += predamage - 1;
				}
				predamage = -1;
			}
			//プレイヤーがレベル下で棒立ちだったときの防御力の下げかた
			else{
				if(leveldiff>0&&!playerf){
					// A higher-level non-player gains 9 defence per level of difference, e.g. 3
					// levels above adds 27.
					predamage = adj = damage-(df+9*leveldiff);
					nowhp -= adj;
				}else{
			predamage = adj = damage-df;
		    nowhp -= adj;
				}
				if(predamage<=0){
					nowhp += predamage - 1;
				}
				predamage = -1;
			}
			if(neverdead){
				if(nowhp <= 0){
					nowhp = 1;
				}
			}
			damagepos.y = transform.position.y;
			// The knockback direction points away from the hit on the horizontal plane, and
			// KnockBack's timer restarts.
			backvec = transform.position - damagepos;
			backcount = 0;
			if(nowhp<=0){
				// Disabling the collider stops the corpse from taking more hits.
				CapsuleCollider cc = GetComponent<CapsuleCollider>();
				if(cc!=null){
					cc.enabled = false;
				}
				nowhp = 0;
				player plas = GameObject.Find("Player").GetComponent<player>();
				if(plas.nowquestf && name == plas.qstdata.targetname && plas.qstdata.targetnum > 0){
					plas.qstdata.targetnum -= 1;
				}
				// Only attribute 1 or higher logs the kill, rolls drops and grants experience.
				if(attribute>=1){
					GameObject.Find("log").GetComponent<log>().Add(name+"撃破　経験値+"+(dropexp+dropexp/5*lv).ToString());
					for(int p=0;p<dropitemrate.Length;p++){
						if(Random.Range(0.0f,1.0f)<=dropitemrate[p]){
						    plas.GetItem(dropitemindex[p],1);
						}
					}
				    plas.GetExp(dropexp+dropexp/5*lv);
				}
			}
			// An unnoticing character then turns toward the hit position.
			if(!noticef)BeginDoubt(damagepos);
		}
	}
	
	void KnockBack(){
		if(backcount<0.4){
			backcount += Time.deltaTime;
			// With t fixed at 0.5, SmoothStep returns (backcount+0.4)/2, so each step moves
			// (backcount+0.4)/20 units, rising from about 0.02 to 0.04 over the 0.4 s.
			transform.position += backvec.normalized*(Mathf.SmoothStep(backcount,0.4f,0.5f)/10);
		}
	}
	void LateUpdate(){
		preparalysis = nowparalysis;
	}
	void FixedUpdate () {
		//建物じゃないなら通常処理（キャラクターの処理）
		if(!buttai){
			//気づいた瞬間に沸き永が鳴る
		if(prenotice==false && noticef==true && v_notice!=null){
		    vp.GetComponent<AudioSource>().clip = v_notice;
			vp.GetComponent<AudioSource>().Play();
		}
		//死んだ瞬間に沸き永が鳴る
		if(dieplayf==false && nowhp==0 && v_die!=null){
			// dieplayf makes the death voice play only once.
			dieplayf = true;
		    vp.GetComponent<AudioSource>().clip = v_die;
			vp.GetComponent<AudioSource>().Play();
		}
		prenotice = noticef;
		//autoheal（リポップ待たなくても自動回復する敵キャラ。敵のオオカミ、虐殺者など。）
		if(autoheal && nowhp!=0){
			// After the wait, it heals maxhp/30 once per second up to maxhp, e.g. maxhp 300 heals
			// 10 per second.
			if(lastdamagetime>=autohealbegintime){
				healperiod += Time.deltaTime;
				if(healperiod>1){
				    nowhp += maxhp/30;
				    if(nowhp>maxhp){nowhp=maxhp;}
				    healperiod = 0;
				}
			}else{
				lastdamagetime += Time.deltaTime;
			}
		}
		//プレイヤーの芦音
		if(playerf && !forcity && dac.movef){
			if(dac.grounded){
			    ashiotocount += Time.deltaTime;
			    if(dac.dashf==false && ashiotocount>=player_walkstepgap){
				    ashiotocount = 0;
				    Instantiate(PlayerAshioto,transform.position,Quaternion.identity);
			    }else if(dac.dashf==true && ashiotocount>player_walkstepgap/1.5f){
				    ashiotocount = 0;
				    Instantiate(PlayerAshioto,transform.position,Quaternion.identity);
			    }
			}else{
				ashiotocount = player_walkstepgap;
			}
		}
		//パラライズ
		if(nowparalysis == false || nowhp==0){
			//パラライズ解除
			nowparalysis = false;
			if(playerf==false){
				am.speed = 1;
			}
			//二回に一度動作する（FixedUpdateが1秒間に30回走るので）
		    twice += 1;
		    //ランダムで移動するなら、ランダムで移動する
		    if(enablerandommovement && nowhp>0){
			    MoveRandomly();
		    }
		    //二回に一度行う処理　前回の位置と現在位置の距離の二乗が0.05より大きいなら移動フラグをtrue
		    if(twice % 2 == 0){
			    prepos.y = 0;
			    float movesqr = (prepos-new Vector3(transform.position.x,0,transform.position.z)).sqrMagnitude;
			    if(movesqr > 0.05f){
				    movef = true;
			    }else{
				    movef = false;
			    }
			    // The player's result is passed to the dash camera, which the footstep timing
			    // above reads back.
			    if(playerf && !forcity){
			        dac.movef = movef;
			    }
			    prepos = transform.position;
		    }
			//気づいていないorNPCかつ耳が良い、ならクリーチャーが鳴らした物音にプレイヤーの方を向く
		    if(!noticef && doubtf){
			    DoubtRotate();
		    }
			//ノックバック、CharacterControllerを使ってないので特殊
		    KnockBack();
		}else if(playerf==false){
			//パラライズ中はアニメーションと移動に関する数値をゼロに
			am.speed = 0;
			cmo.inputMoveDirection = Vector3.zero;
		}
		}else{//建物用処理、同じ関数の中にいるので、同じ名前の変数が多い
			//二回に一度動作する（FixedUpdateが1秒間に30回走るので）
		    twice += 1;
		    //二回に一度行う処理　前回の位置と現在位置の距離の二乗が0.05より大きいなら移動フラグをtrue
		    if(twice % 2 == 0){
			    prepos.y = 0;
			    float movesqr = (prepos-new Vector3(transform.position.x,0,transform.position.z)).sqrMagnitude;
			    if(movesqr > 0.05f){
				    movef = true;
			    }else{
				    movef = false;
			    }
			    if(playerf && !forcity){
			        dac.movef = movef;
			    }
			    prepos = transform.position;
		    }
			//建物死亡時処理
			if(nowhp==0){
				//１回のみ
				if(b_death_first){
					if(!buttai_complexmaterial){
						mat.shader = buttai_death_shader;
					}else{
						mat_comp = new Material[buttaicomp.Length];
						for(int p=0;p<buttaicomp.Length;p++){
							mat_comp[p] = buttaicomp[p].GetComponent<Renderer>().material;
							mat_comp[p].shader = buttai_death_shader;
						}
					}
					b_death_first = false;
				}
				//透明度を0にしていくことでやられた感出す
				if(!buttai_complexmaterial){
				    Color destr = mat.GetColor("_Color");
				    // Alpha drops 0.05 per fixed step, so a fully opaque building is destroyed
				    // after about 21 steps.
				    if(destr.a <= 0.001f){
					    Destroy(gameObject);
				    }
				    mat.SetColor("_Color",new Color(destr.r,destr.g,destr.b,Mathf.MoveTowards(destr.a,0,0.05f)));
				}else{
					for(int p=0;p<buttaicomp.Length;p++){
						Color destr = mat_comp[p].GetColor("_Color");
				        // Here alpha drops 0.01 per step, and the whole object is destroyed as
				        // soon as any one part fades out.
				        if(destr.a <= 0.001f){
					        Destroy(gameObject);
				        }
				        mat_comp[p].SetColor("_Color",new Color(destr.r,destr.g,destr.b,Mathf.MoveTowards(destr.a,0,0.01f)));
					}
				}
			}
		}
	}
}
