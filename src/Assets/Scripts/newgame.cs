/*
 * Slides this button toward x 0.3 each frame. A single-finger tap that ends over its texture plays
 * adc, spawns newgame2, and sets endf on this object and on the loadgame clone.
 */
using UnityEngine;

public class newgame : MonoBehaviour {

	// Use this for initialization
	void Start()
	{
		audioSource = gameObject.GetComponent<AudioSource>();
		audioSource.clip = adc;
	}
				
	// Update is called once per frame
	void Update()
	{
		// The loadgame clone is looked up once, on the first Update. It must exist by then,
		// because the tap handler uses it.
		if(first == false)
		{
			lg = GameObject.Find("loadgame(Clone)");
			first = true;
		}

		transform.position = new Vector3(Mathf.SmoothStep(transform.position.x, 0.3f, 0.2f), transform.position.y, transform.position.z);

		if(Input.touchCount == 1 && endf == false){
			Touch c = Input.GetTouch(0); 
			if(c.phase == TouchPhase.Ended) {
				if(GetComponent<GUITexture>().HitTest(c.position, Camera.main)){					
					audioSource.Play();
					Instantiate(newgame2);
					endf = true;
					lg.GetComponent<loadgame>().endf = true;
				}
			}
		}
	}

	public bool endf;
	public AudioSource audioSource;
	public AudioClip adc;
	public GameObject newgame2;
	bool first;
	GameObject lg;
}
