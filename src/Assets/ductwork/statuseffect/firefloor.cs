/*
 * Burns each chara whose attribute differs from hostatt while it stays in the trigger. Roughly
 * once a second FixedUpdate opens a one-step window and clears hit, so OnTriggerStay damages each
 * such chara once per window; after firetime the object destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

//床の火　hostatt以外の属性のキャラが立っていると毎秒ダメージ、しばらくしたら消える
public class firefloor : MonoBehaviour {
	public int hostatt;//出した側の属性
	public float firetime = 6f;//燃えている時間
	public int damage = 15;//1秒ごとのダメージ
	float time = 0;
	float span = 0;
	bool hitf = false;
	List<chara> hit = new List<chara>();//この1秒で焼いたキャラ

	void OnTriggerStay(Collider other){
		if(hitf){
			chara ch = other.gameObject.GetComponent<chara>();
			if(ch!=null && ch.attribute!=hostatt && hit.IndexOf(ch)==-1){
				hit.Add(ch);
				ch.damaged(damage,transform.position,null,false);
			}
		}
	}
	
	// 物理と同じ刻みで数える（OnTriggerStayの前に毎秒の窓を開け、次の刻みで閉じる）
	void FixedUpdate () {
		hitf = false;
		time += Time.deltaTime;
		span += Time.deltaTime;
		if(span>=1f){
			span = 0;
			hitf = true;
			hit.Clear();
		}
		if(time>=firetime){
			Destroy(gameObject);
		}
	}
}
