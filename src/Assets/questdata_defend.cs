/*
 * Loads the defence quest table from data/questdefend once and keeps it across scene loads. Each
 * line must hold twelve space-separated fields in QDATAHUNT constructor order, starting with the
 * kind code.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class questdata_defend : MonoBehaviour {
	public List<QDATAHUNT> data;
	
	// Use this for initialization
	void Start () {
		data = new List<QDATAHUNT>();
		DontDestroyOnLoad(this.gameObject);
		
		TextAsset csv = (TextAsset)Resources.Load("data/questdefend", typeof(TextAsset));
		StringReader reader = new StringReader(csv.text);
		while( reader.Peek() > -1 ){
			string[] line = reader.ReadLine().Split(' ');
			data.Add(new QDATAHUNT(line[0],line[1],line[2],line[3],line[4],line[5],line[6],line[7],line[8],line[9],line[10],line[11]));
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
