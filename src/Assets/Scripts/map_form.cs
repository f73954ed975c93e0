/*
 * Reads data/map in Start, where each line holds a scene index, a scene name and the names of its
 * neighbours, so search works only after Start has run. Search does a breadth-first walk over the
 * neighbour names from the current scene. It returns the number of areas on the shortest path,
 * counting both ends, and points the Player's targetareapoint at the scene object named after the
 * first area to enter.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

//エリアのつながり　目的のエリアまでの道を探す
public class map_form : MonoBehaviour {
	List<int> sceneindex;//エリアのシーン番号
	List<string> scenename;//エリアのシーン名
	List<string[]> next;//となりのエリアのシーン名

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this.gameObject);
		sceneindex = new List<int>();
		scenename = new List<string>();
		next = new List<string[]>();

		//1行 = シーン番号 シーン名 となり1 となり2 ...
		TextAsset csv = (TextAsset)Resources.Load("data/map", typeof(TextAsset));
		StringReader reader = new StringReader(csv.text);
		while( reader.Peek() > -1 ){
			string[] line = reader.ReadLine().Split(' ');
			sceneindex.Add(int.Parse(line[0]));
			scenename.Add(line[1]);
			// The neighbours are the fields after the first two, so a line with only two fields
			// has none.
			string[] n = new string[line.Length-2];
			for(int i=0;i<n.Length;i++){
				n[i] = line[i+2];
			}
			next.Add(n);
		}
	}

	//sceneからシーン番号goalのエリアまでの最短の道のエリア数(もういるなら1、道が無いなら指すものが無いので1)
	//プレイヤーのtargetareapointを次のエリアへの出口に向ける
	public int search(string scene,int goal){
		int start = scenename.IndexOf(scene);
		if(start==-1 || sceneindex[start]==goal){
			return 1;
		}
		int[] from = new int[scenename.Count];
		int[] count = new int[scenename.Count];
		for(int i=0;i<from.Length;i++){
			from[i] = -1;
		}
		from[start] = start;
		// Counting starts at 1 for the current area, so a direct neighbour that is the goal gives
		// 2.
		count[start] = 1;
		Queue<int> q = new Queue<int>();
		q.Enqueue(start);
		while(q.Count>0){
			int now = q.Dequeue();
			for(int i=0;i<next[now].Length;i++){
				int n = scenename.IndexOf(next[now][i]);
				if(from[n]!=-1){
					continue;
				}
				from[n] = now;
				count[n] = count[now]+1;
				if(sceneindex[n]==goal){
					//最初の一歩までさかのぼる
					int step = n;
					// Walks back through from until the parent is the start, which leaves the
					// first area after the start.
					while(from[step]!=start){
						step = from[step];
					}
					GameObject.Find("Player").GetComponent<player>().targetareapoint = GameObject.Find(scenename[step]).transform;
					return count[n];
				}
				q.Enqueue(n);
			}
		}
		// An unreachable goal also gives 1, and targetareapoint is left unchanged.
		return 1;
	}
}
