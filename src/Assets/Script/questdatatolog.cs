/*
 * Writes the current quest's start or completion to the log. On completion it records the quest
 * index in the done list for its kind, adds the reward to money and clears nowquestf; on start it
 * logs the goal for the quest kind. The object removes itself on its first Update.
 */
using UnityEngine;

public class questdatatolog : MonoBehaviour {
public bool beginf;
	// Use this for initialization
	void Start () {
		
		player pl=GameObject.Find("Player").GetComponent<player>();
		
		if(!beginf){
			
			GameObject.Find("log").GetComponent<log>().Add ("仕事 "+pl.qstdata.questname+" 完了");
			
			// IndexOf keeps each quest index at most once per list; a qstkind other than 0, 1 or 2
			// records nothing, but the reward is still paid.
			if(pl.qstkind==0 && pl.huntsubdoneindex.IndexOf(pl.questindex)==-1){
				pl.huntsubdoneindex.Add(pl.questindex);
			}else if(pl.qstkind==1 && pl.defsubdoneindex.IndexOf(pl.questindex)==-1){
				pl.defsubdoneindex.Add(pl.questindex);
			}else if(pl.qstkind==2 && pl.collsubdoneindex.IndexOf(pl.questindex)==-1){
				pl.collsubdoneindex.Add(pl.questindex);
			}
			pl.money+=pl.qstdata.reward;
			
			GameObject.Find("log").GetComponent<log>().Add ("報酬 "+pl.qstdata.reward.ToString()+"G獲得");
			pl.nowquestf=false;
			
		}else{
			
			GameObject.Find("log").GetComponent<log>().Add ("仕事 "+pl.qstdata.questname+" 開始");
			
			// Kind 0 logs a defeat count, kind 1 a defence goal, and any other kind a collection
			// count.
			if(pl.qstdata.kind==0){
				GameObject.Find("log").GetComponent<log>().Add ("目標："+pl.qstdata.targetname+"を"+pl.qstdata.targetnum.ToString()+"体撃破");
			}else if(pl.qstdata.kind==1){
				GameObject.Find("log").GetComponent<log>().Add ("目標：防衛対象の防衛");
			}else{
				GameObject.Find("log").GetComponent<log>().Add ("目標："+pl.qstdata.targetname+"を"+pl.qstdata.targetnum.ToString()+"個回収");
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Start has already run by the first Update, so the log entries are written exactly once.
		Destroy(gameObject);
	
	}
}
