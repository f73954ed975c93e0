using UnityEngine;

//手元カメラ　サイトモードでtargetfovまでズーム
public class asight : MonoBehaviour {
	public bool dief;//死んだ
	public bool getstable = true;//照準が落ち着いている
	public bool sightmode;//サイトモード
	public float targetfov;//サイトモードの視野角
	private Camera cam;
	private float normalfov;

	// Use this for initialization
	void Start () {
		cam = GetComponent<Camera>();
		normalfov = cam.fieldOfView;
	}
	
	// Update is called once per frame
	void Update () {
		if(sightmode){
			cam.fieldOfView = Mathf.SmoothStep(cam.fieldOfView,targetfov,0.3f);
		}else{
			cam.fieldOfView = Mathf.SmoothStep(cam.fieldOfView,normalfov,0.3f);
		}
	}
}
