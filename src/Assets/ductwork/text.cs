/*
 * Add loads a text resource line by line, turning '_' into a line break, and shows the first line.
 * After that, each frame with an ended touch moves on by one line, and passing the last line
 * destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

//会話をGUITextに1行ずつ出す　タッチで次へ、最後まで行ったら消える
public class text : MonoBehaviour {
	List<string> lines;
	int now;
	GUIText gt;

	//Resourcesのpathの会話を出す '_'は改行
	public void Add(string path){
		lines = new List<string>();
		TextAsset fi = (TextAsset)Resources.Load(path, typeof(TextAsset));
		StringReader reader = new StringReader(fi.text);
		while( reader.Peek() > -1 ){
			lines.Add(reader.ReadLine().Replace("_","\n"));
		}
		gt = GetComponent<GUIText>();
		now = 0;
		gt.text = lines[now];
	}
	
	// Update is called once per frame
	void Update () {
		for(int i=0;i<Input.touchCount;i++){
			if(Input.GetTouch(i).phase==TouchPhase.Ended){
				now++;
				if(now>=lines.Count){
					Destroy(gameObject);
				}else{
					gt.text = lines[now];
				}
				// The break makes several touches ending in the same frame advance only one line.
				break;
			}
		}
	}
}
