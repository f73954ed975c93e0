using UnityEngine;

public class timestopdelete : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// The text is fully opaque while time runs and invisible when timeScale is 0. RGB is kept.
		if (Time.timeScale > 0) {
		
			GetComponent<GUIText>().color = new Color(GetComponent<GUIText>().color.r,GetComponent<GUIText>().color.g,GetComponent<GUIText>().color.b,1);
		
		}else {
		
			GetComponent<GUIText>().color = new Color(GetComponent<GUIText>().color.r,GetComponent<GUIText>().color.g,GetComponent<GUIText>().color.b,0);
		
		}

	}
}
