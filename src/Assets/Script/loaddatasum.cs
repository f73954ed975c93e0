/*
 * Shows a one-line summary of save slot referslot in this GUIText: a chapter label derived from
 * saved progress, the level and the play time. An empty slot shows a placeholder and, when
 * deletetouch is set, loses the touch handler on the object named save plus the slot number.
 */
using UnityEngine;

public class loaddatasum : MonoBehaviour {
public int referslot;
	private bool disa;
	private bool pushf;
	public bool deletetouch=true;
	// Use this for initialization
	void Start () {
		
		GUIText g=GetComponent<GUIText>();
		
		if(PreviewLabs.PlayerPrefs.GetBool("exist"+referslot,false)){
			
			int progress=PreviewLabs.PlayerPrefs.GetInt("progress"+referslot);
			string world;
			
			// Progress picks the label by threshold: e.g. 6 gives the second, 8 the third, 9 or
			// more the fourth.
			if(progress<=5){
				world="第一章";
			}else if(progress<=7){
				world="第ニ章";
			}else if(progress<=8){
				world="第三章";
			}else{
				world="第四章";
			}
			
			g.text=world+" Lv:"+PreviewLabs.PlayerPrefs.GetInt("level"+referslot)+" プレイ時間 "+helper.SecToPlayTime(PreviewLabs.PlayerPrefs.GetFloat("playtime"+referslot));
			
		}else{
			g.text="なし";

			if(deletetouch){
				disa=true;
				Destroy(GameObject.Find("save"+referslot).GetComponent<beginhogebyguitouch>());
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
