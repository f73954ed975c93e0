/*
 * Spawns effects for a rodis enemy. Ready places readyeffect four units up along this object's up
 * axis. Crash drops bomb six units above rod's current target, offset one unit toward this object,
 * and needs rod.target set.
 */
using UnityEngine;

public class rodisunique : MonoBehaviour
{
		public GameObject readyeffect;
		public GameObject bomb;
		public rodis rod;

		public GameObject target;

		// Use this for initialization
		void Start ()
		{
	
		}

		void Ready ()
		{
				Instantiate (readyeffect, transform.position + transform.up * 4, Quaternion.identity);
		}

		void Crash ()
		{

				target = rod.target;
				Instantiate (bomb, target.transform.position + transform.up * 6 + Vector3.Normalize (transform.position - target.transform.position), Quaternion.identity);
		
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}
}
