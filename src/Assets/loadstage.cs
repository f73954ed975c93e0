/*
 * Routes scene changes through an intermediate scene named loadscene and persists across loads.
 * LoadLevel records the target and the current scene name, then opens loadscene. Update waits
 * until loadscene is the active level, can show a random tip from data/loadtips in the tip and
 * tipback texts, and then loads the target.
 */
using UnityEngine;
using System.Collections.Generic;

public class loadstage : MonoBehaviour {
	bool loadf;
	string loadlevel;
	List<string> tips;
	public string lastscenename;
	private bool loadpic;
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this.gameObject);
		TextAsset fi = (TextAsset)Resources.Load("data/loadtips",typeof(TextAsset));
		tips = new List<string>(); 

		System.IO.StringReader reader = new System.IO.StringReader(fi.text);
		while( reader.Peek() > -1 )
		{
			tips.Add(reader.ReadLine());
		}
	}
	public void LoadLevel(string levelname,bool loadpicdrawf = true){
		loadpic = loadpicdrawf;
		loadlevel = levelname;
		loadf = true;
		lastscenename = Application.loadedLevelName;
		Application.LoadLevel("loadscene");
	}

	void Update(){
		//メインは待たなければならない
		if(loadf && loadpic){
			if(Application.loadedLevelName == "loadscene"){
				int rand = Random.Range(0,tips.Count);
				string tip = tips[rand];
				// Underscores in a tip line become line breaks.
				GameObject.Find("tip").GetComponent<GUIText>().text = tip.Replace("_","\n");
				GameObject.Find("tipback").GetComponent<GUIText>().text = tip.Replace("_","\n");
				loadf = false;
				Application.LoadLevel(loadlevel);
				
			}
		}else if(loadf && Application.loadedLevelName == "loadscene"){
			loadf = false;
			Application.LoadLevel(loadlevel);
		}
	}
}
