/*
 * Once BeginMove is called, moves this object toward target each frame, covering 30% of the
 * remaining gap.
 */
using UnityEngine;

public class focus : MonoBehaviour
{
		public Transform target;
		private bool movef;


		public void BeginMove ()
		{
				movef = true;
		}

		void Update ()
		{
				if (movef == true) {
						transform.position = Vector3.Slerp (transform.position, target.position, 0.3f);
				}
		}
}
