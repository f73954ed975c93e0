/*
 * After 0.3 seconds this button slides toward x 0.3; a single touch that ends over it sets endf on
 * the cloned newgame button, plays its clip and spawns loadgame2.
 */
using UnityEngine;

public class loadgame : MonoBehaviour {

	public bool 		endf;

	public AudioSource audioSource;
	public AudioClip adc;

	public GameObject	loadgame2;

	private GameObject	ng;
	private bool		first;

	private float		timer;

	// Use this for initialization
	void Start () {
	
		audioSource = this.gameObject.GetComponent<AudioSource>();
        audioSource.clip = adc;

	}
	
	// Update is called once per frame
	void Update () {


		timer += Time.deltaTime;
		
		if(timer>0.3f){
			if(!first){
				// The lookup runs once after the delay, gated by first, and is reused for every
				// later tap.
				ng = GameObject.Find("newgame(Clone)");
				first = true;
			}
			transform.position = new Vector3(Mathf.SmoothStep(transform.position.x , 0.3f , 0.2f) , transform.position.y , transform.position.z);

			if(Input.touchCount == 1 && !endf){
				Touch t = Input.GetTouch (0);
				if(t.phase == TouchPhase.Ended){
					if(GetComponent<GUITexture>().HitTest(t.position,Camera.main)){
						ng.GetComponent<newgame>().endf = true;
						audioSource.Play();
						Instantiate(loadgame2);
						 // endf blocks any further taps on this button.
						 endf = true;	
					}
				}
			}
		}
		
	}
}
