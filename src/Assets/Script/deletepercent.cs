using UnityEngine;

public class deletepercent : MonoBehaviour {
	
	public float deleteprobability=0.5f;
	// Use this for initialization
	void Start () {
		
		// Float Range is inclusive, so 1 always deletes and 0 can still.
		if(Random.Range(0f,1f)<=deleteprobability){
			Destroy(this.gameObject);
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
