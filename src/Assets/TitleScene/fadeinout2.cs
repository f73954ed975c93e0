/*
 * Waits for the "jpdese" fadeinout to report ready, fades in by 0.01 per frame to half alpha and
 * sets its own ready, then fades out and destroys itself when the "touch" fadeinout3 sets end.
 */
using UnityEngine;

public class fadeinout2 : MonoBehaviour {

	public float fadespeed;
	public bool ready;
	public GUITexture tex;
	public float alpha;
	private fadeinout jpdese;
	private fadeinout3 end;

	// Use this for initialization
	void Start () {

		tex = this.gameObject.GetComponent<GUITexture>();
		tex.color =  new Color(0.5f , 0.5f , 0.5f , alpha); 
		jpdese = GameObject.Find("jpdese").GetComponent<fadeinout>();
		end = GameObject.Find("touch").GetComponent<fadeinout3>();
	}
	
	// Update is called once per frame
	void Update () {
	
		if(jpdese.ready&&!end.end){
			if(alpha < 0.5){
			alpha += 0.01f;
		}
		else{
			alpha = 0.5f;
			ready = true;
		}

		}

		if(end.end){
			alpha -= 0.01f;

			if(alpha <= 0){
				alpha = 0;
				Destroy(this.gameObject);
			}

		}

		tex.color =  new Color(0.5f , 0.5f , 0.5f , alpha); 

		

	}
}
