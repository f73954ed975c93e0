using UnityEngine;
using Reaktion;

public class forcejitterzero : MonoBehaviour {

	/// <summary>
	/// Stops positional jitter by zeroing the JitterMotion frequency.
	/// </summary>
	public void Zero () {
		
		GetComponent<JitterMotion>().positionFrequency=0;
		
	}
	// Use this for initialization
	void Start () {
		
		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
