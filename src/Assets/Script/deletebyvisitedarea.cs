using UnityEngine;

public class deletebyvisitedarea : MonoBehaviour {
private player pl;
	public int refersceneindex;
	// Use this for initialization
	void Start () {
		
		pl=GameObject.Find("Player").GetComponent<player>();
		
		// Kept only if refersceneindex is in the player's visited areas.
		if(pl.visitedarea.IndexOf(refersceneindex)==-1){
			Destroy(gameObject);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
