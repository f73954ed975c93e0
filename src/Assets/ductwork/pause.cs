/*
 * Opens the `inv_manager` menu prefab when this GUI button is touched. This happens only while
 * pausing is allowed, time is running, the character is alive and, outside the city, the hand's
 * magic is ready and no reload is in progress.
 */
using UnityEngine;

public class pause : MonoBehaviour {

	public bool forcity;
	GameObject menu;
	magicuse mu;
	reload rl;
	player pl;
	chara cl;
	void Start () {
		// In city mode the hand components are never looked up. The `forcity ||` tests below
		// short-circuit so that `mu` and `rl` are not read there.
		if(!forcity){
			rl = GameObject.Find ("hand").GetComponent<reload>();
			mu = GameObject.Find ("hand").GetComponent<magicuse>();
		}
		cl = GameObject.Find ("Player").GetComponent<chara>();
		pl = GameObject.Find ("Player").GetComponent<player> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (pl.canpause) {
			if (Time.timeScale > 0.01f) {
				if (forcity || mu.ready) {
					if (cl.nowhp > 0) {
						if (forcity || !rl.nowreloadf) {
							for (int i = 0; i< Input.touchCount; i++) {
								
								//タッチ取得
								Touch t = Input.GetTouch (i);
								
								//タッチ開始でボタンに当たっているかどうか
								if (t.phase == TouchPhase.Began) {
									// Every touch that begins on the button in the same frame
									// creates its own menu instance.
									if (GetComponent<GUITexture> ().HitTest (t.position)) {
										menu = Instantiate (Resources.Load ("prehab/ui/inv_manager")) as GameObject;
									
									}
								}
							
							}
						}
					}

				}
			}
		}
	}
}
