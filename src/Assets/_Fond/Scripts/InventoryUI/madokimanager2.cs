/*
 * Shows the magic unlocked by the CP of the equipped cards in a vertically scrolling list and lets
 * the player assign active magic to four shortcut slots. Start sums the equipped cards' CP, counts
 * the unlocked entries into skillnum and loads their icons. If there is one, it also loads the
 * icon of the next locked entry. Update handles drag scrolling, slot toggling, list row taps and
 * the assign button. OnGUI draws the rows at positions that Update's hit test recomputes with the
 * same row height.
 */
using UnityEngine;

public class madokimanager2 : MonoBehaviour {
	/// <summary>
	/// nowchoise is a row index into magicd.data and icontex, and nowchoiseslot is a shortcut slot
	/// from 0 to 3; -1 means nothing is chosen.
	/// </summary>
	int nowchoiseslot = -1; int nowchoise = -1;
	magicdata magicd; carddata cardd ; player pl;
	public Texture backwhite,normalslot,pushedslot;
//ショートカットスロット
	GameObject[] slot; GameObject[] sloticon;
	GameObject explain;GameObject skillname;GameObject maxcptext;GameObject toslotb;
	GameObject choise_mado;
	public Font font;
	public GUIStyle gstyle;
	public GUISkin skin;
	/// <summary>
	/// Count of entries at the start of magicd.data whose getcp fits in the current CP.
	/// </summary>
	int skillnum;
	System.Collections.Generic.List<Texture> icontex;
	int fontgap;
	bool movef = false; float lastmove;
	Vector2 scrollPosition;
	float height;
	void Start () {
		slot = new GameObject[4];sloticon = new GameObject[4];
		slot[0] = transform.FindChild("slot0").gameObject;
		slot[1] = transform.FindChild("slot1").gameObject;
		slot[2] = transform.FindChild("slot2").gameObject;
		slot[3] = transform.FindChild("slot3").gameObject;
		
		sloticon[0] = transform.FindChild("slot0_mado").gameObject;
		sloticon[1] = transform.FindChild("slot1_mado").gameObject;
		sloticon[2] = transform.FindChild("slot2_mado").gameObject;
		sloticon[3] = transform.FindChild("slot3_mado").gameObject;

		explain = transform.FindChild("skillexplain").gameObject;
		skillname = transform.FindChild("skillname").gameObject;
		maxcptext = transform.FindChild("skilllist").gameObject;
		toslotb = transform.FindChild("toslot").gameObject;
		choise_mado = transform.FindChild("choise_mado").gameObject;

		icontex = new System.Collections.Generic.List<Texture>();
		cardd = GameObject.Find("ALL_carddata").GetComponent<carddata>();
		magicd = GameObject.Find("ALL_magicdata").GetComponent<magicdata>();
		pl = GameObject.Find("Player").GetComponent<player>();
		int cp=0;
		for(int i=0;i<4;i++){
			if(pl.equipcardindex[i]!=-1){
				cp += cardd.data[pl.ownedcard[pl.equipcardindex[i]]].cp;
			}	
		}
		maxcptext.GetComponent<GUIText>().text = "■魔導一覧■現在のCP:"+cp;
		skillnum=0;
		// Scanning stops at the first entry that needs more CP than is equipped; entries after it
		// are not checked even if they need less.
		while(magicd.data.Count>skillnum){
			if(magicd.data[skillnum].getcp<=cp){
				icontex.Add(Resources.Load(magicd.data[skillnum].iconpath) as Texture);	
			}else{
				break;	
			}
			skillnum ++;	
		}
		for(int i=0;i<4;i++){
			if(pl.shortcutmagic[i]!=-1){
				// shortcutmagic holds indices into magicd.data, and these match icontex indices
				// for the unlocked entries.
				sloticon[i].GetComponent<GUITexture>().texture = icontex[pl.shortcutmagic[i]];	
			}	
		}
		// The first locked entry's icon is added after the unlocked ones so OnGUI can show it as a
		// preview at row skillnum.
		if(skillnum!=magicd.data.Count){
			icontex.Add(Resources.Load(magicd.data[skillnum].iconpath) as Texture);	
		}
		// Font size scales with screen width from 45 at 1280; at 1920 wide this gives 67. One row
		// is that size plus the scaled fontgap.
		gstyle.fontSize = (int)(45*Screen.width/1280f);
		fontgap = 5;
		gstyle.font = font;
	}
	
