/*
 * Sets nowhp to 0 on any object carrying player that enters the trigger; that object must also
 * have chara. Each physics step it scrolls the main texture, moving x at half the speed of y.
 */
using UnityEngine;

public class yogan : MonoBehaviour
{
		private float move;

		void Start ()
		{
	
		}

		void OnTriggerEnter (Collider coll)
		{

				player play = coll.gameObject.GetComponent<player> ();
				if (play != null) {
						coll.gameObject.GetComponent<chara> ().nowhp = 0;
				}


		}

		void FixedUpdate ()
		{
				gameObject.GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (move / 2, move));
				move = move + 0.001f;
		}

	
}
