using UnityEngine;

public class navtest : MonoBehaviour {
	

	public Transform target;

	private NavMeshAgent n;


	// Use this for initialization
	void Start () {
	
		n = GetComponent<NavMeshAgent>();

		NavMeshHit myNavHit;

		// Snaps to the nearest NavMesh point within 500 units on area mask 1. The agent is enabled
		// only when one is found.
		if(NavMesh.SamplePosition(transform.position , out myNavHit , 500 , 1)){
			transform.position = myNavHit.position;
			if(n!=null){
				n.enabled = true;
			}
			
		}

	}
	
	// Update is called once per frame
	void Update () {
	
		// Re-targets every frame to follow a moving target.
		n.SetDestination(target.position);
	}
}
