/*
 * Fires the equipped gun when the Fire button is touched, or automatically in asight sight mode
 * while lockon reports a lock, raycasting hits, draining the magazine and adding recoil. Update
 * runs once to find scene objects and apply weapon level bonuses. FixedUpdate then derives the
 * spread from stackblur, resizes the crosshair and fires. sim_accu resolves each shot's rays,
 * sim_blur eases the playercamera kick back, and LateUpdate pushes the hand camera back and forth.
 * nowmag is mirrored into the player's weapon entry so reload and weapon switching see the same
 * count.
 */
using UnityEngine;

public class mazzleflash : MonoBehaviour {

	/// <summary>
	/// Number of rays cast per shot, each with its own random offset.
	/// </summary>
	public int 		sametimeshotnum = 1;

	private GUITexture fire;
	private lockon				lco;
	private Animator			handanim;
	private ParticleSystem		pt;
	private player				pl;
	private GameObject			player;
	private GameObject			crosshair;
	private GameObject			playercamera;
	private GameObject			handcamera;
	private magicuse			mgu;
	private asight				asig;
	private float				count;
	private chara 				ca;
	private bool				readyf;
	private bool				gunbl;
	public int					gunblcount;
	private int					gbc;

	/// <summary>
	/// Accumulated spread: it grows by 0.1 per shot, decays by deltaTime/stablespeed each physics
	/// step and is floored at zero.
	/// </summary>
	private float				stackblur;
	private RaycastHit			hitobj;
	private float				rg;

	/// <summary>
	/// Current and target camera kick angles in degrees; sim_blur eases each current angle toward
	/// its target.
	/// </summary>
	private float				nowdegx;
	private float				nowdegy;
	private float				nextdegx;
	private float				nextdegy;
	/// <summary>
	/// Seconds the kick has stayed settled; past 0.3 the kick is cleared.
	/// </summary>
	public float				upwaitc;

	private GUITexture			hitcr;

	public float				changedspeedbylv;
    public int					changeddamagebylv;
    public float				changedreloadbylv;
    public int					changedmagbylv;

	public float				firesoundrange;

	public GameObject			enemyhit;
	public GameObject			bullethole;
	public GameObject			backgroundhiteffect;
	public GameObject			charahiteffect;
	public GameObject			watersplash;
	public AudioClip			gunfiresound;
	private AudioSource			me;
	public float				waittime = 1.6f;

	public float				stablespeed;
	public float				maxstackblur;
	public float				range;
	/// <summary>
	/// Shot interval in count units; count grows by 60 per second, so a value of 6 allows one shot
	/// every 0.1 s.
	/// </summary>
	public float					nextshottime;
	public int					damage;
	public int					maxmagazine;
	public int					nowmag;
	public float				accuracy;
	public float				camerablur;
	public float				zoomfov;
	public int					magtype;

	/// <summary>
	/// sim as of the previous shot, used to spot the first shot after leaving sight mode.
	/// </summary>
	private bool				presim;
	private float				checkrg;
	private bool				sim;
	private int					preequip;
	public float					backpower;
	private float				tembackpow;


	void Start () {
	
	}

	/// <summary>
	/// Clamps the target kick to at most 0.8 on y and ±4 on x. Each current angle then moves about
	/// 21.6% of the way toward its target, the SmoothStep factor for 0.3. While either axis still
	/// differs by more than 0.01 in squared terms, the camera is tilted and getstable is cleared.
	/// After 0.3 s settled, the angles zero and the camera slerps back to the player rotation.
	/// </summary>
	void sim_blur(){
		if(nextdegy>0.8f){
			nextdegy = 0.8f;
		}

		if(nextdegx>4f){
			nextdegx = 4f;
		}
		else if(nextdegx<(-4f)){
			nextdegx = (-4f);
		}

		nowdegy = Mathf.SmoothStep(nowdegy , nextdegy , 0.3f);
		nowdegx = Mathf.SmoothStep(nowdegx , nextdegx , 0.3f);

		if(nextdegy*nextdegy-nowdegy*nowdegy>0.01f || nextdegx*nextdegx-nowdegx*nowdegx>0.01f){
			upwaitc = 0.0f;
			asig.getstable = false;
			playercamera.transform.rotation = player.transform.rotation*Quaternion.AngleAxis(nowdegy,Vector3.right)*Quaternion.AngleAxis(nowdegx,Vector3.up);
		}
		else{
			upwaitc+=Time.deltaTime;
			if(upwaitc>0.3f){
				asig.getstable = true;
				nowdegy = 0f;
			    nextdegy = 0f;
			    nowdegx = 0f;
	    		nextdegx = 0f;
				playercamera.transform.rotation = Quaternion.Slerp(playercamera.transform.rotation , player.transform.rotation , 0.3f);
			}
			else{
				playercamera.transform.rotation = player.transform.rotation*Quaternion.AngleAxis(nowdegy,Vector3.right)*Quaternion.AngleAxis(nowdegx,Vector3.up);
			}
		}
	}

