/*
 * Spawns copies of `spawn` at this object's position and rotation, one every `gaptime` seconds, on
 * the physics step.
 */
using UnityEngine;

public class spawnsomething : MonoBehaviour {

	public GameObject spawn;
	public float gaptime = 10.0f;
	float time;
	
	void Start () {
		// Starting at `gaptime`, the first check fails, and the first spawn comes on the second
		// physics step.
		time = gaptime;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		if (time > gaptime) {
			
			Instantiate(spawn, transform.position, transform.rotation);
			time = 0;
		}
		
		time += Time.deltaTime;
		
	}
}
