/*
 * Turns a 3D arrow toward the player's target area and shows the flat distance to it, hiding the
 * arrow, backing and text when no target is set or when in a dungeon, a restricted area or a
 * quest. Once at start, and again whenever main progress advances, it asks the map data whether
 * the current level matches the last search goal, and clears the target if it does.
 */
using UnityEngine;

public class arrow : MonoBehaviour {
	
	private GameObject targetdist;
	private GameObject targetback;
	private bool nowdungeon = false;
	private player pl;
	private int count = 0;
	private int preprogress = 0;
	private bool first = true;
	
	// Use this for initialization
	void Start () {
	    targetback = GameObject.Find("arrowback");
		targetdist = GameObject.Find("target_dist");
		pl = GameObject.Find("Player").GetComponent<player>();
		if(GameObject.Find("dungeonmanager")!=null||(GameObject.Find("Restricted")!=null&&GameObject.Find("ExceptRest")==null)||pl.nowquestf){
			nowdungeon = true;	
		}
		preprogress = pl.mainprogress;
	}
	
	// Update is called once per frame
	void Update () {
		// first makes the map check run once even before any progress change.
		if(first || preprogress<pl.mainprogress){
		    if(pl.targetareaf && nowdungeon==false){
			    if(GameObject.Find("ALL_mapdata").GetComponent<map_form>().search(Application.loadedLevelName,pl.lastsearchgoal)==1){
				    pl.targetareaf = false;
			    }
		    }
		}
		preprogress = pl.mainprogress;
		first = false;
		
		if(pl.targetareaf && nowdungeon==false){
			targetback.GetComponent<GUITexture>().color = new Color(0.5f,0.5f,0.5f,0.5f);
			GetComponent<Renderer>().enabled = true;
			count += 1;
			if(count > 20){
			    // This runs when count passes 20, so every 21 frames; height is ignored and the
			    // length is divided by 3, e.g. 30 units shows "10 m".
			    targetdist.GetComponent<GUIText>().text = ((int)(Vector3.Magnitude(new Vector3(pl.targetareapoint.position.x,transform.position.y,pl.targetareapoint.position.z)-transform.position))/3).ToString() + " m";
				count = 0;
			}
			transform.LookAt(new Vector3(pl.targetareapoint.position.x,transform.position.y,pl.targetareapoint.position.z));
		}else{
			// Priming count at 20 makes the text refresh on the first frame the arrow shows again.
			count = 20;
			targetback.GetComponent<GUITexture>().color = new Color(0.0f,0.0f,0.0f,0.0f);
			targetdist.GetComponent<GUIText>().text = "";
			GetComponent<Renderer>().enabled = false;
		}
	}
}
