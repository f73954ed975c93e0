/*
 * Fades a GUITexture card in from zero, or starts it at 0.5 with prewarmf, and holds it for
 * drawtime. Unless neverendf is set, it then fades the card out and destroys it. With sizechangef,
 * the x scale eases toward targetsize and then toward returnsize. While held, the card may spawn
 * middleinstant and request middlenextscene from the ALL_loadlevel loadstage. updatef picks Update
 * or FixedUpdate to run the same steps. Destruction at zero alpha triggers OnDestroy, which spawns
 * nextinstant or loads nextscene.
 */
using UnityEngine;

public class picturefade : MonoBehaviour {
		
	/// <summary>
	/// Set on quit so that OnDestroy, which also runs during shutdown, spawns nothing and loads no
	/// scene.
	/// </summary>
	void OnApplicationQuit()
	{
		isQuitting = true;
	}

	void OnDestroy()
	{
		if(isQuitting == false)
		{
			// nextinstant takes precedence; nextscene is used only when no prefab is assigned and
			// the string is non-empty.
			if(nextinstant != null)
			{
				Instantiate(nextinstant);
			}else if(nextscene != string.Empty)
			{
				GameObject.Find("ALL_loadlevel").GetComponent<loadstage>().LoadLevel(nextscene, true);
			}
		}
	}

	// Use this for initialization
	void Start()
	{
		GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
		if(prewarmf == true)
		{
			GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if(updatef == true)
		{
			// MoveTowards steps alpha by speed per call without overshooting. For example, at 0.22
			// from zero the steps are 0.22, 0.44, 0.5.
			GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, Mathf.MoveTowards(GetComponent<GUITexture>().color.a, target, speed));
			if(sizechangef == true)
			{
				transform.localScale = new Vector3(Mathf.SmoothStep(transform.localScale.x, targetsize, 0.12f), transform.localScale.y, transform.localScale.z);
			}
			
			if(GetComponent<GUITexture>().color.a > 0.499f)
			{
				// On this path the hold timer grows a fixed 0.06 per frame, so drawtime counts
				// frames rather than seconds. The FixedUpdate path adds Time.deltaTime instead.
				count += 0.06f;

				// With middlefirstf, middleinstant appears once count passes middlefirsttime.
				// midinstf limits it to one spawn, and the drawtime check spawns it if it has not
				// appeared yet.
				if(count >= middlefirsttime && middlefirstf == true && midinstf == false && middlef == true && middleinstant != null)
				{
					Instantiate(middleinstant);
					midinstf = true;
				}
				if(skipf == true && Input.touchCount > 0)
					count = drawtime;
				if(count >= drawtime)
				{
					if(midinstf == false && middlef == true && middleinstant != null)
					{
						Instantiate(middleinstant);
						midinstf = true;
					}
					if(middlef == true && middlenextscene != string.Empty)
					{
						GameObject.Find("ALL_loadlevel").GetComponent<loadstage>().LoadLevel(middlenextscene, true);
						// Cleared so the mid scene is requested only once rather than on every
						// later held frame.
						middlenextscene = string.Empty;
					}
					if(neverendf == false)
					{
						target = 0;
						targetsize = returnsize;
					}
				}
			}
			if(GetComponent<GUITexture>().color.a < 0.001f)
			{
				Destroy(gameObject);
			}
		}
	}

	void FixedUpdate()
	{
		if(updatef == false)
		{
			GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, Mathf.MoveTowards(GetComponent<GUITexture>().color.a, target, speed));
			if(sizechangef == true)
			{
				transform.localScale = new Vector3(Mathf.SmoothStep(transform.localScale.x, targetsize, 0.12f), transform.localScale.y, transform.localScale.z);
			}
			
			if(GetComponent<GUITexture>().color.a > 0.499f)
			{
				count += Time.deltaTime;
				
				if(count >= middlefirsttime && middlefirstf == true && midinstf == false && middlef == true && middleinstant != null)
				{
					Instantiate(middleinstant);
					midinstf = true;
				}
				if(skipf == true && Input.touchCount > 0)
					count = drawtime;
				if(count >= drawtime)
				{
					if(midinstf == false && middlef == true && middleinstant != null)
					{
						Instantiate(middleinstant);
						midinstf = true;
					}
					if(middlef == true && middlenextscene != string.Empty)
					{
						GameObject.Find("ALL_loadlevel").GetComponent<loadstage>().LoadLevel(middlenextscene, true);
						middlenextscene = string.Empty;
					}
					if(neverendf == false)
					{
						target = 0;
						targetsize = returnsize;
					}
				}
			}
			if(GetComponent<GUITexture>().color.a < 0.001f)
			{
				Destroy(gameObject);
			}
		}
	}

	public bool sizechangef;
	public bool updatef;
	public bool neverendf;
	public bool prewarmf;
	public bool middlefirstf;
	public bool middlef = true;
	public float middlefirsttime = 1;
	public string middlenextscene = string.Empty;
	public float speed = 0.22f;
	public float drawtime;
	public string nextscene = string.Empty;
	public float target = 0.5f;
	public GameObject middleinstant;
	bool isQuitting;
	public GameObject nextinstant;
	public bool skipf;
	bool midinstf;
	float count;
	float targetsize = 1;
	public float returnsize = 4;
}
