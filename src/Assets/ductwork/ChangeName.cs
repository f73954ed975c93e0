using UnityEngine;

public class ChangeName : MonoBehaviour {

	// Use this for initialization
	public string wantedname;
	
	void Start () {
		// Runs once at Start; until then the object keeps the name it had in the scene.
		name = wantedname;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
