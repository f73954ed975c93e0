/*
 * Loads the misc item table from data/misc once and keeps it across scenes. Each line splits on
 * spaces into kind, name, cost and explanation; player indexes rows by dataindex.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class miscdata : MonoBehaviour {
	public List<MISDATA> data;
	
	// Use this for initialization
	void Start () {
		data = new List<MISDATA>();
		DontDestroyOnLoad(this.gameObject);
		
		TextAsset csv = (TextAsset)Resources.Load("data/misc", typeof(TextAsset));
		StringReader reader = new StringReader(csv.text);
		while( reader.Peek() > -1 ){
			string[] line = reader.ReadLine().Split(' ');
			data.Add(new MISDATA(line[0],line[1],line[2],line[3]));
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
