/*
 * Handles usagi's dash and kick. Dash enables sc and pushes imp toward usa's target with strength
 * 200; DashEnd disables sc. Kick plays kickeffect with start alpha 1; KickEnd sets that alpha to 0
 * and stops it.
 */
using UnityEngine;

public class usagi_unique : MonoBehaviour
{



		public ImpactReceiver imp;
		public usagi usa;
		public SphereCollider sc;
		public ParticleSystem kickeffect;

		void Dash ()
		{
				sc.enabled = true;
				if (usa.target != null) {
						imp.AddImpact (usa.target.transform.position - transform.position, 200f, true);
				}
		}

		void DashEnd ()
		{
				sc.enabled = false;
		}

		void Kick ()
		{
				kickeffect.Play ();
				kickeffect.startColor = new Color (kickeffect.startColor.r, kickeffect.startColor.g, kickeffect.startColor.b, 1.0f);
		}

		void KickEnd ()
		{
				kickeffect.startColor = new Color (kickeffect.startColor.r, kickeffect.startColor.g, kickeffect.startColor.b, 0.0f);

				kickeffect.Stop ();

		}

		void Start ()
		{
	
		}

		void Update ()
		{
	
		}
}
