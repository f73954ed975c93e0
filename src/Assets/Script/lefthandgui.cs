/*
 * Sets a GUI element's screen position from saved values on Start and keeps a short history of the
 * left-hand setting. Non-text elements load a position keyed by their object name, defaulting to
 * where they already are; the text element is placed relative to the magic button's saved
 * position.
 */
using UnityEngine;

public class lefthandgui : MonoBehaviour {
	public bool textf;
	public float posleft;
	public float posright;
	private bool prepreleft;
	private bool preleft;
	private int count;
	
	/// <summary>
	/// Static, so it is shared by all instances; Left() and every Start overwrite it from the saved
	/// settings.
	/// </summary>
	private static bool leftf=false;
	public static void Left(){
		
		GameSetting set=new GameSetting();
        savedata.GetSetting(set);
		leftf=set.lefthand;
	}

	// Use this for initialization
	void Start () {
		
		GameSetting set=new GameSetting();
        savedata.GetSetting(set);
		leftf=set.lefthand;
		
		preleft=leftf;
		prepreleft=leftf;
		
		if(!textf){
			transform.position=new Vector3(PreviewLabs.PlayerPrefs.GetFloat("guipos"+gameObject.name+".x",transform.position.x),
			PreviewLabs.PlayerPrefs.GetFloat("guipos"+gameObject.name+".y",transform.position.y),
			transform.position.z);
		}else{
			// The text follows the magic button's saved position plus a fixed offset, with
			// built-in defaults when nothing is saved.
			transform.position=new Vector3(PreviewLabs.PlayerPrefs.GetFloat("guiposmagicbutton.x",0.9437103f)+0.0287475f,
			PreviewLabs.PlayerPrefs.GetFloat("guiposmagicbutton.y",0.4972591f)+0.0972557f,
			transform.position.z);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void LateUpdate () {
		
		// After this, prepreleft holds temleft from two frames back and preleft from the last
		// frame.
		prepreleft=preleft;
		preleft=GameSetting.temleft;
		
	}
}
