/*
 * While the hand is free, time is not paused and the Player is alive, a Began touch on the magic
 * button casts the chosen shortcut spell if enough MP is left. Casting takes the MP, spawns the
 * spell prefab from Resources and marks the hand busy. The hand stays busy, and sets shot when any
 * touch ends, until the spell object has been destroyed.
 */
using UnityEngine;

//手　魔法ボタンでショートカットの魔法を使う
public class magicuse : MonoBehaviour {
	public bool ready = true;//手があいている
	public bool shot;//魔法を放った
	private GUITexture magicbutton;
	private player pl;
	private magicdata magicd;
	private GameObject spell;

	// Use this for initialization
	void Start () {
		magicbutton = GameObject.Find("magicbutton").GetComponent<GUITexture>();
		pl = GameObject.Find("Player").GetComponent<player>();
		magicd = GameObject.Find("ALL_magicdata").GetComponent<magicdata>();
	}
	
	// Update is called once per frame
	void Update () {
		// The threshold above zero treats a timeScale of 0, as set by helper.Pause, as paused.
		if(ready && Time.timeScale>0.001f && pl.GetComponent<chara>().nowhp>0){
			for(int i=0;i<Input.touchCount;i++){
				Touch t = Input.GetTouch(i);
				if(t.phase==TouchPhase.Began && magicbutton.HitTest(t.position)){
					// A shortcut slot holding -1 is empty and casts nothing.
					int m = pl.shortcutmagic[pl.choisemagic];
					if(m!=-1 && pl.nowmp>=magicd.data[m].consumemp){
						pl.nowmp -= magicd.data[m].consumemp;
						spell = (GameObject)Instantiate(Resources.Load(magicd.data[m].prefabpath));
						ready = false;
						shot = false;
						// Only one spell is cast per frame, even with several touches.
						break;
					}
				}
			}
		}else{
			if(!shot){
				for(int i=0;i<Input.touchCount;i++){
					if(Input.GetTouch(i).phase==TouchPhase.Ended){
						shot = true;
					}
				}
			}
			//魔法が消えたらまた使える
			if(spell==null){
				ready = true;
				shot = false;
			}
		}
	}
}
