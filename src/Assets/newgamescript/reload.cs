/*
 * Starts a reload of the "mz" mazzleflash gun from a reload-button tap, a Fire tap with an empty
 * magazine, or automatically when locked on with nothing left. A reload also needs a spare
 * magazine owned and 1.5 s since the last weapon switch. LateUpdate, once Ready has set readyf,
 * then moves the "tekubi_L_" and "zenwan_L_" transforms through four timed phases: toward the
 * magazine model, pulling out, pushing in, then refilling and easing back. The refill moves rounds
 * from ownedmag into nowmag and clears the "reload" animator bool, which unblocks firing.
 */
using UnityEngine;


public class reload : MonoBehaviour {

	public GameObject magmodel;
	private GameObject	hand;
	private GameObject	ude;
	public mazzleflash	mz;
	public AudioClip reload1;
	public AudioClip reload2;
	public float	waittime;

	private lockon		lco;
	public bool			nowreloadf;
	private GameObject	reloadbutton;
	private bool		readyf;
	private float		timer;

	/// <summary>
	/// Positions of hand and ude captured each Update; LateUpdate offsets the arm from them.
	/// </summary>
	private Vector3		prehand;
	private Vector3		preude;
	private Vector3		lprehand;
	private Vector3		lpreude;


	private GameObject	firebutton;

	private Transform	parent;

	private Animator	handanim;
	private magicuse	mgu;
	private gunready	gnr;

	/// <summary>
	/// Local positions at reload start, which the final phase eases back to.
	/// </summary>
	private Vector3		han;
	private Vector3		ud;

	private chara		ca;

	/// <summary>
	/// pulloutf, pushinf and refillf each fire once on their phase's first frame; endf marks the
	/// push-in as finished.
	/// </summary>
	private bool		pulloutf;
	private bool		pushinf;
	private bool		refillf;
	private bool		endf;

	private player 		pl;

	private Vector3 pos;
	private Quaternion rot;

	Vector3 movement = Vector3.zero;

	/// <summary>
	/// Seconds since the last weapon switch; a reload can start only after 1.5.
	/// </summary>
	private float		yukotime;
	/// <summary>
	/// Starting at -1 makes the first Update count as a switch and zero yukotime.
	/// </summary>
	private int			preweapon = -1;


	/// <summary>
	/// Starting a reload clears readyf, and LateUpdate animates nothing until this runs.
	/// </summary>
	void Ready () {

		readyf = true;
	}
	void Start () {
	
		GameObject handobj = GameObject.Find("hand");
		mgu = handobj.GetComponent<magicuse>();

		pl = GameObject.Find("Player").GetComponent<player>();
		ca = GameObject.Find ("Player").GetComponent<chara>();
		mz = GameObject.Find("mz").GetComponent<mazzleflash>();
		lco = GameObject.Find("handcamera").GetComponent<lockon>();

		

		reloadbutton = GameObject.Find ("reload");
		firebutton = GameObject.Find("Fire");
		hand = GameObject.Find("tekubi_L_");
		ude = GameObject.Find("zenwan_L_");

		magmodel = GameObject.Find ("magmodel");

		handanim = handobj.GetComponent<Animator>();
		gnr = handobj.GetComponent<gunready>();
	}


	// Update is called once per frame
	void Update () {

		if(preweapon != pl.nowequip){
			yukotime = 0;
		}
		preweapon = pl.nowequip;

		// Paused frames neither start a reload nor advance yukotime.
		if(Time.deltaTime>0.001f){

			yukotime += Time.deltaTime;

			// Copied each frame, so the reload length follows mazzleflash's level-adjusted
			// waittime.
			waittime = mz.waittime;

			prehand = hand.transform.position;
			preude = ude.transform.position;
			lprehand = hand.transform.localPosition;
			lpreude = ude.transform.localPosition;

			if(ca.nowhp>0 && mgu.ready && gnr.gunuseready && !nowreloadf && mz.nowmag<mz.maxmagazine && pl.ownedmag[mz.magtype]>0){

				for(int i = 0; i < Input.touchCount; i++){
						
			    		Touch t = Input.GetTouch(i);

			    		if(yukotime>1.5f){
					        
					        // && binds tighter than ||: the condition is either a reload-button
					        // touch that has just begun, or a Fire touch that has just begun while
					        // nowmag is 0.
					        if(reloadbutton.GetComponent<GUITexture>().HitTest(t.position) && Input.touches[i].phase == TouchPhase.Began ||
					        	mz.nowmag==0 && firebutton.GetComponent<GUITexture>().HitTest(t.position) && Input.touches[i].phase == TouchPhase.Began){
					        	
					        	nowreloadf = true;

					        	handanim.SetBool("reload" , true);
					        	movement = Vector3.zero;

					        	timer = 0;
					        	readyf = false;

					        	pulloutf = true;
					        	pushinf = true;
					        	refillf = true;
					        	endf = false;

					        	han = hand.transform.localPosition;
					        	ud = ude.transform.localPosition;

					        }
				    	}
			    }

			    if(yukotime>1.5f && lco.alreadylocked && mz.nowmag==0){
			    	nowreloadf = true;

		        	handanim.SetBool("reload" , true);
		        	movement = Vector3.zero;

		        	timer = 0;
		        	readyf = false;

		        	pulloutf = true;
		        	pushinf = true;
		        	refillf = true;
		        	endf = false;

		        	han = hand.transform.localPosition;
		        	ud = ude.transform.localPosition;

			    }



			    
				
			}

			

		}

		

	}

