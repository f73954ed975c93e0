/*
 * Runs the pause inventory screen. Start pauses via helper, finds the child textures and hides
 * them all. Each Update first fades in the dark backdrop and slides the white line down, and only
 * after that fades the seven tab buttons in together. Once the tabs reach half alpha, touches pick
 * a tab, which highlights its pushed texture, swaps the prefab loaded from Resources into preleft
 * and plays auds. Touching close sets endf, which fades the tabs out, destroys the open tab,
 * resumes via helper and destroys this object.
 */
using UnityEngine;

public class inv_inputmanager : MonoBehaviour {

	/// <summary>
	/// madoki1 and madoki2 let outside code point preleft at an existing madoki tab clone, so the
	/// next tab switch or closing destroys that clone.
	/// </summary>
	public void madoki1()
	{
		preleft = GameObject.Find("inv_madokitab(Clone)");
	}
	
	public void madoki2()
	{
		preleft = GameObject.Find("inv_madokitab2(Clone)");
	}

	// Use this for initialization
	void Start () {
		// Paired with helper.Play() once the closing fade finishes.
		helper.Pause();
	
		close = transform.FindChild("inv_close").gameObject;

		black = transform.FindChild("inventback").gameObject;
		whiteline = transform.FindChild("whiteline").gameObject;
		
		status = transform.FindChild("inv_status").gameObject;
		weapon = transform.FindChild("inv_weapon").gameObject;
		madoki = transform.FindChild("inv_madoki").gameObject;
		item = transform.FindChild("inv_item").gameObject;
		objective = transform.FindChild("inv_objective").gameObject;
		map = transform.FindChild("inv_map").gameObject;
		option = transform.FindChild("inv_option").gameObject;
		
		status_p = transform.FindChild("inv_status_pushed").gameObject;
		weapon_p = transform.FindChild("inv_weapon_pushed").gameObject;
		madoki_p = transform.FindChild("inv_madoki_pushed").gameObject;
		item_p = transform.FindChild("inv_item_pushed").gameObject;
		objective_p = transform.FindChild("inv_objective_pushed").gameObject;
		map_p = transform.FindChild("inv_map_pushed").gameObject;
		option_p = transform.FindChild("inv_option_pushed").gameObject;
		
		// Everything starts invisible, and the white line starts above the screen at y 1.5;
		// Prepare animates both in.
		black.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
		whiteline.transform.position = new Vector3(whiteline.transform.position.x, 1.5f, whiteline.transform.position.z);
		
		status_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
		weapon_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
		madoki_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
		item_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
		objective_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
		map_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
		option_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
		
		status.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
		weapon.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
		madoki.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
		item.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
		objective.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
		map.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
		option.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
	}
	
	/// <summary>
	/// Runs every frame, including while closing. With SmoothStep at t 0.5, black alpha halves its
	/// gap to 0.65 each frame (0, 0.325, 0.4875, and so on), reaching 0.649 after 10 frames. Only
	/// then does the line ease from 1.5 to 0.5, closing about 35% of the gap per frame, which takes
	/// about 16 frames before switchdrawf turns on.
	/// </summary>
	void Prepare()
	{
		black.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, Mathf.SmoothStep(black.GetComponent<GUITexture>().color.a, 0.65f, 0.5f));
		
