/*
 * Every 60 LateUpdate frames, hides child when the Player is at least dist from the child's
 * recorded position and shows it when nearer; once child is destroyed, this object is removed too.
 */
using UnityEngine;

public class distance_disactive : MonoBehaviour {
	
	public float dist=60;
	public GameObject child;
	private GameObject pl;
	private int count;
	private Vector3 childpos;

	// Use this for initialization
	void Start () {
		
		pl=GameObject.Find("Player");
		count=Random.Range(0,60);
		
		childpos=child.transform.position;
	}
	
	// Update is called once per frame
	void LateUpdate () {
	
		count++;
		
		if(child==null){
			Destroy(gameObject);
			return;
		}
		
		if(count>=60){
			
			count=0;
			
			 if(Vector3.SqrMagnitude(childpos-pl.transform.position)>=dist*dist){
				if(child.activeSelf){
					child.SetActive(false);
				}
			}else{
				if(!child.activeSelf){
					child.SetActive(true);
				}
				// childpos is refreshed only while the child is shown, so a hidden child is judged
				// by where it was last seen.
				childpos=child.transform.position;
			}
		}
	
	}
}
