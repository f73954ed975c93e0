using UnityEngine;

public class config_prevmap : MonoBehaviour {
	public Transform referpos;//通常は触った指位置

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Viewport 0..1 maps to local -9..9 across and -5..5 up, with 0.5 as the centre.
		transform.localPosition = new Vector3((referpos.position.x-0.5f)*18,(referpos.position.y-0.5f)*10,this.transform.localPosition.z);
	}
}
