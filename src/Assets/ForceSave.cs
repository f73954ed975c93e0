using UnityEngine;

public class ForceSave : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// This needs an object named Player that carries a player component.
		GameObject.Find("Player").GetComponent<player>().DoSave();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
