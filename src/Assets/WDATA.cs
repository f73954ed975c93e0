/*
 * Holds one weapon row built from eighteen text fields: price, base stats, a second set of stats
 * suffixed u, graphics and text, ammo type and four material values.
 */
using UnityEngine;
using System.Globalization;

public class WDATA{
	public WDATA(string nn,string dd,string ss,string mm,string rr,string ddu,string ssu,string mmu,string rru,	//基礎数値

	             string prefabpath, string name,string iconpath,string explane,string magtype,	//武器グラとか
	             string 素材１,string 素材２,string 素材３,string 素材４)
	{
		// sozai must be allocated first because the last four parameters fill its slots 0 to 3.
		this.sozai = new int[4];
		this.cost = int.Parse(nn);
		this.damage = int.Parse(dd);
		// Floats are parsed with the invariant culture, so a value like 0.5 reads the same on
		// devices whose locale uses a decimal comma.
		this.speed = float.Parse (ss, CultureInfo.InvariantCulture);
		this.magcapa = int.Parse (mm);
		this.reloadtime = float.Parse (rr, CultureInfo.InvariantCulture);

		this.damageu = int.Parse(ddu);
		this.speedu = float.Parse (ssu, CultureInfo.InvariantCulture);
		this.magcapau = int.Parse (mmu);
		this.reloadtimeu = float.Parse (rru, CultureInfo.InvariantCulture);//多すぎ

		this.prefabpath = prefabpath;
		this.name = name;
		this.iconpath = iconpath;
		this.explanation = explane;
		this.magtype = int.Parse (magtype);
		this.sozai[0] = int.Parse (素材１);
		this.sozai[1] = int.Parse (素材２);
		this.sozai[2] = int.Parse (素材３);
		this.sozai[3] = int.Parse (素材４);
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

	//銃自体の価格
	public int cost;

	//強化前の数値
	public int damage;
	public float speed;
	public int magcapa;
	public float reloadtime;

	//流動する数値のオリジナル
	public int damageu;
	public float speedu;
	public int magcapau;
	public float reloadtimeu;
	

	public int magtype;//弾の種類
	public int[] sozai;
}
