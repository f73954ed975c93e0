/*
 * Watches this object's chara. Once HP falls to percent of max, it either spawns inst and removes
 * this object or, when inst is unset, loads nextscene.
 */
using UnityEngine;

public class referhpandevent : MonoBehaviour {

    private chara ca;
    public float percent = 0.5f;
    public GameObject inst;
    public string nextscene;

	// Use this for initialization
	void Start () {
        ca = GetComponent<chara>();
	}
	
	// Update is called once per frame
	void Update () {
        // The float cast avoids integer division: 40 of 100 HP gives 0.4, which meets the default
        // 0.5.
        if ((float)ca.nowhp / ca.maxhp <= percent)
        {
            if (inst != null)
            {
                Instantiate(inst);
                Destroy(gameObject);
            }
            else
            {
                GameObject.Find("ALL_loadlevel").GetComponent<loadstage>().LoadLevel(nextscene, true);
            }
        }
	}
}
