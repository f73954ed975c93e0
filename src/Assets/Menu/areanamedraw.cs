/*
 * Fades a GUITexture label in to half alpha once begintime seconds have passed, holds it for
 * drawtime seconds, then fades it out and destroys its object; Update hides it whenever
 * Time.timeScale is near zero.
 */
using UnityEngine;

public class areanamedraw : MonoBehaviour {

	public float			drawspeed = 0.2f;
	private bool			turnf;
	private float			count;
	public float 			begintime;
	public float			drawtime;
	private float			t;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Time.timeScale<0.01f){
			
			GetComponent<GUITexture>().enabled = false;
		}
		else{
			GetComponent<GUITexture>().enabled = true;

		}
		
	}

	void FixedUpdate(){


		if(count>=begintime){
			if(!turnf){
				GetComponent<GUITexture>().color = new Color(0.5f , 0.5f , 0.5f , Mathf.SmoothStep(GetComponent<GUITexture>().color.a , 0.5f , drawspeed));
			}
			else{

				if(drawtime<=t){
					GetComponent<GUITexture>().color = new Color(0.5f , 0.5f , 0.5f , Mathf.SmoothStep(GetComponent<GUITexture>().color.a , 0f , drawspeed));
				}
				
			}

			// Alpha above 0.499 counts as fully shown, so turnf flips and the hold timer t starts;
			// once t reaches drawtime the fade-out begins, and below 0.001 the object is
			// destroyed.
			if(GetComponent<GUITexture>().color.a>0.499f){
				turnf = true;
				t += Time.deltaTime;
			}
			else if(GetComponent<GUITexture>().color.a<0.001f){
				Destroy(gameObject);
			}
		}

		

		count += Time.deltaTime;
		
	}
}
