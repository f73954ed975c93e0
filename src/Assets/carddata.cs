/*
 * Loads the card table from the resource data/card once and keeps it across scene loads. Each line
 * is split on single spaces into five CDATA fields, so no field can contain a space.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class carddata : MonoBehaviour {
	public List<CDATA> data;

	// Use this for initialization
	void Start () {
		data = new List<CDATA>();
		DontDestroyOnLoad(this.gameObject);

		TextAsset csv = (TextAsset)Resources.Load("data/card", typeof(TextAsset));
		StringReader reader = new StringReader(csv.text);
		while( reader.Peek() > -1 ){
			string[] line = reader.ReadLine().Split(' ');
			data.Add(new CDATA(line[0],line[1],line[2],line[3],line[4]));
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
