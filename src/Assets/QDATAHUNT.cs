/*
 * Defines quest records: questdata is a plain field holder, and QDATAHUNT is one quest row built
 * from twelve text fields, used by the hunt, collect and defend tables alike.
 */
using UnityEngine;

public class questdata  {
	public string name;
	public string target;
	public int num;
	public int reward;
	public float securetime;
	public short kind;
}

public class QDATAHUNT  {
	public QDATAHUNT(){}

	/// <summary>
	/// Numeric columns go through short.Parse or int.Parse, so a non-numeric column throws and the
	/// row is not built.
	/// </summary>
	public QDATAHUNT(string kind,
	            string lv,string pro,
	       string questname,string targetname,string targetnum,string reward,string regionname,string prefabpath,string scene,string hostname,string explane)
	{
		this.kind = short.Parse(kind);
		this.enemylv = int.Parse(lv);
		this.unlockprogress = int.Parse(pro);
		this.questname = questname;
		this.targetname = targetname;
		this.targetnum = int.Parse(targetnum);
		this.reward = int.Parse(reward);
		this.regionname = regionname;
		this.prefabpath = prefabpath;
		this.scene = scene;
		this.hostname = hostname;
		this.explane = explane;
	}

	//固有1 == 地上捕獲, 2== 地上防衛, 3== 地上回収
	//固有空中...20番台＊を予約
	public short kind;
	public string questname;
	public string targetname;
	/// <summary>
	/// player treats a targetnum of 0 as quest completion for every kind except 1.
	/// </summary>
	public int targetnum;
	public int reward;
	public int unlockprogress;
	public string regionname;
	public string prefabpath;
	public string scene;
	public int enemylv;//出現体の固有レベル÷3した数値が主人公のレベルと等しいことを推奨
	public string hostname;
	public string explane;
}
