using UnityEngine;

/// <summary>
/// Right-foot hitbox. It is enabled only while the owner three levels up is in the "attack0" state.
/// The base damage is 20.
/// </summary>
public class tri_migiashi : MonoBehaviour
{
    Animator am;
    SphereCollider bx;
    int kickdamage;
    AudioSource ads;
    chara ca;
    public GameObject hitef;
    bool trigready;
	bool firstf = false;
	bool prehitf = false;

    // Use this for initialization
    void Start()
    {
        kickdamage = 20;
        ca=transform.parent.parent.parent.gameObject.GetComponent<chara>();
        bx = GetComponent<SphereCollider>();
        am = transform.parent.parent.parent.GetComponent<Animator>();
        ads = GetComponent<AudioSource>();
        trigready=true;
    }


    void OnTriggerStay(Collider other)
    {
		// A dead owner deals no damage.
		if (trigready&&ca.nowhp>0){
        	chara oca=other.gameObject.GetComponent<chara>();
        	// Skips same-attribute targets. After a hit, melee_ready blocks further hits until it
        	// is cleared elsewhere.
        	if (oca!=null && oca.attribute != transform.parent.parent.parent.GetComponent<chara>().attribute&&!transform.parent.parent.parent.GetComponent<chara>().melee_ready)
        	{
            	// The hit origin is the transform two levels up, while knockback is measured from
            	// the owner three levels up.
            	oca.damaged(kickdamage, transform.parent.parent.transform.position, transform.parent.parent.parent.gameObject,true);
            	other.gameObject.GetComponent<ImpactReceiver>().AddImpact(other.gameObject.transform.position - transform.parent.parent.parent.transform.position, kickdamage * 2.2f,false);
            	transform.parent.parent.parent.GetComponent<chara>().melee_ready = true;
				Instantiate(hitef, transform.position, Quaternion.identity);
        	}
		}
	}

    // Update is called once per frame
    void Update()
    {
        if (!firstf)
        {
            // pw is added once, on the first Update.
            kickdamage += transform.parent.parent.parent.GetComponent<chara>().pw;
            firstf = true;
        }
        if (am.GetCurrentAnimatorStateInfo(0).IsName("attack0"))
        {
            bx.enabled=true;
            // Plays the sound only on the frame the state is entered.
            if (prehitf == false)
            {
                ads.Play();
            }
            prehitf = true;
        }
        else
        {
            bx.enabled=false;
            prehitf = false;
        }
    }
}
