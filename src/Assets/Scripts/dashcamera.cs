using UnityEngine;

//プレイヤーカメラ　移動中・接地・ダッシュのフラグ
public class dashcamera : MonoBehaviour {
	public bool movef;//移動中(charaが入れる)
	public bool grounded;//接地
	public bool dashf;//ダッシュ中
	private CharacterController cc;

	// Use this for initialization
	void Start () {
		cc = GameObject.Find("Player").GetComponent<CharacterController>();
	}
	
	// Update is called once per frame
	void Update () {
		grounded = cc.isGrounded;
	}
}
