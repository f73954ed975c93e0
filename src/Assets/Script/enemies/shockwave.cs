/*
 * Hurts each chara whose attribute differs from the user's chara just once, for the user's pw plus
 * basedamage (pw 15 gives 35), and destroys itself after lifetime seconds. The hit list is what
 * stops repeat damage.
 */
using UnityEngine;
using System.Collections.Generic;

//衝撃波　userと違う属性のキャラに1回ずつダメージ、しばらくしたら消える
public class shockwave : MonoBehaviour {
	public GameObject user;//出したキャラ
	public int basedamage = 20;//userの攻撃力に足すダメージ
	public float lifetime = 0.5f;//消えるまでの時間
	List<chara> hit = new List<chara>();
	float time = 0;

	void OnTriggerEnter(Collider other){
		chara ch = other.gameObject.GetComponent<chara>();
		chara uc = user.GetComponent<chara>();
		if(ch!=null && ch.attribute!=uc.attribute && hit.IndexOf(ch)==-1){
			hit.Add(ch);
			ch.damaged(uc.pw+basedamage,transform.position,user,true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		if(time>=lifetime){
			Destroy(gameObject);
		}
	}
}
