/*
 * One owned stack of an item or weapon. CompareTo orders by sortkey, then by num, and sorts null
 * before any stack.
 */
using UnityEngine;

public class miscowndata : System.IComparable{
	public int num;
	public int dataindex;
	public int sortkey;

	//銃の強化
	public int lv_fire;
	public int lv_reload;
	public int lv_speed;
	public int lv_mag;

	public int CompareTo(System.Object obj){
		if(obj == null) return 1;

		if(this.sortkey != ((miscowndata)obj).sortkey){
			return this.sortkey.CompareTo(((miscowndata)obj).sortkey);
		}else{
			return this.num.CompareTo(((miscowndata)obj).num);
		}
	}
}
