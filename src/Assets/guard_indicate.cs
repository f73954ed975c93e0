/*
 * Shows this texture at half alpha only while the Player's chara component has movef false;
 * otherwise hides it.
 */
using UnityEngine;

public class guard_indicate : MonoBehaviour {

	void Start () {
		pc = GameObject.Find("Player").GetComponent<chara>();
	}
	
	void Update () {
		if(pc.movef == true){
			GetComponent<GUITexture>().color = new Color(1, 1, 1, 0);
		}else{
			GetComponent<GUITexture>().color = new Color(1, 1, 1, 0.5f);
		}
	}

	chara pc;
}
