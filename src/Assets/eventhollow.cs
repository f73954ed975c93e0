/*
 * Receives animation calls for one character. Each trigger method sets its Animator bool and
 * starts SetFalse, which clears all four bools 0.1 seconds later, so every flag acts as a brief
 * pulse; swing plays the attached sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class eventhollow : MonoBehaviour {
	Animator anim;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	public void swing(){
		GetComponent<AudioSource>().Play();
	}

	IEnumerator SetFalse(){
		yield return new WaitForSeconds(0.1f);
		anim.SetBool("wait",false);
		anim.SetBool("attack",false);
		anim.SetBool("move",false);
		anim.SetBool("move_b",false);
	}

	public void Wait(){
		anim.SetBool("wait",true);
		StartCoroutine("SetFalse");
	}
	public void Attack(){
		anim.SetBool("attack",true);
		StartCoroutine("SetFalse");
	}
	public void Walk(){
		anim.SetBool("move",true);
		StartCoroutine("SetFalse");
	}
	public void Move_b(){
		anim.SetBool("move_b",true);
		StartCoroutine("SetFalse");
	}



	// Update is called once per frame
	void Update () {
	
	}
}
