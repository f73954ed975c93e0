/*
 * Spawns attack objects and plays sounds and particles for an enemy. Each spawned object is
 * parented under this transform. end clears nowaction on isb, so that script can pick its next
 * action.
 */
using UnityEngine;

public class black_unique : MonoBehaviour
{


		public GameObject stompattackball;
		public GameObject dashattackball;
		public ParticleSystem ps;
		public ishl_black isb;
		public AudioSource ads;
		public AudioSource ads_dash;
		private GameObject atb;
		private Vector3 pos;


		private bool firstf;

		void stomp ()
		{
				// The prefab's own position is read before reparenting and reused as
				// localPosition, so it becomes an offset from this object.
				atb = (GameObject)Instantiate (stompattackball);
				pos = atb.transform.position;
				atb.transform.parent = transform;
				atb.transform.localPosition = pos;
				ps.Play ();
				ads.Play ();





		}

		void end ()
		{

				isb.nowaction = false;

		
		}


		void playdashsound ()
		{

				ads_dash.Play ();
				// firstf keeps this to one dash attack object per dash until stopdashsound resets
				// it.
				if (firstf == false) {
						atb = (GameObject)Instantiate (dashattackball);
						pos = atb.transform.position;
						atb.transform.parent = transform;
						atb.transform.localPosition = pos;

						firstf = true;
				}
	
		}

		void stopdashsound ()
		{
				firstf = false;
				ads_dash.Stop ();

		}

		void Start ()
		{


		}

		void Update ()
		{
	
		}
}
