/*
 * Lets the player pick owned cards from a horizontally scrolling grid and equip them into four
 * slots or discard them. Start loads one icon per owned card into cardtex, in owned-card order.
 * Update runs in a fixed order each frame: trash and scroll, the equip/remove button, card
 * selection, slot selection, then recomputing the slot icons and total CP. When total CP rises,
 * passive magic prefabs are spawned; when it falls, shortcut magic that is no longer reachable is
 * cleared. OnGUI draws the grid inside a scroll view whose scrollPosition Update also changes from
 * touch drags.
 */
using UnityEngine;

public class madokimanager : MonoBehaviour {
	/// <summary>
	/// nowchoisecard is an index into the player's owned cards and into cardtex, and nowchoiseslot
	/// is a slot from 0 to 3; -1 means nothing is chosen.
	/// </summary>
	int nowchoisecard = -1;
	int nowchoiseslot = -1;
	public Texture2D toslottex;
	public Texture2D removeslot;
	GameObject equipsumcp;
//カードとスロットのプレハブ
	public Texture tex_slot;
	public Texture tex_cslot;
	GameObject toslot;
	GameObject cardpic;
	GameObject[] slot;
	GameObject[] slot_card;
	GameObject cardname;
	GameObject cardcp;
	public GUISkin gskin;
	public Texture eqpmark;
	magicdata magicd;
	player pl;
	/// <summary>
	/// Scroll view heights, scaled once in Start: oy for the visible area and iy for the content.
	/// </summary>
	int iy,oy;
	carddata cd;
	System.Collections.Generic.List<Texture> cardtex;
//カード捨てる
	public GUITexture trush;
//効果音
	AudioSource ads;
	Touch touch;
//スクロール
	float lastmove;
	Vector2 scrollPosition = Vector2.zero;
	bool movef;
	/// <summary>
	/// Total CP of the equipped cards as of the previous frame; Update compares it with the new sum
	/// to find which CP thresholds were crossed.
	/// </summary>
	int precp;
	void Start () {
		ads = GetComponent<AudioSource>();
		magicd = GameObject.Find("ALL_magicdata").GetComponent<magicdata>();
		equipsumcp = transform.FindChild("sumcp").gameObject;
		toslot = transform.FindChild("toslot").gameObject;
		pl = GameObject.Find("Player").GetComponent<player>();
		cd = GameObject.Find("ALL_carddata").GetComponent<carddata>();
		oy = helper.GetRightPosY(420); iy = helper.GetRightPosY(390);
		cardpic = transform.FindChild("chosencard").gameObject;
		slot = new GameObject[4];
		slot_card = new GameObject[4];
		slot[0] = transform.FindChild("slot0").gameObject;
		slot[1] = transform.FindChild("slot1").gameObject;
		slot[2] = transform.FindChild("slot2").gameObject;
		slot[3] = transform.FindChild("slot3").gameObject;
		
		slot_card[0] = transform.FindChild("slot0_card").gameObject;
		slot_card[1] = transform.FindChild("slot1_card").gameObject;
		slot_card[2] = transform.FindChild("slot2_card").gameObject;
		slot_card[3] = transform.FindChild("slot3_card").gameObject;
		cardname= transform.FindChild("cardname").gameObject;
		cardcp= transform.FindChild("cp").gameObject;
		
		cardtex = new System.Collections.Generic.List<Texture>();
		for(int i=0;i<pl.cardnum;i++){
			// cardtex[i] is the icon of owned card i, so card indices from nowchoisecard and
			// pl.equipcardindex can index it directly.
			cardtex.Add(Resources.Load(cd.data[pl.ownedcard[i]].iconpath) as Texture);	
		}
		
		// precp is seeded with the CP already equipped, so the first Update sees no change and
		// spawns no passive prefabs.
		for(int i=0;i<4;i++){	
			if(pl.equipcardindex[i]!=-1){
				slot_card[i].GetComponent<GUITexture>().texture = cardtex[pl.equipcardindex[i]];
				precp += cd.data[pl.ownedcard[pl.equipcardindex[i]]].cp;	
			}
		}
	}
	
