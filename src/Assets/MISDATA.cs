/*
 * Holds one misc item row, parsing kind and cost as integers from text.
 */
using UnityEngine;

public class MISDATA{
	public MISDATA(string kind,string name, string cost,string explane)
	{
		this.kind = int.Parse(kind);
		this.name = name;
		this.cost = int.Parse (cost);
		this.explain = explane;
	}

	public int kind;
	public int cost;
	public string name;
	public string explain;
}
