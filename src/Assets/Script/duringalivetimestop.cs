using UnityEngine;

public class duringalivetimestop : MonoBehaviour {

	public bool deadandunlockpause=true;
	// Use this for initialization
	void Start () {
		
		
		
	}
	
	void OnDestroy () {
		
		if(deadandunlockpause){
			helper.Play();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// The pause is reasserted every frame. It lifts only on destroy, and only with
		// deadandunlockpause.
		helper.Pause();
		
	
	}
}
