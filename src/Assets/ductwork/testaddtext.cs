/*
 * Adds a `text` component loaded from `path` once `begintime` seconds have passed. When destroyed,
 * it spawns `nextinstant` or loads `nextscene`.
 */
using UnityEngine;

public class testaddtext : MonoBehaviour {

	text tx;
	public string path;
	public float begintime;

	public string nextscene = " ";
	public GameObject nextinstant;
	public bool disableDestroy = false;

	public bool isQuitting = false;
	bool addedf = false;
	float time = 0;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The check runs before `time` advances, so a `begintime` of 0 adds the text on the first
		// frame.
		if (!addedf && time >= begintime) {
			tx = gameObject.AddComponent<text> ();
			tx.Add (path);
			addedf = true;
		}
		time += Time.deltaTime;
	}

	void OnApplicationQuit(){
		isQuitting = true;
	}
	
	void OnDestroy(){
		// A single space in `nextscene` means there is no scene to load. `disableDestroy` turns
		// off both follow-ups.
		if (!disableDestroy && !isQuitting) {
			if (nextinstant != null) {
				Instantiate (nextinstant);
			} else if (nextscene != " ") {
				GameObject.Find ("ALL_loadlevel").GetComponent<loadstage> ().LoadLevel (nextscene, true);
			}
		}
	}
}
