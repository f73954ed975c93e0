/*
 * A shot that moves along the normalized dir at speed each frame once SetUp is called. It damages
 * a chara of another attribute on behalf of its owner and then vanishes; any other object it
 * touches also removes it, unless that object is on layer 11.
 */
using UnityEngine;

//砲弾　dirの向きに飛んで、違う属性のキャラに当たったらダメージを与えて消える
public class cannon : MonoBehaviour {
	public float speed = 30f;
	Vector3 dir;
	int attr;
	GameObject own;
	int dmg;

	public void SetUp(Vector3 dir,int attribute,GameObject owner,int damage){
		this.dir = dir.normalized;
		attr = attribute;
		own = owner;
		dmg = damage;
	}

	void OnTriggerEnter(Collider coll){
		chara ca = coll.gameObject.GetComponent<chara>();
		if(ca!=null && ca.attribute!=attr){
			ca.damaged(dmg,transform.position,own,true);
			Destroy(gameObject);
		}else if(ca==null && coll.gameObject.layer!=11){
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += dir*speed*Time.deltaTime;
	}
}
