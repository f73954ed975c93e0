using UnityEngine;

public class footstep : MonoBehaviour {
	public AudioClip[] sou;
	// Use this for initialization
	void Start () {
		
		// The int upper bound is exclusive, so every clip can be picked.
		GetComponent<AudioSource>().clip=sou[Random.Range(0,sou.Length)];
		GetComponent<AudioSource>().Play();
		
	}
	
	// Update is called once per frame
	void Update () {
		// Self-destroys once playback ends.
		if(!GetComponent<AudioSource>().isPlaying){
			Destroy(gameObject);
		}
	}
}
