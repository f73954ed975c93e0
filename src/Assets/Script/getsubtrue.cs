using UnityEngine;

public class getsubtrue : MonoBehaviour {
	public int trueindex;
	private bool firstf;

	private player pl;
	// Use this for initialization
	void Start () {
		
		pl=GameObject.Find("Player").GetComponent<player>();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!firstf){
			// Sets the flag once on the first Update, then removes itself.
			pl.subevent[trueindex]=true;
			firstf=true;
			
			Destroy(gameObject);
			
		}
	
	}
}
