using UnityEngine;

public class baclkfade : MonoBehaviour {

	private float alpha = 0.5f;
	private GUITexture gui;
	public bool ready;

	// Use this for initialization
	void Start () {
		gui = GetComponent<GUITexture>();

		gui.color = new Color(0.5f , 0.5f , 0.5f , alpha);
	}
	
	// Update is called once per frame
	void Update () {
		// Fades from 0.5 by 0.005 per frame, about 100 frames. After that ready stays true and
		// alpha stays 0.
		if(alpha>0 && !ready){
			alpha -= 0.005f;
		}
		else{
			alpha = 0;
			ready = true;
		}
		gui.color = new Color(0.5f , 0.5f , 0.5f , alpha);
	}
}
