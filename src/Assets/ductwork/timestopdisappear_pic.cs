/*
 * Hides this GUI texture while time is stopped by setting its alpha to 0. At any positive time
 * scale it shows the texture at alpha 0.5. The RGB values are kept in both cases.
 */
using UnityEngine;

public class timestopdisappear_pic : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Only an exact time scale of 0 hides the texture; slow motion still shows it.
		if (Time.timeScale > 0) {
		
			GetComponent<GUITexture>().color = new Color(GetComponent<GUITexture>().color.r,GetComponent<GUITexture>().color.g,GetComponent<GUITexture>().color.b,0.5f);
		
		}else {
		
			GetComponent<GUITexture>().color = new Color(GetComponent<GUITexture>().color.r,GetComponent<GUITexture>().color.g,GetComponent<GUITexture>().color.b,0);
		
		}

	}
}
