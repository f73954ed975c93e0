using UnityEngine;

public class gettargetitem : MonoBehaviour {

	public GameObject SE;
	
	log lo;

	// Use this for initialization
	void Start () {
		// Needs an object named "log" with a log component in the scene.
		lo= GameObject.Find("log").GetComponent<log>();
	}
	
	void OnTriggerEnter (Collider coll)
	{
		player co = coll.gameObject.GetComponent<player> ();


		if(co!=null){
			Instantiate (SE);
			
			lo.Add(co.qstdata.targetname+"を1個獲得");
			// The remaining count stops at zero, but the pickup message is logged either way.
			if(co.qstdata.targetnum>0){
				co.qstdata.targetnum--;
			}
			Destroy (this.gameObject);
		}


	}

	// Update is called once per frame
	void Update () {
	
	}
}