	void Update () {
		for(int i=0;i<Input.touchCount;i++){
			Touch t = Input.GetTouch(i);
//スライド
			if(t.position.x>helper.GetRightPosX(430)&&t.position.x<helper.GetRightPosX(915)){
				if(Screen.height-t.position.y>helper.GetRightPosY(300)&&Screen.height-t.position.y<helper.GetRightPosY(430)&&t.phase==TouchPhase.Moved){
					lastmove = t.deltaPosition.y;
					// A drag inside the list area moves the scroll directly; Unity touch y grows
					// upward, so dragging up increases scrollPosition.y.
					scrollPosition.y += t.deltaPosition.y;
					movef =true;
				}
			}
			for(int j=0;j<4;j++){
				// Slots toggle on touch Began: a new slot takes the pushed texture and the old one
				// reverts, and tapping the chosen slot again clears the choice.
				if(t.phase==TouchPhase.Began&&slot[j].GetComponent<GUITexture>().HitTest(t.position)){
					if(nowchoiseslot!=j){
						if(nowchoiseslot!=-1){
							slot[nowchoiseslot].GetComponent<GUITexture>().texture = normalslot;	
						}
						nowchoiseslot=j;
						slot[j].GetComponent<GUITexture>().texture = pushedslot;	
					}else{
						nowchoiseslot=-1;
						slot[j].GetComponent<GUITexture>().texture = normalslot;	
					}	
				}	
			}
//魔導スロット
			if(t.position.x>=helper.GetRightPosX(430)&&t.position.x<=helper.GetRightPosX(915)){
				if(Screen.height-t.position.y>=helper.GetRightPosY(300)&&Screen.height-t.position.y<=helper.GetRightPosY(700)){
					for(int k=0;k<skillnum;k++){
						if(t.phase==TouchPhase.Ended){
							// Row k is hit when the touch, measured from the list top at 300 and
							// shifted by the scroll, lies within half a row after rowHeight*k;
							// with a row height of 50, row 2 spans 125 to 175, matching where
							// OnGUI draws it.
							if(helper.GetRightPosY(300)+(gstyle.fontSize+helper.GetRightPosY(fontgap))*k+(gstyle.fontSize+helper.GetRightPosY(fontgap))/2<=Screen.height-t.position.y+scrollPosition.y&&Screen.height-t.position.y+scrollPosition.y<helper.GetRightPosY(300)+(gstyle.fontSize+helper.GetRightPosY(fontgap))*(k+1)+(gstyle.fontSize+helper.GetRightPosY(fontgap))/2){
								// Tapping a row shows its icon, name and explanation, with each
								// underscore turned into a line break; tapping the same row again
								// clears them.
								if(nowchoise!=k){
									nowchoise = k;
									choise_mado.GetComponent<GUITexture>().texture = icontex[k];
									explain.GetComponent<GUIText>().text = magicd.data[k].explanation.Replace("_","\n");
									skillname.GetComponent<GUIText>().text = magicd.data[k].name;
								}else{
									choise_mado.GetComponent<GUITexture>().texture = null;
									explain.GetComponent<GUIText>().text = " ";
									skillname.GetComponent<GUIText>().text = " ";
									nowchoise = -1;
								}	
							}
						}
					}
				}	
			}
//適応
			if(nowchoise!=-1&&nowchoiseslot!=-1&&magicd.data[nowchoise].passive==0){
					for(int j=0;j<skillnum;j++){
						if(t.phase==TouchPhase.Began&&toslotb.GetComponent<GUITexture>().HitTest(t.position)){
							pl.shortcutmagic[nowchoiseslot] = nowchoise;	
							sloticon[nowchoiseslot].GetComponent<GUITexture>().texture = icontex[pl.shortcutmagic[nowchoiseslot]];
						}	
					}
			}
		}
		// Inertia as in the card screen: each frame without a drag keeps scrolling by lastmove,
		// which decays toward 0.
		if(!movef){
			lastmove = Mathf.SmoothStep(lastmove,0,0.2f);
			scrollPosition.y+=lastmove;	
		}
		// The assign button is bright exactly when the condition above allows assigning.
		if(nowchoise!=-1&&nowchoiseslot!=-1&&magicd.data[nowchoise].passive==0){
			toslotb.GetComponent<GUITexture>().color = new Color(0.5f,0.5f,0.5f,0.5f);	
		}else{
			toslotb.GetComponent<GUITexture>().color = new Color(0.2f,0.2f,0.2f,0.4f);	
		}
		movef =false;
	}
	void OnGUI(){
		GUI.skin = skin;
		// Content height covers skillnum+1 rows plus one 45-high icon. If it is shorter than the
		// 400-high view, the view height is used instead.
		if((gstyle.fontSize+helper.GetRightPosY(fontgap))*(skillnum+1)+helper.GetRightPosY(45)>=helper.GetRightPosY(400)){
			scrollPosition = GUI.BeginScrollView(new Rect(helper.GetRightPosX(430),helper.GetRightPosY(300),helper.GetRightPosX(485),helper.GetRightPosY(400)), scrollPosition,new Rect(helper.GetRightPosX(10),helper.GetRightPosY(10),helper.GetRightPosX(465),(gstyle.fontSize+helper.GetRightPosY(fontgap))*(skillnum+1)+helper.GetRightPosY(45)),false,true);	
		}else{
			scrollPosition = GUI.BeginScrollView(new Rect(helper.GetRightPosX(430),helper.GetRightPosY(300),helper.GetRightPosX(485),helper.GetRightPosY(400)), scrollPosition,new Rect(helper.GetRightPosX(10),helper.GetRightPosY(10),helper.GetRightPosX(465),helper.GetRightPosY(400)),false,true)	;
		}
		gstyle.normal.textColor = new Color(1,1,1);
		// Rows below skillnum are unlocked and show P for passive or A for active. The chosen row
		// gets a white background and black text.
		for(int i=0;i<skillnum+1;i++){
			if(i==nowchoise){
				gstyle.normal.textColor = new Color(0,0,0);	
			}else{
				gstyle.normal.textColor = new Color(1,1,1);	
			}
			
			if(i==nowchoise){
				GUI.DrawTexture(new Rect(helper.GetRightPosX(10),(gstyle.fontSize+helper.GetRightPosY(fontgap))*i+(gstyle.fontSize+helper.GetRightPosY(fontgap))/2,helper.GetRightPosX(465),helper.GetRightPosY(45)), backwhite);	
			}
			if(i!=magicd.data.Count){
				GUI.DrawTexture(new Rect(helper.GetRightPosX(10),(gstyle.fontSize+helper.GetRightPosY(fontgap))*i+(gstyle.fontSize+helper.GetRightPosY(fontgap))/2,helper.GetRightPosX(45),helper.GetRightPosY(45)),icontex[i]);	
			}
			// Row skillnum exists only when a locked entry remains. It is drawn in a muted red
			// with its required CP, and the loop stops after it.
			if(i==skillnum&&i!=magicd.data.Count){
				gstyle.normal.textColor = new Color(0.6f,0.4f,0.4f);
				if(magicd.data[i].passive==1){
					GUI.Label(new Rect(helper.GetRightPosX(60),(gstyle.fontSize+helper.GetRightPosY(fontgap))*i+(gstyle.fontSize+helper.GetRightPosY(fontgap))/2,helper.GetRightPosX(330),gstyle.fontSize+helper.GetRightPosY(fontgap)),"P "+magicd.data[i].name+" 要CP:"+magicd.data[i].getcp,gstyle);
				}else{
					GUI.Label(new Rect(helper.GetRightPosX(60),(gstyle.fontSize+helper.GetRightPosY(fontgap))*i+(gstyle.fontSize+helper.GetRightPosY(fontgap))/2,helper.GetRightPosX(330),gstyle.fontSize+helper.GetRightPosY(fontgap)),"A "+magicd.data[i].name+" 要CP:"+magicd.data[i].getcp,gstyle);	
				}
				break;	
			}else if(i==skillnum){
				break;	
			}
			if(magicd.data[i].passive==1){
				GUI.Label(new Rect(helper.GetRightPosX(60),(gstyle.fontSize+helper.GetRightPosY(fontgap))*i+(gstyle.fontSize+helper.GetRightPosY(fontgap))/2,helper.GetRightPosX(330),gstyle.fontSize+helper.GetRightPosY(fontgap)),"P "+magicd.data[i].name+" ",gstyle);
			}else{
				GUI.Label(new Rect(helper.GetRightPosX(60),(gstyle.fontSize+helper.GetRightPosY(fontgap))*i+(gstyle.fontSize+helper.GetRightPosY(fontgap))/2,helper.GetRightPosX(330),gstyle.fontSize+helper.GetRightPosY(fontgap)),"A "+magicd.data[i].name+" ",gstyle);	
			}
		}
		GUI.EndScrollView();
	}
}
