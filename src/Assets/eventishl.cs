/*
 * Receives animation calls for one character. Each trigger sets its Animator bool and starts
 * SetFalse, which clears all five bools after 0.1 seconds, so each flag is a brief pulse; Footstep
 * spawns the ashioto prefab at the character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class eventishl : MonoBehaviour {
	public GameObject ashioto;
	Animator anim;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	public void Footstep(){
		Instantiate(ashioto,this.transform.position,Quaternion.identity);
	}

	/// <summary>
	/// Because every flag is cleared, a trigger fired within 0.1 seconds of an earlier one is
	/// cleared by the earlier coroutine.
	/// </summary>
	IEnumerator SetFalse(){
		yield return new WaitForSeconds(0.1f);
		anim.SetBool("wait",false);
		anim.SetBool("wait2",false);
		anim.SetBool("walk",false);
		anim.SetBool("attention",false);
		anim.SetBool("dodge",false);
	}

	//===========================================
	public void Dodge(){
		anim.SetBool("dodge",true);
		StartCoroutine("SetFalse");
	}
	public void Wait(){
		anim.SetBool("wait",true);
		StartCoroutine("SetFalse");
	}
	public void Wait2(){
		anim.SetBool("wait2",true);
		StartCoroutine("SetFalse");
	}
	public void Walk(){
		anim.SetBool("walk",true);
		StartCoroutine("SetFalse");
	}
	public void Attention(){
		anim.SetBool("attention",true);
		StartCoroutine("SetFalse");
	}



	// Update is called once per frame
	void Update () {
	
	}
}
