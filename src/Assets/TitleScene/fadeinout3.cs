/*
 * Once the "deserted2" fadeinout2 reports ready, this prompt fades in, and a touch then sets end,
 * which the other title faders read to start fading out. When its own alpha falls to zero it
 * spawns the six menu prefabs and destroys itself.
 */
using UnityEngine;

public class fadeinout3 : MonoBehaviour {

	public float fadespeed;
	public GameObject credit;
	public GameObject extra;
	public GameObject speed;
	public GameObject newgame;
	public GameObject loadgame;
	public GameObject config;
	public AudioSource audioSource;
	public AudioClip adc;
	public bool end;

	public GUITexture tex;
	public float alpha;
	private GameObject deserted2;
	// Use this for initialization
	void Start () {

		tex = this.gameObject.GetComponent<GUITexture>();
		tex.color =  new Color(0.5f , 0.5f , 0.5f , alpha); 
		deserted2 = GameObject.Find("deserted2");

		audioSource = this.gameObject.GetComponent<AudioSource>();
        audioSource.clip = adc;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(deserted2.GetComponent<fadeinout2>().ready&&!end){
			if(alpha < 0.5){
			alpha += 0.05f;
		}
		else{
			alpha = 0.5f;

			// Touches are checked only after alpha has reached 0.5, so taps during the fade-in are
			// ignored.
			if(Input.touchCount>0){
				end = true;
                audioSource.Play();
			}

		}
		}

		if(end){
			alpha -= 0.01f;

			if(alpha <= 0){
				alpha = 0;
				// The newgame clone spawned here is the "newgame(Clone)" object that loadgame
				// looks up.
				Instantiate(config);
                Instantiate(extra);
                Instantiate(credit);
				Instantiate(speed);
				Instantiate(this.newgame);
				Instantiate(this.loadgame);


			

				Destroy(this.gameObject);
			}

		}

		tex.color =  new Color(0.5f , 0.5f , 0.5f , alpha); 

		

	}
}
