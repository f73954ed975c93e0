/*
 * Picks the hunt, defend or collect quest list by listkind in Start and keeps only the quests that
 * mainprogress has unlocked. Update turns touches inside the list area, laid out on 1280x720 and
 * scaled to the screen, into drag scrolling with momentum and into picking rows. OnGUI draws the
 * same rows in a scroll view. The scroll position is shared by both methods, and index maps each
 * shown row to its quest.
 */
using UnityEngine;
using System.Collections.Generic;

//依頼掲示板のリスト　縦スクロール、タッチで依頼を選ぶ
public class scroll_vert : MonoBehaviour {
	public int listkind;//0 狩猟(questdata_hunt) 1 防衛(questdata_defend) 2 回収(questdata_coll)
	public int nowchoise = -1;//選んでいる行、-1なら無し
	public GUIStyle gstyle;
	List<QDATAHUNT> data;
	List<int> index;//行ごとの依頼の配列番号
	player pl;
	Vector2 scrollPosition;
	float lastmove;
	bool movef;
	//リストの場所と行の高さ(1280x720で)
	const int left = 340;
	const int top = 150;
	const int width = 600;
	const int height = 420;
	const int rowheight = 60;

	// Use this for initialization
	void Start () {
		pl = GameObject.Find("Player").GetComponent<player>();
		if(listkind==0){
			data = GameObject.Find("ALL_questdata_hunt").GetComponent<questdata_hunt>().data;
		}else if(listkind==1){
			data = GameObject.Find("ALL_questdata_defend").GetComponent<questdata_defend>().data;
		}else{
			data = GameObject.Find("ALL_questdata_coll").GetComponent<questdata_coll>().data;
		}
		//進行度で解放されている依頼だけ
		index = new List<int>();
		for(int i=0;i<data.Count;i++){
			if(data[i].unlockprogress<=pl.mainprogress){
				index.Add(i);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		for(int i=0;i<Input.touchCount;i++){
			Touch t = Input.GetTouch(i);
			// Touch y counts from the bottom of the screen, so it is flipped to match GUI
			// coordinates, which count from the top.
			float y = Screen.height-t.position.y;
			if(t.position.x>=helper.GetRightPosX(left)&&t.position.x<=helper.GetRightPosX(left+width)&&y>=helper.GetRightPosY(top)&&y<=helper.GetRightPosY(top+height)){
				//スライド
				if(t.phase==TouchPhase.Moved){
					lastmove = t.deltaPosition.y;
					scrollPosition.y += t.deltaPosition.y;
					movef = true;
				}
				//行を選ぶ、もう一度で選ぶのをやめる
				if(t.phase==TouchPhase.Ended){
					// On a 720-pixel-high screen, a tap at y 270 with no scroll gives (270-150)/60
					// = 2, the third row; with a scroll of 90 it gives row 3.
					int k = (int)((y-helper.GetRightPosY(top)+scrollPosition.y)/helper.GetRightPosY(rowheight));
					// A tap below the last row selects nothing, and tapping the selected row again
					// clears the choice and the player's quest flag.
					if(k<index.Count){
						if(nowchoise!=k){
							nowchoise = k;
							pl.SetQuestData(data[index[k]],index[k]);
							pl.nowquestf = true;
						}else{
							nowchoise = -1;
							pl.nowquestf = false;
						}
					}
				}
			}
		}
		// When there is no drag this frame, the last drag keeps scrolling, losing 10.4% each
		// frame: 10 becomes 8.96.
		if(!movef){
			lastmove = Mathf.SmoothStep(lastmove,0,0.2f);
			scrollPosition.y += lastmove;
		}
		movef = false;
		// The upper limit is checked before the lower one, so a list shorter than the view, for
		// example 5 rows giving 300 - 420 = -120, ends up clamped to 0.
		float max = helper.GetRightPosY(rowheight)*index.Count-helper.GetRightPosY(height);
		if(scrollPosition.y>max){
			scrollPosition.y = max;
		}
		if(scrollPosition.y<0){
			scrollPosition.y = 0;
		}
	}

	void OnGUI(){
		// BeginScrollView returns the position after any scrollbar use, so the value written by
		// Update can change here too; the content height is rows × rowheight.
		scrollPosition = GUI.BeginScrollView(new Rect(helper.GetRightPosX(left),helper.GetRightPosY(top),helper.GetRightPosX(width),helper.GetRightPosY(height)),scrollPosition,new Rect(0,0,helper.GetRightPosX(width),helper.GetRightPosY(rowheight)*index.Count),false,true);
		for(int k=0;k<index.Count;k++){
			// The chosen row is drawn in full white and the others in grey.
			if(nowchoise==k){
				GUI.color = new Color(1f,1f,1f,1f);
			}else{
				GUI.color = new Color(0.6f,0.6f,0.6f,1f);
			}
			QDATAHUNT q = data[index[k]];
			GUI.Label(new Rect(0,helper.GetRightPosY(rowheight)*k,helper.GetRightPosX(width),helper.GetRightPosY(rowheight)),q.questname+" Lv:"+q.enemylv+" "+q.regionname+" 報酬"+q.reward+"G",gstyle);
		}
		GUI.color = new Color(1f,1f,1f,1f);
		GUI.EndScrollView();
	}
}
