/*
 * Lets the player drag on-screen GUITexture buttons with the first touch, saving each position in
 * PlayerPrefs under guipos plus the object name. Static fields are shared by all buttons:
 * move_something and nowmovebutton lock dragging to one button until no finger touches, and deff
 * spreads a press on the default button to buttons updated later that frame, returning them to
 * their scene positions.
 */
using UnityEngine;


using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class config_movebutton : MonoBehaviour {
	GUITexture gui;//对象
	GUITexture def_gui;//リセットボタン
	Vector3 defpos;

	static bool move_something = false;
	static string nowmovebutton;
	static bool deff;//いまいじってるやつが作った
	// Use this for initialization
	void Start () {
		PlayerPrefs.SetBool("config_ex",true);
		def_gui = GameObject.Find("default").GetComponent<GUITexture>();
		defpos = transform.position;

		//先にデフォルト高さおよう
		transform.position = new Vector3(PlayerPrefs.GetFloat("guipos"+gameObject.name+".x",transform.position.x),
			                                 PlayerPrefs.GetFloat("guipos"+gameObject.name+".y",transform.position.y),
			                                 transform.position.z);

		gui = GetComponent<GUITexture>();
	}
	
	// Update is called once per frame
	void Update () {
		// Brightness pulses between 0.25 and 0.75 while alpha is kept.
		float div = (Mathf.Sin(Time.time*2f)+1)/4 + 0.25f;
		gui.color = new Color(div,div,div,gui.color.a);
		//touch0の詳細
		
		//やることもうわかった
		//タッチ始めの場合だけ処理を行い、
		//他も触ってる
		if(Input.touchCount > 0){//ormove
			if(!move_something || (move_something && nowmovebutton == gameObject.name)){
				Touch t = Input.GetTouch(0);
				if(deff ||( t.phase==TouchPhase.Began && def_gui.HitTest(t.position))){
					deff = true;
					transform.position = defpos;
				}
				if(gui.HitTest(t.position)){
					// Touch pixels become viewport units: a touch at 540, 960 on a 1080 by 1920
					// screen gives 0.5, 0.5.
					transform.position = new Vector3(t.position.x/Screen.width,t.position.y/Screen.height,transform.position.z);
					move_something = true;
					nowmovebutton = gameObject.name;
				}
			}
		}
		//それもう動かして良いよ
		if(Input.touchCount == 0){
			move_something = false;
		}
	}
	void LateUpdate(){
		deff = false;
	}
	void OnDestroy(){
		PlayerPrefs.SetFloat("guipos"+gameObject.name+".x",transform.position.x);
		PlayerPrefs.SetFloat("guipos"+gameObject.name+".y",transform.position.y);
		PlayerPrefs.Flush();
	}
}
