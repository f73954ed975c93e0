/*
 * Fades a GUITexture in to half alpha once BeginDraw is called, holds it for drawtime seconds,
 * then fades it out and destroys its object; Update hides it while Time.timeScale is near zero.
 */
using UnityEngine;

public class bossnamedraw : MonoBehaviour {

	private bool			drawf;
	private bool			turnf;

	public float			drawtime;
	private float			t;

	public void BeginDraw () {
	
		drawf = true;
	}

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


		if(drawf){
			if(!turnf){
				// SmoothStep with t 0.2 moves alpha about 10% of the remaining gap per physics
				// step, since the eased factor for 0.2 is 0.104.
				GetComponent<GUITexture>().color = new Color(0.5f , 0.5f , 0.5f , Mathf.SmoothStep(GetComponent<GUITexture>().color.a , 0.5f , 0.2f));
			}
			else{

				if(drawtime<=t){
					GetComponent<GUITexture>().color = new Color(0.5f , 0.5f , 0.5f , Mathf.SmoothStep(GetComponent<GUITexture>().color.a , 0f , 0.2f));
				}
				
			}

			// Reaching 0.499 flips turnf, so later steps fade toward zero once t passes drawtime.
			if(GetComponent<GUITexture>().color.a>0.499f){
				turnf = true;
				t += Time.deltaTime;
			}
			else if(GetComponent<GUITexture>().color.a<0.001f){
				Destroy(gameObject);
			}
		}
		
		
	}
}
