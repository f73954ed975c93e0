/*
 * Keeps the quest-accept button in step with whichever quest list is open. Each frame it copies
 * that list's `nowchoise` and dims and disables `beginhogebyguitouch` until an entry is picked.
 */
using UnityEngine;

public class forjutyu : MonoBehaviour {
	scroll_vert questlist;
	public int nowchoise;
	// Use this for initialization
	void Start () {
		// The lists are checked in turn, hunt first, then collect, then defend. The first one
		// found wins.
		GameObject glist = GameObject.Find("huntlist(Clone)");
		if(glist == null){
			glist = GameObject.Find("colllist(Clone)");
		}
		if(glist == null){
			glist = GameObject.Find("defendlist(Clone)");
		}
		questlist = glist.GetComponent<scroll_vert>();
		GetComponent<GUITexture>().color = new Color(0.2f,0.2f,0.2f,0.5f);
	}
	
	// Update is called once per frame
	void Update () {
	
		nowchoise = questlist.nowchoise;

		if (nowchoise!=-1) {

			GetComponent<GUITexture>().color = new Color(0.5f,0.5f,0.5f,0.5f);
			GetComponent<beginhogebyguitouch>().enabled = true;

		}else {

			GetComponent<GUITexture>().color = new Color(0.2f,0.2f,0.2f,0.5f);
			GetComponent<beginhogebyguitouch> ().enabled = false;
		
		}
	}
}
