using UnityEngine;

public class sol_gun_eve : MonoBehaviour {
	Animator am;
	// Use this for initialization
	void Start () {
		am=GetComponent<Animator>();
	}
	public void huttobi(){
		am.SetBool("die",true);
		}
	// Update is called once per frame
	void Update () {
	
	}
}
