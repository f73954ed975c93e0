using UnityEngine;

public class ChangeSkybox : MonoBehaviour {

	GameObject cam;
	public Material changesky;
    bool changf = false;
	// Use this for initialization
	void Start () {
		cam = GameObject.Find ("Main Camera");
	}
	
	// Update is called once per frame
	void Update () {
		// The flag limits the skybox swap to the first Update only.
		if (!changf) {
			cam.GetComponent<Skybox>().material = changesky;
			changf = true;
		}
	}
}
