using UnityEngine;

public class viewcheck : MonoBehaviour
{
    public float distance=100;
    int period;
	SphereCollider sc;
    GameObject pl;
    chara ca;
	// Use this for initialization
	void Start ()
    {
        // A random start phase spreads the checks of many instances across different frames.
        period=Random.Range(0, 30);
		sc=transform.GetComponent<SphereCollider>();
        pl = GameObject.Find("Player");
        ca = transform.parent.GetComponent<chara>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        period++;
        // Every 30 frames, the detection sphere is turned off beyond distance. Within range it is
        // turned back on only if the character has not noticed anything.
        if (period >= 30)
        {
            period = 0;
            if (Vector3.SqrMagnitude(pl.transform.position - transform.position) >= distance*distance)
            {
				sc.enabled = false;
            }
            else
            {
                if (!ca.noticef)
                {
                    sc.enabled = true;
                }
            }
        }
	}
}
