/*
 * Lets the player start a talk with this character: while a TALKBALL collider stays in the sphere
 * trigger and no talk is open, a talk button is shown, and a touch ending on it spawns a talk
 * object whose text path is chosen by the player's mainprogress. While a talk is open, the GUIs
 * and button are hidden; leaving the trigger destroys the button. Update turns the trigger off,
 * and removes the button, whenever the owning chara's noticef is set.
 */
using UnityEngine;

public class fieldtalk : MonoBehaviour {

	public string[] talkpath_byprogress;
	public GameObject voidtalkobj;
	public GameObject talkbutton;
	private GameObject guis;
	private GameObject talkobj;
	
	private GameObject tb;
	
	private chara ca;
	
	private SphereCollider sph;

	// Use this for initialization
	void Start () {
		
		guis=GameObject.Find("GUIs");
		sph=GetComponent<SphereCollider>();
		// The chara component sits on this object's grandparent.
		ca=transform.parent.parent.GetComponent<chara>();
		
	}
	
	void OnTriggerStay(Collider coll){
		if(talkobj==null){
			
			guis.SetActive(true);
			
			if(coll.gameObject.tag=="TALKBALL"){
				if(tb==null){
					tb=(GameObject)Instantiate(talkbutton);
				}
				tb.SetActive(true);

				for(int i=0; i<Input.touchCount; i++){
					Touch t = Input.GetTouch(i);
					if(tb.GetComponent<GUITexture>().HitTest(t.position)){
						if(t.phase==TouchPhase.Ended){
							talkobj=(GameObject)Instantiate(voidtalkobj);
							// talkpath_byprogress needs an entry for every mainprogress value that
							// can occur here.
							talkobj.GetComponent<testaddtext>().path=talkpath_byprogress[GameObject.Find("Player").GetComponent<player>().mainprogress];
							// Stops after the first ended touch, so one touch opens only one talk.
							break;
						}
					}
				}
				
			}
		}else{
			guis.SetActive(false);
			if(tb!=null){
				tb.SetActive(false);
			}
		}
	}
	
	void OnTriggerExit(Collider other) {
		Destroy(tb);
		tb=null;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(ca.noticef){
			Destroy(tb);
			tb=null;
			sph.enabled=false;
		}else{
			sph.enabled=true;
		}
	
	}
}