		if(black.GetComponent<GUITexture>().color.a >= 0.649f)
		{
			whiteline.transform.position = new Vector3(whiteline.transform.position.x, Mathf.SmoothStep(whiteline.transform.position.y, 0.5f, 0.4f), whiteline.transform.position.z);
			if(whiteline.transform.position.y <= 0.501f)
			{
				switchdrawf = true;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		Prepare();
		if(switchdrawf)
		{
			// In the fade-in phase, only status is eased and the other six copy its alpha, so all
			// tabs stay in step.
			if(drawreadyf == false)
			{
				status.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, Mathf.SmoothStep(status.GetComponent<GUITexture>().color.a, 0.5f, 0.3f));
				weapon.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, status.GetComponent<GUITexture>().color.a);
				madoki.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, status.GetComponent<GUITexture>().color.a);
				item.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, status.GetComponent<GUITexture>().color.a);
				objective.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, status.GetComponent<GUITexture>().color.a);
				map.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, status.GetComponent<GUITexture>().color.a);
				option.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, status.GetComponent<GUITexture>().color.a);
			}else{
				// After the fade-in, alpha is pinned at 0.5 every frame, which also restores the
				// normal texture that the switch below hid on the previous frame.
				if(endf == false)
				{
					status.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					weapon.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					madoki.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					item.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					objective.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					map.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
					option.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				}else{
					// While closing, the same shared fade runs toward zero, driven by status
					// alpha.
					status.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, Mathf.SmoothStep(status.GetComponent<GUITexture>().color.a, 0, 0.3f));
					weapon.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, status.GetComponent<GUITexture>().color.a);
					madoki.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, status.GetComponent<GUITexture>().color.a);
					item.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, status.GetComponent<GUITexture>().color.a);
					objective.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, status.GetComponent<GUITexture>().color.a);
					map.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, status.GetComponent<GUITexture>().color.a);
					option.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, status.GetComponent<GUITexture>().color.a);
				}
			}
			// drawreadyf latches once status alpha passes 0.499 and is never reset.
			if(status.GetComponent<GUITexture>().color.a > 0.499f)
			{
				drawreadyf = true;
			}
			if(endf)
			{
				// The closing fade ends here: the game resumes and the whole inventory is
				// destroyed.
				if(status.GetComponent<GUITexture>().color.a <= 0.001f)
				{
					helper.Play();
					Destroy(gameObject);
				}
			}
			
			// All pushed textures are cleared every frame; the switch below re-shows only the
			// selected one, so at most one highlight is visible.
			status_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
			weapon_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
			madoki_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
			item_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
			objective_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
			map_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
			option_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
			if(drawreadyf && endf == false)
			{
				// The first touch that hits close or a tab ends the scan. Close needs a touch that
				// has ended, while tabs react to any phase, so resting a finger on a tab selects
				// it. Close is tested first, so a touch over both closes the screen.
				for(int i = 0; i < Input.touchCount; i++) {
				    Touch t = Input.GetTouch(i);
				    if(t.phase == TouchPhase.Ended && close.GetComponent<GUITexture>().HitTest(t.position))
				    {
						endf = true;
						break;
					}
					if(status.GetComponent<GUITexture>().HitTest(t.position)){
						nowchoise = 0;
						break;
					}
					if(weapon.GetComponent<GUITexture>().HitTest(t.position)){
						nowchoise = 1;
						break;
					}
					if(madoki.GetComponent<GUITexture>().HitTest(t.position)){
						nowchoise = 2;
						break;
					}
					if(item.GetComponent<GUITexture>().HitTest(t.position)){
						nowchoise = 3;
						break;
					}
					if(objective.GetComponent<GUITexture>().HitTest(t.position)){
						nowchoise = 4;
						break;
					}
					if(map.GetComponent<GUITexture>().HitTest(t.position)){
						nowchoise = 5;
						break;
					}
					if(option.GetComponent<GUITexture>().HitTest(t.position)){
						nowchoise = 6;
						break;
					}
				}
				// Skipped on the frame close is hit, so no tab is rebuilt while closing.
				if(endf == false)
				{
					// nowchoise defaults to 0 and prechoise to -1, so the first ready frame
					// highlights status, builds inv_statustab and plays auds without any touch.
					// Values outside 0 to 6 fall to default and highlight nothing.
					switch(nowchoise)
					{
					case 0:
						status_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						status.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
						// The tab prefab is rebuilt only when the choice changes, and the previous
						// panel held in preleft is destroyed first.
						if(prechoise != nowchoise)
						{
							if(preleft != null){
								Destroy(preleft);
							}
							preleft = Instantiate(Resources.Load("prehab/ui/inv_statustab")) as GameObject;
						}
						break;
					case 1:
						weapon.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
						weapon_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						if(prechoise != nowchoise)
					{
							if(preleft != null){
								Destroy(preleft);
							}
							preleft = Instantiate(Resources.Load("prehab/ui/inv_weapon")) as GameObject;
						}
						break;
					case 2:
						madoki.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
						madoki_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						if(prechoise != nowchoise)
						{
							if(preleft != null){
								Destroy(preleft);
							}
							preleft = Instantiate(Resources.Load("prehab/ui/inv_madokitab")) as GameObject;
						}
						break;
					case 3:
						item.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
						item_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						if(prechoise != nowchoise)
						{
							if(preleft != null){
								Destroy(preleft);
							}
							preleft = Instantiate(Resources.Load("prehab/ui/inv_itemtab")) as GameObject;
						}
						break;
					case 4:
						objective.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
						objective_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						if(prechoise != nowchoise)
						{
							if(preleft != null){
								Destroy(preleft);
							}
							preleft = Instantiate(Resources.Load("prehab/ui/inv_objective")) as GameObject;
						}
						break;
					case 5:
						map.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
						map_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						if(prechoise != nowchoise)
						{
							if(preleft != null){
								Destroy(preleft);
							}
							preleft = Instantiate(Resources.Load("prehab/ui/inv_map")) as GameObject;
						}
						break;
					case 6:
						option.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0);
						option_p.GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
						if(prechoise != nowchoise)
						{
							if(preleft != null){
								Destroy(preleft);
							}
							preleft = Instantiate(Resources.Load("prehab/ui/inv_option")) as GameObject;
						}
						break;
					default:
						break;
					}
				}
				// The click sound plays only on a change of tab, not on repeated touches of the
				// current one.
				if(prechoise != nowchoise)
				{
					auds.Play();
				}
				prechoise = nowchoise;
			}else if(endf == true && preleft != null){
				Destroy(preleft);
			}
		}
	}
	
	GameObject status;
	GameObject weapon;
	GameObject madoki;
	GameObject item;
	GameObject objective;
	GameObject map;
	GameObject option;
	
	GameObject black;
	GameObject whiteline;
	
	GameObject status_p;
	GameObject weapon_p;
	GameObject madoki_p;
	GameObject item_p;
	GameObject objective_p;
	GameObject map_p;
	GameObject option_p;
	
	GameObject close;
	
	bool endf;
	bool drawreadyf;
	bool switchdrawf;
	
	Texture2D pushedtex;
	/// <summary>
	/// Index of the selected tab: 0 status, 1 weapon, 2 madoki, 3 item, 4 objective, 5 map, 6
	/// option.
	/// </summary>
	public int nowchoise;
	/// <summary>
	/// -1 matches no tab, so the first selection counts as a change.
	/// </summary>
	int prechoise = -1;
	public AudioSource auds;
	public GameObject preleft;
}
