using UnityEngine;

public class skychange : MonoBehaviour {

	GameObject cam;
	public Material changesky;
	bool changf = false;
	// Use this for initialization
	void Start () {
		cam = GameObject.Find ("Main Camera");
	}
	
	// Update is called once per frame
	void Update () {
	
		if (!changf) {
		
			// Swaps the skybox once the texture alpha reaches 0.49, then stops checking.
			if(GetComponent<GUITexture>().color.a>=0.49f){
				cam.GetComponent<Skybox>().material = changesky;
				changf = true;
			}
		
		}

	}
}
