using UnityEngine;

public class getbornandinstsomething : MonoBehaviour {

	public GameObject something;
	// Use this for initialization
	void Start () {
		
		// Spawns once, at the prefab's own position and rotation.
		Instantiate(something);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
		
	}
}
