/*
 * Each frame this texture's scale eases toward 0.729 by 0.5 and its alpha fades from 0.5 toward
 * zero. Once it is nearly invisible, it spawns inst, destroys the title menu clones found by name,
 * and then destroys itself.
 */
using UnityEngine;

public class loadgame1 : MonoBehaviour {

	void Start()
	{
		gui = GetComponent<GUITexture>();
	}

	// Update is called once per frame
	void Update()
	{
		transform.localScale = new Vector3(Mathf.SmoothStep(transform.localScale.x, 0.729f, 0.15f), 
										   Mathf.SmoothStep(transform.localScale.y, 0.5f, 0.15f),
										   3);
		alpha = Mathf.SmoothStep(alpha, 0, 0.15f);
		gui.color = new Color(0.5f, 0.5f, 0.5f, alpha);

		// With a fixed t of 0.15, each frame closes about 6% of the gap, so 0.5 becomes about 0.47
		// and the cutoff arrives after about 63 frames.
		if(alpha < 0.01f)
		{
			Instantiate(inst);
			Destroy(GameObject.Find("loadgame(Clone)"));
			Destroy(GameObject.Find("newgame(Clone)"));
			Destroy(GameObject.Find("speed(Clone)"));
			Destroy(GameObject.Find("credit(Clone)"));
			Destroy(GameObject.Find("config(Clone)"));
			Destroy(GameObject.Find("extra(Clone)"));
			Destroy(gameObject);
		}
	}

	public GameObject inst;
	public GameObject[] deletetarget;
	GUITexture gui;
	float alpha = 0.5f;
}
