/*
 * Turns a sphere trigger on a limb into a kick while the body's Animator, found three parents up,
 * is in the dashattack state. Update enables the collider and plays the sound on entering that
 * state. OnTriggerStay damages and knocks back an opposing chara it touches.
 */
using UnityEngine;

public class maeashi_hidari : MonoBehaviour
{
	Animator am;
	SphereCollider bx;
	public int kickdamage;
	AudioSource ads;
	public GameObject hitef;	
	chara ca;

	bool readyf;

	bool prehitf;

	void Start () 
	{
		ca = transform.parent.transform.parent.transform.parent.GetComponent<chara>();
		bx = GetComponent<SphereCollider>();
		am = transform.parent.transform.parent.transform.parent.GetComponent<Animator>();
		ads = GetComponent<AudioSource>();
		readyf = true;
	}

	void OnTriggerStay(Collider other)
	{
		if(readyf)
		{
			if(!am.GetBool("die"))
			{
				chara por = other.gameObject.GetComponent<chara>();
		
				if(por != null && por.attribute != transform.parent.transform.parent.transform.parent.GetComponent<chara>().attribute)
				{
					// Lands only while melee_ready is false and then sets it, so further contacts
					// do nothing while the flag stays set.
					if(!transform.parent.transform.parent.transform.parent.GetComponent<chara>().melee_ready)
					{
						por.damaged(ca.pw + kickdamage, transform.parent.transform.parent.transform.position, transform.parent.transform.parent.transform.parent.gameObject, true);
		
						// Only kickdamage is scaled: with pw 10 and kickdamage 20 the force is 10
						// + 94 = 104.
						other.gameObject.GetComponent<ImpactReceiver>().AddImpact(other.gameObject.transform.position - transform.parent.transform.parent.transform.parent.transform.position, ca.pw + kickdamage * 4.7f, false);


						transform.parent.transform.parent.transform.parent.GetComponent<chara>().melee_ready = true;

						Instantiate(hitef, transform.position, Quaternion.identity);
					}
				}
			}		
		}
	}

	void Update()
	{
		if(am.GetCurrentAnimatorStateInfo(0).IsName("dashattack"))
		{
			bx.enabled = true;

			// prehitf limits the sound to the first frame of the state.
			if(!prehitf)
			{
			ads.Play();
			}

			prehitf = true;

		}
		else
		{
			bx.enabled = false;
			prehitf = false;
		}
	}
}
