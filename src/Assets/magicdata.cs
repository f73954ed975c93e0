/*
 * Loads the magic table from data/magic once and keeps it across scenes; each space-separated line
 * gives seven MDATA fields. player stops its passive check at the first row whose getcp is too
 * high.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class magicdata : MonoBehaviour {
	public List<MDATA> data;
	
	// Use this for initialization
	void Start () {
		data = new List<MDATA>();
		DontDestroyOnLoad(this.gameObject);
		
		TextAsset csv = (TextAsset)Resources.Load("data/magic", typeof(TextAsset));
		StringReader reader = new StringReader(csv.text);
		while( reader.Peek() > -1 ){
			string[] line = reader.ReadLine().Split(' ');
			data.Add(new MDATA(line[0],line[1],line[2],line[3],line[4],line[5],line[6]));
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
