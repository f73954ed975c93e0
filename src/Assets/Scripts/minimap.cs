/*
 * Scrolls the minimap texture so that it follows the player, treating longerlength world units as
 * one texture width. When config_ex is saved, the map is moved to a stored screen position
 * converted into local coordinates.
 */
using UnityEngine;

public class minimap : MonoBehaviour {

	public float longerlength = 500;
	private Transform playerpos;
	private float mapcenter_x;
	private float mapcenter_y;
	private Renderer rend;
	private static bool leftf = false;
	private bool prepreleft=false;
	private bool preleft=false;
	
	// Use this for initialization
	void Start () {
		playerpos = GameObject.Find("Player").transform;
		GameSetting gass = new GameSetting();
		savedata.GetSetting(gass);
		leftf = gass.lefthand;
		preleft = leftf;
		prepreleft = leftf;
		if(PreviewLabs.PlayerPrefs.GetBool("config_ex",false)==true){
			transform.position = new Vector3(PreviewLabs.PlayerPrefs.GetFloat("guiposmapon.x",transform.position.x),PreviewLabs.PlayerPrefs.GetFloat("guiposmapon.y",transform.position.y),transform.position.z);			
			// Converts the stored 0 to 1 position to local units, e.g. 0.5 becomes 0 and 1 becomes
			// 9 across and 5 up.
			transform.localPosition = new Vector3((transform.position.x-0.5f)*18,(transform.position.y-0.5f)*10,2.773462f);
		}
		rend = gameObject.GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		mapcenter_x = playerpos.position.x/longerlength;
		// E.g. x 250 with longerlength 500 gives an offset of 0.5-0.25=0.25.
		mapcenter_x -= 0.25f;
		mapcenter_y = playerpos.position.z/longerlength;
		mapcenter_y += -0.25f;
		rend.material.SetTextureOffset("_MainTex",new Vector2(mapcenter_x,mapcenter_y));
	}
	
	void LateUpdate(){
		prepreleft = preleft;
		preleft = GameSetting.temleft;
	}
}