	void sim_accu(){


		// Rays ignore layers 9, 11 and 21 and can hit every other layer.
		int layerMask = 1 << 9 | 1 << 11 | 1 << 21 ;
		layerMask = ~layerMask;

		for (int i=0 ; i<sametimeshotnum ; i++){

			// Each ray is bent up and right by random amounts within ±rg per unit of forward, so
			// rg sets the spread half-width.
			if (Physics.Raycast (playercamera.transform.position , playercamera.transform.forward+playercamera.transform.up*Random.Range(-rg , rg)+playercamera.transform.right*Random.Range(-rg , rg), out hitobj, range , layerMask)) {

	            chara hitchara = hitobj.transform.gameObject.GetComponent<chara>();
	            // Objects without chara get a water splash if they carry an Animate component,
	            // otherwise an impact effect plus a bullet hole facing out along the surface
	            // normal.
	            if(!hitchara){
	                if(hitobj.transform.gameObject.GetComponent("Animate")){
	                    Instantiate(watersplash , hitobj.point , Quaternion.LookRotation(hitobj.normal));
	                }
	                else{
	                    Instantiate(backgroundhiteffect , hitobj.point , Quaternion.identity);
	                    Instantiate(bullethole , hitobj.point , Quaternion.LookRotation(hitobj.normal));
	                }
	            }
	            else if(hitchara.attribute != 0){

	            	// Only chara targets with a nonzero attribute take damage, and a hit shows the
	            	// hit cross at full alpha.
	            	hitcr.color = new Color(hitcr.color.r , hitcr.color.g , hitcr.color.b , 1f);

	                GameObject hiteffect = Instantiate(enemyhit , hitobj.point ,Quaternion.LookRotation(transform.position - hitobj.transform.position)) as GameObject;
	                hiteffect.layer = 0;
	                GameObject hitback = Instantiate(backgroundhiteffect , hitobj.point , Quaternion.identity) as GameObject;
	                hitback.layer = 0;

	                // Damage scales with the shooter's pw over 10, truncated to int: pw 15 and
	                // damage 20 give 30.
	                hitobj.transform.gameObject.GetComponent<chara>().damaged((int)((this.player.GetComponent<chara>().pw / 10.0f) * damage) , this.player.transform.position , this.player , true);
	                hitobj.transform.gameObject.GetComponent<ImpactReceiver>().AddImpact(hitobj.point-this.player.transform.position , damage , false);
	            }
	        }
		}

		// In hip fire stackblur is capped at maxstackblur, and the first shot after leaving sight
		// mode resets it to 0; in sight mode it is capped at one sixth of maxstackblur.
		stackblur += 0.1f;

		if(!sim){

	        if(maxstackblur<stackblur){
	            stackblur = maxstackblur;
	        }

	        if(presim){
	            stackblur = 0f;
	        }
	    }

	    else{
	        if(maxstackblur/6<stackblur){
	            stackblur = maxstackblur/6f;
	        }
	    }

	    presim = sim;
	}

	// Update is called once per frame
	void Update () {


		


		// One-time setup on the first Update; readyf keeps FixedUpdate and LateUpdate idle until
		// it has run.
		if(!readyf){

			readyf = true;

			nowmag = maxmagazine;

			hitcr = GameObject.Find("hitcross").GetComponent<GUITexture>();

			pt = GetComponent<ParticleSystem>();

			count = nextshottime;
			mgu = GameObject.Find ("hand").GetComponent<magicuse> ();
			handanim = GameObject.Find("hand").GetComponent<Animator>();
			this.player = GameObject.Find ("Player");
			ca = this.player.GetComponent<chara>();
			pl = this.player.GetComponent<player> ();

			// The equipped weapon entry's count replaces the full magazine set above.
			nowmag = pl.weapon[pl.nowequip].num;

			crosshair = GameObject.Find ("crosshair");
			fire = GameObject.Find("Fire").GetComponent<GUITexture> ();
			playercamera = GameObject.Find ("playercamera");

			handcamera = GameObject.Find ("handcamera");

			lco = handcamera.GetComponent<lockon> ();

			me = GetComponent<AudioSource>();
			me.clip = gunfiresound;
			asig = handcamera.GetComponent<asight>();

			handcamera.GetComponent<asight>().targetfov = zoomfov;


			magtype = GameObject.Find("ALL_weapondata").GetComponent<weapondata>().data[pl.weapon[pl.nowequip].dataindex].magtype;


			// Level bonuses are applied once per component: damage 10, changeddamagebylv 2 and
			// lv_fire 3 give 16, while nextshottime and waittime shrink with their levels.
			damage += changeddamagebylv*pl.weapon[pl.nowequip].lv_fire;
			nextshottime -= changedspeedbylv*pl.weapon[pl.nowequip].lv_speed;
			maxmagazine += changedmagbylv*pl.weapon[pl.nowequip].lv_mag;
			waittime -= changedreloadbylv*pl.weapon[pl.nowequip].lv_reload;

			preequip = pl.nowequip;
		}
	}

