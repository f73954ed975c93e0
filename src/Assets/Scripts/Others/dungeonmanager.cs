/*
 * Tracks the enemies tagged DUNGEONENEMY. On the first Update it raises each to the level stored
 * as dung_lv and refills its HP. After that it counts the survivors into count every frame, and
 * once none remain it spawns clear and destroys itself, so the clear happens once.
 */
using UnityEngine;
using PreviewLabs;

public class dungeonmanager : MonoBehaviour {

    private GameObject[] enemy;
    public GameObject clear;

    private bool levelsetf;
    public int count;

    bool clearedf = true;//ifのキャッシュ

	// Use this for initialization
	void Start () {
	    enemy = GameObject.FindGameObjectsWithTag("DUNGEONENEMY");
        count = enemy.Length;
	}
	
	// Update is called once per frame
	void Update () {
        if (!levelsetf)
        {
            foreach (GameObject go in enemy)
            {
                if (go != null)
                {
                    chara se = go.GetComponent<chara>();
                    int lv = PreviewLabs.PlayerPrefs.GetInt("dung_lv");
                    lv -= se.lv;
                    // Levels up by the gap: dung_lv 10 and an enemy at lv 7 give three LevelUp
                    // calls; a stored level at or below the enemy's gives none.
                    for (int i = 0; i < lv; i++)
                    {
                        se.LevelUp();
                    }
                    se.nowhp = se.maxhp;
                }
            }
            levelsetf = true;
        }
        count = 0;
        foreach (GameObject go in enemy)
        {
            // Destroyed enemies compare equal to null in Unity, so only living ones are counted.
            if (go != null)
            {
                clearedf = false;
                count++;
            }
        }

        if (clearedf)
        {
            Instantiate(clear);
            Destroy(gameObject);
        }
        clearedf = true;
	}	
}
