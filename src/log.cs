using UnityEngine;

/// <summary>
/// Shows at most four lines, top to bottom, each removed after stacktime seconds.
/// </summary>
public class log : MonoBehaviour
{
    public GameObject logdraw;
    public GameObject logback;
    float[] count;
    const int zmax=320;
    GameObject[] prelog;
    public float stacktime=4f;
    int stacknum =0;

	// Use this for initialization
	void Start ()
    {
        count=new float[4];
        prelog = new GameObject[4];
	}

    public void Add(string addm)
    {
        if (stacknum < 4)
        {
            // Slot y is 0.795 - 0.035 * slot. For example, slot 2 sits at 0.725.
            prelog[stacknum] = Instantiate(logdraw, new Vector3(0.09f, 0.795f - 0.035f * stacknum, zmax), Quaternion.identity) as GameObject;
            prelog[stacknum].GetComponent<GUIText>().text = addm;
            count[stacknum] = 0;
            stacknum++;
        }
        else
        {
            // When all four slots are full, the oldest line is dropped, the rest move up one, and
            // the new line takes slot 3.
            Destroy(prelog[0]);
            for (int i = 0; i < 3; i++)
            {
                prelog[i] = prelog[i + 1];
                count[i] = count[i + 1];
                prelog[i].transform.position = new Vector3(0.09f, 0.795f - 0.035f*i, zmax);
            }
            prelog[3] = Instantiate(logdraw, new Vector3(0.09f, 0.795f - 0.035f*3, zmax), Quaternion.identity) as GameObject;
            prelog[3].GetComponent<GUIText>().text = addm;
            count[3] = 0;
        }
    }

	// Update is called once per frame
	void Update ()
    {
        if (stacknum > 0)
        {
            // The background eases toward alpha 0.5 while any line shows, and toward 0 when none
            // do.
            logback.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, Mathf.SmoothStep(logback.GetComponent<GUITexture>().color.a, 0.5f, 0.3f));
        }
        else
        {
            logback.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, Mathf.SmoothStep(logback.GetComponent<GUITexture>().color.a, 0f, 0.3f));
        }
        for (int i = 0; i < stacknum; i++)
        {
            count[i] += Time.deltaTime;
            if (count[i] > stacktime)
            {
                Destroy(prelog[i]);
                // The last slot keeps a duplicate reference, but it lies past stacknum after the
                // decrement and is not read.
                for (int j = i; j < stacknum-1; j++)
                {
                    count[j] = count[j + 1];
                    prelog[j] = prelog[j + 1];
                    prelog[j].transform.position = new Vector3(0.09f, 0.795f - 0.035f * j, zmax);
                }
                // Re-checks this slot, which now holds the line shifted into it.
                i--;
                stacknum--;
            }
        }
	}
}
