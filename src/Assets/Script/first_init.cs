using UnityEngine;

public class first_init : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		// Clears the first-game flag after the first launch.
		if(PreviewLabs.PlayerPrefs.GetBool("FIRST_GAME",true)){
			PreviewLabs.PlayerPrefs.SetBool("FIRST_GAME",false);
		}
		
		GameSetting set=new GameSetting();
        savedata.GetSetting(set);

        // Applies the saved quality level.
        QualitySettings.SetQualityLevel(set.quality);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
