using UnityEngine;

//画面を暗くしたら
public class colorendand : MonoBehaviour 
{
    public float speed = 0.01f;
    public GameObject next;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Alpha moves toward 0.5 by speed per frame; at 0.01 a start of 0 takes 50 frames.
        GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, Mathf.MoveTowards(GetComponent<GUITexture>().color.a, 0.5f, speed));
        // Checks just under 0.5 to absorb float error, then enables next and removes only this
        // script.
        if (GetComponent<GUITexture>().color.a > 0.499f)
        {
            next.SetActive(true);
            Destroy(this);
        }
	}
}
