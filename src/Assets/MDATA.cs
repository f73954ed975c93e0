/*
 * Holds one magic row. The constructor takes fields in file order (passive, prefab path, name,
 * icon, explanation, MP cost, required CP) and parses the three numbers with int.Parse.
 */
using UnityEngine;

public class MDATA{
	public MDATA(string passive,string prefabpath, string name,string iconpath,string explane,string consumemp,string getcp)
	{
		this.passive = int.Parse(passive);
		this.prefabpath = prefabpath;
		this.name = name;
		this.iconpath = iconpath;
		this.explanation = explane;
		this.consumemp = int.Parse (consumemp);
		this.getcp = int.Parse (getcp);
	}
	
	public string prefabpath
	{
		set;get;
	}
	
	public string name
	{
		set;get;
	}
	
	public string iconpath
	{
		set;get;
	}
	
	public string explanation
	{
		set;get;
	}

	public int consumemp;
	public int getcp;
	public int passive;
}
