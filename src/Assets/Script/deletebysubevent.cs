/*
 * Removes this object on its first Update when every player flag at subeventindex equals !not, or,
 * with OR set, when any one does; tassei records a mismatch, so flags true,false with not=false
 * remove it only under OR, and an empty index list always removes it.
 */
using UnityEngine;

public class deletebysubevent : MonoBehaviour {
	
	public int[] subeventindex;
	public bool OR = false;
	public bool not = false;
	private player pl;
	private bool first;
	private bool killf;
	private bool tassei;
	
	// Use this for initialization
	void Start () {
	
		pl=GameObject.Find("Player").GetComponent<player>();
	
	}
	
	// Update is called once per frame
	void Update () {

		if(!first){

			for(int i=0;i<subeventindex.Length;i++){

				if(pl.subevent[subeventindex[i]]==!not){
					
					if(OR){
						killf=true;
					}

				}else{
					
					tassei=true;
					
				}
				
			}
			
			if(!tassei||killf){
				
				// The text component, if present, is flagged and disabled before the object goes.
				testaddtext l=GetComponent<testaddtext>();
				if(l!=null){
					l.disableDestroy=true;
					l.enabled=false;
				}
				
				Destroy(gameObject);
				
			}
			
			first=true;
		}
	}
}
