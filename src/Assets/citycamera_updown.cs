using UnityEngine;

public class citycamera_updown : MonoBehaviour {
	public Vector3 startpos;
	public Vector3 endpos;
	public float ikioi = 0.01f;
	// Use this for initialization
	void Start () {
		this.transform.position = startpos;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Each fixed step covers a fraction ikioi of the remaining way, so the camera slows near
		// endpos.
		this.transform.position = Vector3.Slerp(this.transform.position,endpos,ikioi);
	}
}
