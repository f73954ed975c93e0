using UnityEngine;

public class rotationY : MonoBehaviour {

	public float speed=2f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Turns about local Z by speed degrees per frame, so the rate depends on frame rate.
		this.transform.Rotate(0, 0, speed);
	}
}
