/*
 * Acts as a pickup: when a player enters its trigger, it spawns its sound object, gives the player
 * either an item or magazine counts, and then destroys itself.
 */
using UnityEngine;

public class getitem : MonoBehaviour {
	public int index;

	public GameObject SE;

	public bool magmode;
	public int keimag;
	public int jumag;
	public int sanmag;

	public int nummin=1;
	public int nummax_minus1=3;


	void OnTriggerEnter (Collider coll)
	{
		player co = coll.gameObject.GetComponent<player> ();

		
		if(co!=null){
			if(!magmode){
				Instantiate (SE);
				// The int overload of Random.Range excludes its maximum, so the defaults of 1 and
				// 3 give either 1 or 2.
				co.GetItem (index,Random.Range(nummin,nummax_minus1));
				Destroy (this.gameObject);
			}else{
				Instantiate (SE);
				co.GetMag(keimag,jumag,sanmag);
				Destroy(this.gameObject);
			}

		}
		
		
	}

	// Update is called once per frame
	void Update () {
	
	}
}
