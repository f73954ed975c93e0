/*
 * Holds one card row: name, icon paths, and rank and cp parsed from text with int.Parse, which
 * throws on non-integer input.
 */
using UnityEngine;

public class CDATA{
	public CDATA(string name, string rank, string iconpath,string detailicon,string cp)
	{
		this.rank = int.Parse(rank);
		this.name = name;
		this.iconpath = iconpath;
		this.detailiconpath = detailicon;
		this.cp = int.Parse (cp);
	}

	public string name
	{
		set;get;
	}

	public string iconpath
	{
		set;get;
	}

	public string detailiconpath
	{
		set;get;
	}

	public int cp;
	public int rank;
}
