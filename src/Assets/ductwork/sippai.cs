using UnityEngine;

public class sippai : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Marks the last quest as failed as soon as this object starts.
		GameObject.Find ("Player").GetComponent<player> ().lastquestfailed = true;

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
