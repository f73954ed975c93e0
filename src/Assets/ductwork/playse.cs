/*
 * Plays a clip once, then destroys itself when the clip ends. On destruction it spawns
 * `nextinstant` or, if that is unset, loads `nextscene`.
 */
using UnityEngine;

public class playse : MonoBehaviour {

	public AudioClip sound;
	AudioSource ads;

	public string nextscene = string.Empty;
	public GameObject nextinstant;
	bool isQuitting = false;

	/// <summary>
	/// This flag stops the follow-up from firing when `OnDestroy` runs because the application is
	/// shutting down.
	/// </summary>
	void OnApplicationQuit(){
		isQuitting = true;
	}
	
	void OnDestroy(){
		if (!isQuitting) {
			if (nextinstant != null) {
				Instantiate (nextinstant);
			} else if (nextscene != string.Empty) {
				GameObject.Find ("ALL_loadlevel").GetComponent<loadstage> ().LoadLevel (nextscene, true);
			}
		}
	}
	void Start () {
		ads = GetComponent<AudioSource>();
		ads.clip = sound;
		ads.Play ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!ads.isPlaying) {
			
			Destroy (gameObject);
		}
	}
}
