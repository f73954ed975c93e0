using UnityEngine;
using PreviewLabs;

public class dungeonmanager : MonoBehaviour {

    private GameObject[] enemy;
    public GameObject clear;

    private bool f;
    public int count;

    bool archive = true;//ifのキャッシュ

	// Use this for initialization
	void Start () {
	    enemy = GameObject.FindGameObjectsWithTag("DUNGEONENEMY");
        count = enemy.Length;
	}
	
	// Update is called once per frame
	void Update () {
        if (!f)
        {
            foreach (GameObject go in enemy)
            {
                if (go != null)
                {
                    chara se = go.GetComponent<chara>();
                    int lv = PreviewLabs.PlayerPrefs.GetInt("dung_lv");
                    lv -= se.lv;
                    for (int i = 0; i < lv; i++)
                    {
                        se.LevelUp();
                    }
                    se.nowhp = se.maxhp;
                }
            }
            f = true;
        }
        count = 0;
        foreach (GameObject go in enemy)
        {
            if (go != null)
            {
                archive = false;
                count++;
            }
        }

        if (archive)
        {
            Instantiate(clear);
            Destroy(gameObject);
        }
        archive = true;
	}	
}
