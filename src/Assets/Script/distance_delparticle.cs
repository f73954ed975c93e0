/*
 * Stops the particle system while the Player is at least dist away and plays it otherwise,
 * checking every 20 frames; the random starting count spreads the checks of many instances across
 * frames.
 */
using UnityEngine;

public class distance_delparticle : MonoBehaviour {
	
	public float dist=70;
	private GameObject pl;
	private int count;

	// Use this for initialization
	void Start () {
		
		count=Random.Range(0,20);
		pl=GameObject.Find("Player");
		
	}
	
	// Update is called once per frame
	void Update () {
	
		count++;
		
		if(count>=20){
			
			if(Vector3.SqrMagnitude(pl.transform.position-transform.position)>=dist*dist){
				
				GetComponent<ParticleSystem>().Stop();
				
			}else{
				
				GetComponent<ParticleSystem>().Play();
			}

			count=0;
		}
		
	}
}
