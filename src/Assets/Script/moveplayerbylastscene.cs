/*
 * Marks a spawn point that, on Start, moves the Player onto its position and rotation under one of
 * three modes, then destroys itself. whenquest fires while a quest is active, whenFT when the
 * Player's lastFT is set, and with neither flag it fires only when no quest is active, lastFT is
 * clear, and the loader's last scene name equals neededlastscene. Each firing snaps the point to
 * the NavMesh first and spawns yukoandoinst if assigned.
 */
using UnityEngine;

public class moveplayerbylastscene : MonoBehaviour {

	public string neededlastscene;
	public bool whenquest;
	public bool whenFT;

	public GameObject yukoandoinst;
	
	private NavMeshHit closest;
		// Use this for initialization
	void Start () {
		
		player pl=GameObject.Find("Player").GetComponent<player>();
		
		if(whenquest && pl.nowquestf){
			
			// Searches within 500 units on area mask 1; if nothing is found, the marker's own
			// position is used unchanged.
			if(NavMesh.SamplePosition(transform.position,out closest,500,1)){
				transform.position=closest.position;
				// Lifts the point by half the Player's controller height so the controller's
				// middle sits that far above the NavMesh point.
				transform.position+=new Vector3(0,GameObject.Find("Player").GetComponent<CharacterController>().height/2,0);
			}
			
			pl.transform.position=transform.position;
			pl.transform.rotation=transform.rotation;
			if(yukoandoinst!=null)Instantiate(yukoandoinst);

		}
			
		if(!whenquest && !whenFT){
			if(!pl.nowquestf && !pl.lastFT && neededlastscene==GameObject.Find("ALL_loadlevel").GetComponent<loadstage>().lastscenename){
				if(NavMesh.SamplePosition(transform.position,out closest,500,1)){
					transform.position=closest.position;
					transform.position+=new Vector3(0,GameObject.Find("Player").GetComponent<CharacterController>().height/2,0);
				}
				pl.transform.position=transform.position;
				pl.transform.rotation=transform.rotation;
				if(yukoandoinst!=null)Instantiate(yukoandoinst);
			}
		}
		
		if(whenFT && pl.lastFT){
			
			if(NavMesh.SamplePosition(transform.position,out closest,500,1)){
				transform.position=closest.position;
				transform.position+=new Vector3(0,GameObject.Find("Player").GetComponent<CharacterController>().height/2,0);
			}
			
			pl.transform.position=transform.position;
			pl.transform.rotation=transform.rotation;
			if(yukoandoinst!=null)Instantiate(yukoandoinst);

		}
		
		// Destroyed whether or not it moved the Player, so it acts once per load.
		Destroy(gameObject);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
