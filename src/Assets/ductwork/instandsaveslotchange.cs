using UnityEngine;

public class instandsaveslotchange : MonoBehaviour {

	// Use this for initialization
	public int slot;
	public bool load = true;
	void Start () {

		// Sets the shared save slot and load flag once, when this object starts.
		savedata.nowsaveslot = slot;
		savedata.lasttimeload = load;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
