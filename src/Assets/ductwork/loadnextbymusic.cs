using UnityEngine;

public class loadnextbymusic : MonoBehaviour {

	AudioSource ads;
	// Use this for initialization
	void Start () {
		ads = GetComponent<AudioSource>();

	}
	
	// Update is called once per frame
	void Update () {

		// If the source is not playing at the first Update, the load of dosvil starts at once.
		if (!ads.isPlaying) {
		
			GameObject.Find ("ALL_loadlevel").GetComponent<loadstage> ().LoadLevel ("dosvil", true);
		}

	}
}