	void FixedUpdate(){

		if(readyf){

			// On a weapon switch nowmag is reloaded from the new weapon's entry.
			if(preequip != pl.nowequip){
				nowmag = pl.weapon[pl.nowequip].num;
			}
			preequip = pl.nowequip;

			if(Time.timeScale>0.001f){

				
				// Spread is stackblur*camerablur + accuracy, halved when standing still in hip
				// fire and divided by 7 in sight mode: 0.5*0.2 + 0.05 = 0.15, or 0.075 standing.
				// checkrg is the same value floored at 0.001 for the crosshair.
				checkrg = rg = stackblur*camerablur + accuracy;

				sim = asig.sightmode;

				if(!sim){

					if(!this.player.GetComponent<chara>().movef){
						rg /= 2f;
						checkrg = rg;
					}

				}
				else{
					rg /= 7f;
					checkrg = rg;
				}

				if(checkrg < 0.001f){
					checkrg = 0.001f;
				}

				if(!sim){
					// The crosshair follows the spread: checkrg 0.05 targets a 0.09 by 0.16 scale
					// and alpha 0.5 - 0.1 = 0.4, so the crosshair grows fainter as spread widens.
					crosshair.transform.localScale = new Vector3(Mathf.SmoothStep(crosshair.transform.localScale.x , 0.09f*checkrg*20 , 0.4f) , Mathf.SmoothStep(crosshair.transform.localScale.y , 0.16f*checkrg*20 , 0.4f) , 1);
					crosshair.GetComponent<GUITexture>().color = new Color(1f , 1f , 1f ,  Mathf.SmoothStep(crosshair.GetComponent<GUITexture>().color.a , 0.5f-checkrg*2f , 0.3f));
				}
				else{
					crosshair.GetComponent<GUITexture>().color = new Color(1f , 1f , 1f , Mathf.SmoothStep(crosshair.GetComponent<GUITexture>().color.a , 0f , 0.4f));
				}

				// count stops rising once it passes nextshottime and resets to 0 on each shot.
				if(count<=nextshottime){
					count += 60f * Time.deltaTime;
				}

				stackblur -= Time.deltaTime/stablespeed;
				if(stackblur<0){
					stackblur = 0;
				}

				// Firing needs magicuse ready and hp above zero, and the "reload" animator bool
				// that reload sets blocks it.
				if(mgu.ready && ca.nowhp>0){

					bool reloadnow = handanim.GetBool("reload");

					for(int i = 0; i < Input.touchCount; i++){
						
			    		Touch t = Input.GetTouch(i);
				        
				        // Because count resets to 0, a second touch in the same step fails the
				        // interval check unless nextshottime is zero or less.
				        if(nextshottime<=count && fire.HitTest(t.position) && nowmag>0 && !reloadnow){
				        	pt.Play();
				            count = 0;
				            me.Play();
				            GameObject sound = Instantiate (Resources.Load("prehab/AI/audiohit"), transform.position , Quaternion.identity) as GameObject;
				            // The spawned audiohit prefab's scale is multiplied by firesoundrange.
				            sound.transform.localScale *= firesoundrange;
				            gunbl = true;
				            gbc = 0;

				            sim_accu();

				            // Kick targets: sideways up to ±400*rg degrees and vertically between
				            // 0 and -25*rg; sim_blur clamps them.
				            nextdegx += 5f*Random.Range(-rg*80f , rg*80f);
				            nextdegy += 5f*Random.Range(0f , (-rg)*5f);

				            nowmag-=1;
				            pl.weapon[pl.nowequip].num = nowmag;
				        }
				    }

				    // Automatic fire runs the same shot steps as a touch, but needs sight mode and
				    // a lockon lock.
				    if(nextshottime <= count && asig.sightmode && lco.alreadylocked && nowmag>0 && !reloadnow){

				    		pt.Play();
				            count = 0;
				            me.Play();
				            GameObject sound = Instantiate (Resources.Load("prehab/AI/audiohit"), transform.position , Quaternion.identity) as GameObject;
				            sound.transform.localScale *= firesoundrange;

				            gunbl = true;
				            gbc = 0;

				            sim_accu();

				            nextdegx += 5f*Random.Range(-rg*80f , rg*80f);
				            nextdegy += 5f*Random.Range(0f , (-rg)*5f);

				            nowmag-=1;
				            pl.weapon[pl.nowequip].num = nowmag;
				    }
			    
				    
				}

				// sim_blur runs on every unpaused step, so the kick settles even when no shot is
				// fired.
				sim_blur();

			}

		}



	}

	/// <summary>
	/// While gunbl is set, the hand camera moves forward by tembackpow each frame and gbc counts up
	/// to gunblcount. After that it moves back one step per frame while gbc counts down to 0. In
	/// sight mode the push is a tenth of backpower.
	/// </summary>
	void LateUpdate(){
		if(readyf && Time.timeScale>0.001f){

			if(!asig.sightmode){
	    		tembackpow = backpower;
	    	}
	    	else{
	    		tembackpow = backpower/10f;
	    	}

			if(gunbl){
					handcamera.transform.Translate(Vector3.forward*tembackpow);
					gbc ++;

					if(gbc==gunblcount){
						gunbl = false;
					}
				}
				if(!gunbl && gbc!=0){
					handcamera.transform.Translate(Vector3.back*tembackpow);
					gbc --;
				}
		}

	}
}
