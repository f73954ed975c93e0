using UnityEngine;

public class distance_delparticle : MonoBehaviour {
	
	public float dist=70;
	private GameObject pl;
	private int i;

	// Use this for initialization
	void Start () {
		
		i=Random.Range(0,20);
		pl=GameObject.Find("Player");
		
	}
	
	// Update is called once per frame
	void Update () {
	
		i++;
		
		if(i>=20){
			
			if(Vector3.SqrMagnitude(pl.transform.position-transform.position)>=dist*dist){
				
				GetComponent<ParticleSystem>().Stop();
				
			}else{
				
				GetComponent<ParticleSystem>().Play();
			}

			i=0;
		}
		
	}
}
