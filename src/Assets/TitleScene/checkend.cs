using UnityEngine;
using PreviewLabs;

public class checkend : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The object survives only when the saved "END" flag is true.
		if(!PlayerPrefs.GetBool("END" , false)){
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
