/*
 * Spins the object about its local z axis by degspeed degrees each physics step.
 */
using UnityEngine;

public class uzu : MonoBehaviour {

    public float degspeed;
    private float time = 0f;

	void Start () {

	}
	
	void FixedUpdate () {
        time += Time.deltaTime;
        this.transform.Rotate (new Vector3 (0, 0, degspeed));


	}
}