	void Update () {
		// The trash is dim unless the chosen card sits in no slot; the same test below gates
		// discarding, so an equipped card can't be thrown away.
		trush.color = new Color(0.2f,0.2f,0.2f,0.4f);
		if(nowchoisecard!=-1){
			if(pl.equipcardindex[0]!=nowchoisecard&&pl.equipcardindex[1]!=nowchoisecard&&pl.equipcardindex[2]!=nowchoisecard&&pl.equipcardindex[3]!=nowchoisecard){
				trush.color = new Color(0.5f,0.5f,0.5f,0.5f);	
			}
		}
//カード捨てる
		for(int j=0;j<Input.touchCount;j++){
			touch = Input.GetTouch(j);
			if(touch.position.x>helper.GetRightPosX(110)&&touch.position.x<helper.GetRightPosX(810)){	
				if(Screen.height-touch.position.y>helper.GetRightPosY(10)&&Screen.height-touch.position.y<helper.GetRightPosY(430)&&touch.phase==TouchPhase.Moved){
					lastmove = touch.deltaPosition.x;
					scrollPosition.x-=touch.deltaPosition.x;
					movef = true;
				}
			}
			if(nowchoisecard!=-1){
				if(pl.equipcardindex[0]!=nowchoisecard&&pl.equipcardindex[1]!=nowchoisecard&&pl.equipcardindex[2]!=nowchoisecard&&pl.equipcardindex[3]!=nowchoisecard){	
					if(trush.HitTest(touch.position)&&touch.phase==TouchPhase.Ended){
						ads.Play();
						pl.RemoveCard(nowchoisecard);
						// cardtex uses the same card indices, so the entry at the removed index is
						// dropped as well and the selection is cleared.
						cardtex.RemoveAt(nowchoisecard);
						nowchoisecard = -1;
						cardpic.GetComponent<GUITexture>().texture = null;
						cardname.GetComponent<GUIText>().text = " ";
						cardcp.GetComponent<GUIText>().text = "CP:";
					}
				}
			}
		}
		// With no drag this frame, the last drag speed keeps scrolling and decays: SmoothStep at
		// t=0.2 keeps about 10.4% of the way to 0, so a speed of 10 becomes about 8.96 on the next
		// frame.
		if(!movef){
			lastmove = Mathf.SmoothStep(lastmove,0,0.2f);
			scrollPosition.x -= lastmove;
		}
		movef =false;
//スロット使用////////////////////////////////////////////////////////
		toslot.GetComponent<GUITexture>().color = new Color(0.2f,0.2f,0.2f,0.4f);
		if(nowchoiseslot!=-1&&nowchoisecard!=-1){
			// If the chosen slot already holds the chosen card, the button shows removeslot and a
			// tap empties the slot.
			if(pl.equipcardindex[nowchoiseslot]==nowchoisecard){
				toslot.GetComponent<GUITexture>().color = new Color(0.5f,0.5f,0.5f,0.5f);
				toslot.GetComponent<GUITexture>().texture = removeslot;
				if(Input.touchCount>0){
					Touch touch = Input.GetTouch(0);
					if(toslot.GetComponent<GUITexture>().HitTest(touch.position)&&touch.phase==TouchPhase.Ended){
						pl.equipcardindex[nowchoiseslot] = -1;
						ads.Play();
					}
				}
			}else{
				bool equipped = false;
				for(int i=0;i<4;i++){
					if(pl.equipcardindex[i]==nowchoisecard){
						equipped = true;
						break;
					}
				}
				// Equipping is offered only when the card is in no slot, so a card can fill at
				// most one slot at a time.
				if(!equipped){
					toslot.GetComponent<GUITexture>().texture = toslottex;
					toslot.GetComponent<GUITexture>().color = new Color(0.5f,0.5f,0.5f,0.5f);
					if(Input.touchCount>0){
						Touch touch = Input.GetTouch(0);
						if(toslot.GetComponent<GUITexture>().HitTest(touch.position)&&touch.phase==TouchPhase.Ended){
							pl.equipcardindex[nowchoiseslot] = nowchoisecard;
							ads.Play();
						}
					}
				}
			}	
		}
		
		
//カード選択////////////////////////////////////////////////////////
		for(int t=0;t<pl.cardnum;t++){
			// Cards fill columns of three from top to bottom, then move to the next column; for
			// t=4, column 1 and row 1 give posx and posy from 140 before scaling, the same layout
			// that OnGUI draws.
			int posx=helper.GetRightPosX((t/3)*120+10*(t/3)+10);
			int posy=helper.GetRightPosY(10+10*(t%3)+(t%3)*120);
			if(Input.touchCount>0){	
				Touch touch = Input.GetTouch(0);
				if(touch.phase==TouchPhase.Ended){
					// The touch is shifted by the horizontal scroll and the scroll view's left
					// edge at 110, and each cell is 120 wide. Screen.height minus y turns the
					// bottom-up touch y into GUI top-down y; no vertical scroll offset is needed
					// because the view only scrolls horizontally.
					if(helper.GetRightPosX(110)+posx<=touch.position.x+scrollPosition.x&&helper.GetRightPosX(230)+posx>=touch.position.x+scrollPosition.x){
						if(posy+helper.GetRightPosY(10)<=Screen.height-touch.position.y&&helper.GetRightPosY(130)+posy>=Screen.height-touch.position.y){
							// Tapping a card picks it; tapping the card already picked clears the
							// choice.
							if(t!=nowchoisecard){			
								ads.Play();
								nowchoisecard = t;
								cardpic.GetComponent<GUITexture>().texture = cardtex[t];
								cardname.GetComponent<GUIText>().text = cd.data[pl.ownedcard[t]].name+" R:"+cd.data[pl.ownedcard[t]].rank;
								cardcp.GetComponent<GUIText>().text = "CP:"+cd.data[pl.ownedcard[t]].cp;	
							}else{
								ads.Play();
								nowchoisecard = -1;
								cardpic.GetComponent<GUITexture>().texture = null;
								cardname.GetComponent<GUIText>().text = " ";
								cardcp.GetComponent<GUIText>().text = "CP:";	
							}
						}
				}
				}
			}
		}
//カードスロット選択////////////////////////////////////////////////////////
		if(Input.touchCount>0){	
			Touch touch = Input.GetTouch(0);
			for(int i=0;i<4;i++){
				// Tapping a slot resets the old slot's texture and highlights the new one; tapping
				// the highlighted slot again clears the choice.
				if(slot[i].GetComponent<GUITexture>().HitTest(touch.position)&&touch.phase==TouchPhase.Ended){
					if(nowchoiseslot!=-1){
						slot[nowchoiseslot].GetComponent<GUITexture>().texture = tex_slot;	
					}
					if(nowchoiseslot==i){
						slot[nowchoiseslot].GetComponent<GUITexture>().texture = tex_slot;
						nowchoiseslot = -1;	
						break;	
					}
					ads.Play();
					nowchoiseslot = i;
					slot[i].GetComponent<GUITexture>().texture = tex_cslot;
					break;
				}
			}	
		}
//最後に装備テクスチャ反映	
		int sumcp=0;
		for(int i=0;i<4;i++){	
			if(pl.equipcardindex[i]!=-1){
				slot_card[i].GetComponent<GUITexture>().texture = cardtex[pl.equipcardindex[i]];
				sumcp += cd.data[pl.ownedcard[pl.equipcardindex[i]]].cp;
			}else{
				slot_card[i].GetComponent<GUITexture>().texture = null;
			}
		}
		// Each passive magic whose getcp lies in (precp, sumcp] is spawned; going from 3 to 7
		// spawns entries with getcp 4 to 7.
		if(sumcp>precp){
			for(int i=0;i<magicd.data.Count;i++){
				if(precp<magicd.data[i].getcp && magicd.data[i].getcp<=sumcp){
					if(magicd.data[i].passive==1){
						Instantiate(Resources.Load(magicd.data[i].prefabpath));	
					}
				}	
			}
		}else if(sumcp<precp){
			for(int i=0;i<4;i++){
				if(pl.shortcutmagic[i] != -1 && precp>=magicd.data[pl.shortcutmagic[i]].getcp && magicd.data[pl.shortcutmagic[i]].getcp>sumcp){
					pl.shortcutmagic[i] = -1;			
				}
			}
		}
		precp = sumcp;
		equipsumcp.GetComponent<GUIText>().text = "合計CP:"+sumcp;
	}
	void OnGUI(){
		GUI.skin = gskin;
		// Content width grows by one 120-wide column plus a 10 gap per three cards, with at least
		// 700: 7 cards give (2+2)*120+10*3 = 510, raised to 700, and 16 cards give 7*120+60 = 900.
		int max = (2 + pl.cardnum/3)*120 + 10*(1 + pl.cardnum/3);
		if(max<700){
			max = 700;
		}
		scrollPosition = GUI.BeginScrollView (new Rect(helper.GetRightPosX(110),helper.GetRightPosY(10),helper.GetRightPosX(700),oy), scrollPosition,new Rect(helper.GetRightPosX(10),helper.GetRightPosY(10),helper.GetRightPosX(max),iy),true,false);
//カード一覧
		for(int i=0;i<pl.cardnum;i++){
			int posx=helper.GetRightPosX((i/3)*120+10*(i/3)+10);
			int posy=helper.GetRightPosY(10+10*(i%3)+(i%3)*120);
			if(nowchoisecard==i){
				GUI.color = new Color(1f,1f,1f,1f);
			}else{
				GUI.color = new Color(0.6f,0.6f,0.6f,1f);
			}
			GUI.DrawTexture(new Rect(posx,posy,helper.GetRightPosX(120),helper.GetRightPosY(120)),cardtex[i]);
			GUI.color = new Color(1f,1f,1f,1f);
			for(int j=0;j<4;j++){
				// An equipped card gets eqpmark drawn over its top-left corner.
				if(pl.equipcardindex[j]==i){
					GUI.DrawTexture(new Rect(helper.GetRightPosX((i/3)*120+10*(i/3)+10),helper.GetRightPosY(10+10*(i%3)+(i%3)*120),helper.GetRightPosX(30),helper.GetRightPosY(30)),eqpmark);
					break;	
				}	
			}
		}
		GUI.EndScrollView();
	}
}
