using UnityEngine;

public class instbyprogress : MonoBehaviour {

	public GameObject[] inst;
	// Use this for initialization
	void Start () {
		
		// Prefab is indexed by saved progress; a null entry spawns nothing.
		if(inst[savedata.GetProgress(10)]!=null){
			Instantiate(inst[savedata.GetProgress(10)]);
		}
		
		Destroy(gameObject);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
