/*
 * Every frame, writes the Player object's player component nowmp value into this object's GUIText.
 */
using UnityEngine;

public class getmagiccount : MonoBehaviour {
	
	void Start () {
		pl = GameObject.Find("Player").GetComponent<player>();
	}
	
	void Update () {
		GetComponent<GUIText>().text = pl.nowmp.ToString();
	}
	
	player pl;
}