	void LateUpdate(){
		
		if(nowreloadf && readyf){
			timer += Time.deltaTime;

			// For the first 0.6 s the hand moves at most 0.08 units from its captured position
			// toward the magazine model, and ude shifts by the same offset.
			if(timer<0.6f){

			  Vector3 newpos = Vector3.MoveTowards(prehand , magmodel.transform.position , 0.08f);

		      ude.transform.position = preude + newpos-prehand;
			  hand.transform.position = newpos;
			}

			else if(timer<waittime){

		      // Until waittime the arm moves along the model's back direction. On this phase's
		      // first frame movement is zero, and pulloutf then sets it to 0.45. Each later Slerp
		      // toward zero at 0.2 keeps 80% of the length: 0.36, then 0.288, and so on.
		      movement = Vector3.Slerp(movement , Vector3.zero , 0.2f);

		      movement = -magmodel.transform.forward * movement.magnitude;

		      ude.transform.position = preude + movement;
			  hand.transform.position = prehand + movement;


			  if(pulloutf){

			  	AudioSource me = GetComponent<AudioSource>();
			  	me.clip = reload1;
			  	me.Play();

			  	pulloutf = false;

			  	movement = -magmodel.transform.forward * 0.45f;

			  	// Saves the model's parent and local pose, then parents the model to hand so it
			  	// moves with the pull-out; the refill phase restores both.
			  	parent = magmodel.transform.parent;
			  	rot = magmodel.transform.localRotation;
			  	pos = magmodel.transform.localPosition;

			  	magmodel.transform.parent = hand.transform;
			  }
			}

			else if(!endf){


				movement = Vector3.Slerp(movement , Vector3.zero , 0.2f);

		      // Push-in mirrors the pull-out along +forward, starting at 0.45 on the next frame
		      // and shrinking by 20% per frame. After about 22 frames the squared length drops
		      // below 0.00001 and endf is set.
		      movement = magmodel.transform.forward * movement.magnitude;

		      ude.transform.position = preude + movement;
			  hand.transform.position = prehand + movement;

			  if(pushinf){
			  	pushinf = false;
			  	movement = magmodel.transform.forward * 0.45f;
			  }

			  if(movement.sqrMagnitude<0.00001f){
			  	endf = true;
			  	
			  }

			}


			else{

				

				if(refillf){

					AudioSource me = GetComponent<AudioSource>();
				  	me.clip = reload2;
				  	me.Play();

					magmodel.transform.parent = parent;

					magmodel.transform.localRotation = rot;
					magmodel.transform.localPosition = pos;


					handanim.SetBool("reload" , false);
					refillf = false;

					// The refill is capped by owned rounds. With max 30 and 5 left, owning 40
					// leaves 15 owned and a full 30; owning 10 gives 15 and leaves 0 owned.
					if(mz.maxmagazine - mz.nowmag <= pl.ownedmag[mz.magtype]){
						pl.ownedmag[mz.magtype] -= mz.maxmagazine-mz.nowmag;
						mz.nowmag = mz.maxmagazine;

					}
					else{
						mz.nowmag += pl.ownedmag[mz.magtype];
						pl.ownedmag[mz.magtype] = 0;
						
					}

					pl.weapon[pl.nowequip].num = mz.nowmag;
				}

				// Eases the local positions 30% per frame back to han and ud. Once hand is within
				// 0.0000001 squared distance, both snap into place and nowreloadf clears, so
				// another reload can start.
				Vector3 p = Vector3.Slerp(lprehand , han , 0.3f);
				Vector3 u = Vector3.Slerp(lpreude , ud , 0.3f);

				if((han-lprehand).sqrMagnitude<0.0000001f){
					hand.transform.localPosition = han;
					ude.transform.localPosition = ud;
					nowreloadf = false;
				}
				else{
					ude.transform.localPosition = u;
					hand.transform.localPosition = p;
				}
				
			}
			
			
		}
		

	}
}
