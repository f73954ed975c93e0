using UnityEngine;

//timegap秒たったらこのキャラにdamageを与えて自分は消える
public class timetodeath : MonoBehaviour {
	public float timegap;
	public int damage;
	float time = 0;
	
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		if(time>=timegap){
			GetComponent<chara>().damaged(damage,transform.position,null,false);
			Destroy(this);
		}
	}
}
