/*
 * A Began touch on the sight button toggles sight mode. Each frame the camera's field of view
 * eases toward targetfov in sight mode, or back to the view it had at Start.
 */
using UnityEngine;

//手元カメラ　サイトボタンでサイトモードの入り切り、サイトモードでtargetfovまでズーム
public class asight : MonoBehaviour {
	public bool dief;//死んだ
	public bool getstable = true;//照準が落ち着いている
	public bool sightmode;//サイトモード
	public float targetfov;//サイトモードの視野角
	private Camera cam;
	private float normalfov;
	private GUITexture sightbutton;

	// Use this for initialization
	void Start () {
		cam = GetComponent<Camera>();
		normalfov = cam.fieldOfView;
		sightbutton = GameObject.Find("sight").GetComponent<GUITexture>();
	}
	
	// Update is called once per frame
	void Update () {
		for(int i=0;i<Input.touchCount;i++){
			Touch t = Input.GetTouch(i);
			if(t.phase==TouchPhase.Began && sightbutton.HitTest(t.position)){
				sightmode = !sightmode;
			}
		}
		if(sightmode){
			// SmoothStep with 0.3 covers 21.6% of the remaining gap each frame, so going from 60
			// toward 30 gives 53.52 after one frame. The speed depends on the frame rate.
			cam.fieldOfView = Mathf.SmoothStep(cam.fieldOfView,targetfov,0.3f);
		}else{
			cam.fieldOfView = Mathf.SmoothStep(cam.fieldOfView,normalfov,0.3f);
		}
	}
}
