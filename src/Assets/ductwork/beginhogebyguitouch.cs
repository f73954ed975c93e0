using UnityEngine;

//このGUITextureでタッチが終わったらhogeを出す
public class beginhogebyguitouch : MonoBehaviour {
	public GameObject hoge;

	// Update is called once per frame
	void Update () {
		for(int i=0;i<Input.touchCount;i++){
			Touch t = Input.GetTouch(i);
			if(t.phase==TouchPhase.Ended && GetComponent<GUITexture>().HitTest(t.position)){
				Instantiate(hoge);
				break;
			}
		}
	}
}
