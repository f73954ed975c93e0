/*
 * Animation receiver with two pulsed Animator bools, slide and die. SetFalse resets each one 0.1
 * seconds after it is set, and Footstep spawns the ashioto prefab at the current position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class eventrodis : MonoBehaviour {
	public GameObject ashioto;
	Animator anim;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	public void Footstep(){
		Instantiate(ashioto,this.transform.position,Quaternion.identity);
	}

	IEnumerator SetFalse(){
		yield return new WaitForSeconds(0.1f);
		anim.SetBool("slide",false);
		anim.SetBool("die",false);
	}

	//===========================================
	public void Slide(){
		anim.SetBool("slide",true);
		StartCoroutine("SetFalse");
	}

	public void Die(){
		anim.SetBool("die",true);
		StartCoroutine("SetFalse");
	}





	// Update is called once per frame
	void Update () {
	
	}
}
