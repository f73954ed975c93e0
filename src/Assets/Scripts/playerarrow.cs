/*
 * Rotates the minimap's player marker to match the player's heading, and can place it at the same
 * stored position as the minimap.
 */
using UnityEngine;

public class playerarrow : MonoBehaviour {

	private Transform pl;
	private static bool leftf = false;
	private float halfpi;
	private bool prepreleft=false;
	private bool preleft=false;
	
	// Use this for initialization
	void Start () {
		halfpi = Mathf.PI/2;
		pl = GameObject.Find("Player").transform;
		GameSetting gass = new GameSetting();
		savedata.GetSetting(gass);
		leftf = gass.lefthand;
		preleft = leftf;
		prepreleft = leftf;
		if(PreviewLabs.PlayerPrefs.GetBool("config_ex",false)==true){
			transform.position = new Vector3(PreviewLabs.PlayerPrefs.GetFloat("guiposmapon.x",transform.position.x),PreviewLabs.PlayerPrefs.GetFloat("guiposmapon.y",transform.position.y),transform.position.z);			
			transform.localPosition = new Vector3((transform.position.x-0.5f)*18,(transform.position.y-0.5f)*10,2.606819f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The yaw is negated because a positive Z roll turns the marker the opposite way to a
		// positive world yaw.
		transform.localRotation = Quaternion.Euler(0,0,-pl.eulerAngles.y);
	}
	
	void LateUpdate(){
		prepreleft = preleft;
		preleft = GameSetting.temleft;
	}
}
