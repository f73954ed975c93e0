/*
 * Carries the player into the quest's scene and sets the quest up there. It survives the scene
 * load, spawns the BGM changer and the quest prefab once a level other than 6 arrives, then logs a
 * quest summary on the next Update and destroys itself.
 */
using UnityEngine;

public class movetoquestarea : MonoBehaviour {

	string path;
	public GameObject bgmchange;
	int nowlevel = 6;//ロードシーンを抜けるまで待つ
	void Start () {
		// The prefab path is read now, because it is needed after the scene change in
		// `OnLevelWasLoaded`.
		path =  GameObject.Find ("Player").GetComponent<player>().qstdata.prefabpath;
		DontDestroyOnLoad (gameObject);
		GameObject.Find("ALL_loadlevel").GetComponent<loadstage>().LoadLevel(GameObject.Find ("Player").GetComponent<player>().qstdata.scene, true);
	}
	/// <summary>
	/// Setting `nowlevel` here is what lets `Update` log the summary and destroy this object.
	/// </summary>
	void OnLevelWasLoaded(int level){
		nowlevel = level;
		if (level != 6) {
			Instantiate (bgmchange);
			Instantiate (Resources.Load(path));		
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (nowlevel != 6) {
			player p = GameObject.Find ("Player").GetComponent<player> ();
			GameObject.Find ("log").GetComponent<log> ().Add ("依頼確認");
			// Each kind builds its own log line from the target name, with the count added for
			// kinds 0 and 2.
			if (p.qstdata.kind == 0) {
				GameObject.Find ("log").GetComponent<log> ().Add (p.qstdata.targetname + p.qstdata.targetnum.ToString () + "体の撃破");
			} else if (p.qstdata.kind == 1) {
				GameObject.Find ("log").GetComponent<log> ().Add (p.qstdata.targetname + "の護衛");
			} else if (p.qstdata.kind == 2) {
				GameObject.Find ("log").GetComponent<log> ().Add (p.qstdata.targetname + p.qstdata.targetnum.ToString () + "個の回収");
			}
			Destroy (gameObject);
		}
	}
}
