/*
 * Switches the GUI and hand cameras on or off per activef; an inactive instance stores the Player
 * position in static prepos and moves the Player 2000 units up, and an active one puts the Player
 * back there.
 */
using UnityEngine;

public class playeractivechange : MonoBehaviour {
private GameObject p;
	private GameObject hand;
	private GameObject guicam;
	
	private static Vector3 preposhand;
	private static Vector3 prepos;
	
	public bool activef;
	// Use this for initialization
	void Start () {
		
		guicam=GameObject.Find("aboveGUIcamera");
		
		guicam.GetComponent<Camera>().enabled=activef;
		
		hand=GameObject.Find("handcamera");
		
		hand.GetComponent<Camera>().enabled=activef;
		
		p=GameObject.Find("Player");
		
		if(!activef){
			prepos=p.transform.position;
			
			p.transform.position=prepos-(-Vector3.up*2000);
			
		}else{
			// Restores correctly only after an inactive instance has stored prepos; otherwise it
			// is still Vector3.zero.
			p.transform.position=prepos;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
