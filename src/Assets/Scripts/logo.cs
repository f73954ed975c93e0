/*
 * Fades the texture in toward half alpha and holds it there for two seconds or until any touch. It
 * then fades out and loads the scene named in scene.
 */
using UnityEngine;

public class logo : MonoBehaviour {
	
	void Start()
	{
		GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);	
	}
	
	// Update is called once per frame
	void Update()
	{
		GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, Mathf.SmoothStep(GetComponent<GUITexture>().color.a, target, 0.22f));
		
		if(GetComponent<GUITexture>().color.a > 0.499f)
		{
			count += Time.deltaTime;
			if(Input.touchCount > 0)
				count = 2;
			if(count >= 2)
				target = 0;
		}
		if(GetComponent<GUITexture>().color.a < 0.001f)
		{
			Application.LoadLevel(scene);
		}
	}
	
	public string scene;
	public GUIText text;
	float count;
	float target = 0.5f;
}
