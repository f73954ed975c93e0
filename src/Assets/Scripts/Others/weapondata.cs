/*
 * Loads weapon stats from the text resource data/weapon into data, one WDATA per line.
 * DontDestroyOnLoad keeps the object alive across scene loads, so GetStatusWithLevel stays
 * callable later.
 */
using UnityEngine;
using System.Collections.Generic;

using System.IO;

public class weapondata : MonoBehaviour {

    public List<WDATA> data;
	
    /// <summary>
    /// kind picks the stat: 0 damage, 1 speed, 2 magcapa, 3 reloadtime. Each is a base value plus
    /// per-level growth times lv, except reload time, which shrinks; any other kind returns 0.
    /// Example: damage 10, damageu 2, lv 3 gives 16.
    /// </summary>
    public float GetStatusWithLevel(int lv, int index, int kind)
    {
        if (kind == 0)
        {
            return data[index].damage + data[index].damageu * lv;
        }
        else if (kind == 1)
        {
            return data[index].speed + data[index].speedu * lv;
        }
        else if (kind == 2)
        {
            return data[index].magcapa + data[index].magcapau * lv;
        }
        else if (kind == 3)
        {
            return data[index].reloadtime - data[index].reloadtimeu * lv;
        }
        else
        {
            return 0;
        }
    }

    // Use this for initialization
    void Start ()
    {
        data = new List<WDATA>();
        DontDestroyOnLoad(gameObject);
        TextAsset textAsset = (TextAsset)Resources.Load("data/weapon",typeof(TextAsset));
        StringReader reader = new StringReader(textAsset.text);

        while (reader.Peek() > -1)
        {
            // Fields are split on single spaces, and the first 18 are passed on. A line with fewer
            // throws IndexOutOfRangeException, and doubled spaces create empty fields.
            string[] lineData = reader.ReadLine().Split(new[] { ' ' });
			data.Add(new WDATA(
                    lineData[0],
                    lineData[1],
                    lineData[2],
                    lineData[3],
                    lineData[4],
                    lineData[5],
                    lineData[6],
                    lineData[7],
                    lineData[8],
                    lineData[9],
                    lineData[10],
                    lineData[11],
                    lineData[12],
                    lineData[13],
                    lineData[14],
                    lineData[15],
                    lineData[16],
                    lineData[17]));
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
