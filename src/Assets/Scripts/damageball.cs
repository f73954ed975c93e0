/*
 * A short-lived attack volume that damages chara objects it touches and destroys itself after
 * enabletime seconds unless neverdead is set. Owned hits use the owner's power plus basedamage,
 * skip targets of the owner's attribute and report the owner as attacker; unowned hits deal
 * basedamage alone with no attacker. In enter mode each hit also pushes the target through its
 * ImpactReceiver; in stay mode hits repeat at a frame interval.
 */
using UnityEngine;

public class damageball : MonoBehaviour {

	public float counttime = 0.0f;
	public bool notownedattack = false;
	public int basedamage = 0;
	public GameObject hitef;
	private SphereCollider bx;
	private CapsuleCollider bxx;
	public chara ca;
	public bool ownersearchf = false;
	public bool neverdead = false;
	private bool capsulef = false;
	public float enabletime = 0.1f;
	public string ownername = "";
	public bool stayf = false;
	/// <summary>
	/// In stay mode a hit lands only when hitcount is a multiple of this, e.g. 2 hits on every
	/// other frame.
	/// </summary>
	public int stayhitframe = 2;
	//0のみのはずだけどどうでもいいや
	public int ignoredamage_attri = -1;
	private int hitcount = 0;
	private float time = 0;
	public float flyrate = 4.7f;
	
	// Use this for initialization
	void Start () {
	 if(capsulef==false){
	        bx = GetComponent<SphereCollider>();
		}else{
			bxx = GetComponent<CapsuleCollider>();
		}
		// With ownersearchf, the owner is looked up by object name and replaces any ca set by the
		// spawner.
		GameObject owner = GameObject.Find(ownername);
		if(ownersearchf && owner!=null){
			ca = owner.GetComponent<chara>();
		}
	}
	
	void OnTriggerStay(Collider other){
		if(stayf && hitcount%stayhitframe==0){
			chara hitchara = other.gameObject.GetComponent<chara>();
			if(hitchara!=null){
			    if(notownedattack==true || (ca!=null&&hitchara.attribute != ca.attribute)){
				    if(notownedattack==false){
				        hitchara.damaged(ca.pw+basedamage,ca.transform.position,ca.gameObject,true);
						if(hitef!=null){
						    Instantiate(hitef,transform.position,Quaternion.identity);
						}
				    }else{
						hitchara.damaged(basedamage,transform.position,null,false);	
						if(hitef!=null){
						    Instantiate(hitef,transform.position,Quaternion.identity);
						}
				    }
			    }
		    }
		}
	}
	void OnTriggerEnter(Collider other){
		if(stayf==false){
			chara hitchara = other.gameObject.GetComponent<chara>();
			if(hitchara!=null){	
			    if(notownedattack==true || (ca!=null&&hitchara.attribute != ca.attribute)){
				    if(notownedattack==false){
				        hitchara.damaged(ca.pw+basedamage,ca.transform.position,ca.gameObject,true);
						// The push force is the damage times flyrate, e.g. pw 10 plus basedamage 5
						// gives 70.5, before ImpactReceiver's cap of 200.
						other.gameObject.GetComponent<ImpactReceiver>().AddImpact(other.gameObject.transform.position - ca.transform.position, (ca.pw+basedamage)*flyrate);
						if(hitef!=null){
						    Instantiate(hitef,transform.position,Quaternion.identity);
						}
				    }else{
						// Unowned hits skip targets whose attribute equals ignoredamage_attri.
						if(ignoredamage_attri != hitchara.attribute){
						    hitchara.damaged(basedamage,transform.position,null,false);	
						    other.gameObject.GetComponent<ImpactReceiver>().AddImpact(other.gameObject.transform.position - transform.position, basedamage*flyrate);
						    if(hitef!=null){
						        Instantiate(hitef,transform.position,Quaternion.identity);
						    }
						}
				    }
			    }
		    }
		}
	}
	void Update () {
		hitcount += 1;
	}
	
	void FixedUpdate () {
		// The check runs before adding time, so the object goes on the step after time reaches
		// enabletime.
		if(neverdead==false && time>=enabletime){
			Destroy(gameObject);
		}
		time += Time.deltaTime;
	}
}
