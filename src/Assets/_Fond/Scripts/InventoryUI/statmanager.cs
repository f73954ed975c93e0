/*
 * Fills the status screen's texts once in Start from the player's chara and player components.
 * Update is empty, so the values shown don't refresh while the screen stays open.
 */
using UnityEngine;

public class statmanager : MonoBehaviour {
	GameObject lv;
	GameObject maxhp;
	GameObject nowhp;
	GameObject atk;
	GameObject def;
	GameObject nowexp;
	GameObject maxexp;
	GameObject money;
	GameObject w1;
	GameObject w2;
	player pp;
	chara ch;
	void Start () {
		ch = GameObject.Find("Player").GetComponent<chara>();
		pp = GameObject.Find("Player").GetComponent<player>();
		lv = transform.FindChild("stat_lv").gameObject;
		maxhp = transform.FindChild("stat_maxhp").gameObject;
		nowhp = transform.FindChild("stat_nowhp").gameObject;
		atk = transform.FindChild("stat_atk").gameObject;
		def = transform.FindChild("stat_def").gameObject;
		nowexp = transform.FindChild("stat_exp").gameObject;
		maxexp = transform.FindChild("stat_expmax").gameObject;
		money = transform.FindChild("stat_money").gameObject;
		w1 = transform.FindChild("stat_w1").gameObject;
		w2 = transform.FindChild("stat_w2").gameObject;
		lv.GetComponent<GUIText>().text = "Lv: "+ch.lv;
		maxhp.GetComponent<GUIText>().text = ch.maxhp.ToString();
		nowhp.GetComponent<GUIText>().text = ch.nowhp.ToString()+"/";
		atk.GetComponent<GUIText>().text = ch.pw.ToString();
		def.GetComponent<GUIText>().text = ch.df.ToString();
		nowexp.GetComponent<GUIText>().text = pp.exp.ToString()+"/";
		maxexp.GetComponent<GUIText>().text = pp.maxexp.ToString();
		money.GetComponent<GUIText>().text = pp.money.ToString();
		// Weapon names are looked up through each owned weapon's dataindex into weapondata.
		w1.GetComponent<GUIText>().text = GameObject.Find("ALL_weapondata").GetComponent<weapondata>().data[pp.weapon[pp.nowequip].dataindex].name;
		// A subequip of -1 means no second weapon, so a fixed text is shown instead of indexing
		// pp.weapon.
		if(pp.subequip!=-1){
			w2.GetComponent<GUIText>().text = GameObject.Find("ALL_weapondata").GetComponent<weapondata>().data[pp.weapon[pp.subequip].dataindex].name;
		}else{
			w2.GetComponent<GUIText>().text = "なし";	
		}
			
	}

	void Update () {
	
	}
}
