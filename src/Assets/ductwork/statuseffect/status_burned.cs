/*
 * After target is set and Ini is called, this burn moves to the target and deals damage every full
 * second, with no attacker, until burntime has passed, and then removes itself. A target that is
 * not burnable removes it at once.
 */
using UnityEngine;

//やけど　targetを数秒燃やして毎秒ダメージ、終わったら消える
public class status_burned : MonoBehaviour {
	public GameObject target;
	public float burntime = 5f;//燃える時間
	public int damage = 10;//1秒ごとのダメージ
	chara ch;
	float time = 0;
	float span = 0;

	//targetを入れてから呼ぶ
	public void Ini(){
		ch = target.GetComponent<chara>();
		transform.position = target.transform.position;
		//燃えないキャラなら何もしない
		if(!ch.burnable){
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		span += Time.deltaTime;
		if(span>=1f){
			// Setting span back to 0 drops the leftover time, so ticks drift slightly later than
			// whole seconds.
			span = 0;
			ch.damaged(damage,transform.position,null,false);
		}
		if(time>=burntime){
			Destroy(gameObject);
		}
	}
}
