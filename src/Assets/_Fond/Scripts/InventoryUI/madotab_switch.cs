/*
 * Button that swaps between the two card/magic tab prefabs. Start derives the current mode from
 * the parent's instance name. A touch that begins on the button destroys the current tab,
 * instantiates the other one and notifies the input manager. The swap is done in LateUpdate.
 */
using UnityEngine;

public class madotab_switch : MonoBehaviour {
	GameObject inv_mn;
	public Texture tocard,tomagic;
	bool nowmode;
	bool first = true;
	void Start () {
		inv_mn = transform.parent.gameObject;	
		nowmode = false;
		if(inv_mn.name=="inv_madokitab2(Clone)"){
			nowmode = true;	
		}
		if(nowmode==false){
			GetComponent<GUITexture>().texture = tomagic;
		}else{
			GetComponent<GUITexture>().texture = tocard;
		}
	}
	
	void Update () {
		first = false;
	}
	void LateUpdate(){
		for(int i=0;i<Input.touchCount;i++){	
			Touch t = Input.GetTouch(i);
			if(t.phase==TouchPhase.Began&&GetComponent<GUITexture>().HitTest(t.position)){
				GetComponent<AudioSource>().Play();
				GameObject go;
				if(nowmode==false){
					go = GameObject.Find("inv_madokitab(Clone)");
					Instantiate(Resources.Load("prehab/ui/inv_madokitab2"));
					GameObject.Find("inv_manager(Clone)").GetComponent<inv_inputmanager>().madoki2();
				}else{
					go = GameObject.Find("inv_madokitab2(Clone)");
					Instantiate(Resources.Load("prehab/ui/inv_madokitab"));
					GameObject.Find("inv_manager(Clone)").GetComponent<inv_inputmanager>().madoki1();	
				}	
				// nowmode is flipped here because Destroy removes the old tab, and possibly this
				// button with it, only at the end of the frame.
				nowmode = !nowmode;
				Destroy(go);
			}	
		}	
	}
}
