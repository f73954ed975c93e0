/*
 * Runs the ammo shop screen. Each frame it refreshes the labels from the `player` component's
 * owned magazines and money. It reads the first touch to pick one of three ammo types and adjust a
 * purchase count. The buy button only works when a type is picked, the count is non-zero and the
 * player can afford it. A type's price per round is its index plus one, matching the 1G/2G/3G
 * shown in the labels.
 */
using UnityEngine;

public class bulletbuy : MonoBehaviour {

	GUITexture kei;
	GUITexture ju;
	GUITexture san;
	
	GUIText keit;
	GUIText jut;
	GUIText sant;

	/// <summary>
	/// Picked ammo type: -1 means none, and 0, 1 or 2 index `pl.ownedmag`. The value plus one is
	/// the price per round, so -1 makes every shown total 0 G.
	/// </summary>
	int nowchoise = -1;

	GUIText buynum;
	GUIText ownmoney;
	GUIText buyvalue;
	GUITexture plus;
	GUITexture buyb;
	GUITexture plus10;
	GUITexture minus;
	GUITexture minus10;

	player pl;

	int buyammonum;

	Color black;
	Color white;
	Color truewhite;
	Color red;
	Color trueblack;
	
	// Use this for initialization
	void Start () {

		trueblack = new Color(0.0f,0.0f,0.0f);
		red = new Color (0.8f, 0.0f, 0.0f);

		buyb = GameObject.Find ("bullet_buy").GetComponent<GUITexture> ();
		ownmoney = GameObject.Find ("buy_ownvalue").GetComponent<GUIText>();
		buyvalue = GameObject.Find ("buy_value").GetComponent<GUIText> ();
		buynum = GameObject.Find ("buynum").GetComponent<GUIText> ();
		pl = GameObject.Find ("Player").GetComponent<player> ();

		black = new Color (0.05859375f, 0.05859375f, 0.05859375f, 0.5f);
		white = new Color (0.5f,0.5f,0.5f,0.5f);
		truewhite = new Color (1.0f,1.0f,1.0f,1.0f);

		kei = GameObject.Find ("rotensell_kei").GetComponent<GUITexture>();
		ju = GameObject.Find ("rotensell_ju").GetComponent<GUITexture>();
		san = GameObject.Find ("rotensell_san").GetComponent<GUITexture>();
		keit = GameObject.Find ("keidan").GetComponent<GUIText>();
		jut = GameObject.Find ("judan").GetComponent<GUIText> ();
		sant = GameObject.Find ("sandan").GetComponent<GUIText>();

		plus = GameObject.Find ("buy_plus").GetComponent<GUITexture>();
		plus10 = GameObject.Find ("buy_plus10").GetComponent<GUITexture>();
		minus = GameObject.Find ("buy_minus").GetComponent<GUITexture>();
		minus10 = GameObject.Find ("buy_minus10").GetComponent<GUITexture>();
		
	
	}
	
	// Update is called once per frame
	void Update () {

		// Rewritten every frame, so counts bought on this screen show up on the next frame.
		keit.text = ("軽弾  1G  所持 x" + pl.ownedmag [0].ToString ());
		jut.text = ("重弾  2G  所持 x" + pl.ownedmag [1].ToString ());
		sant.text = ("散弾  3G  所持 x" + pl.ownedmag [2].ToString ());
		
		buynum.text = buyammonum.ToString ();
		ownmoney.text = pl.money.ToString();
		// Example: with type 1 picked and `buyammonum` 5, the total reads 5*(1+1) = 10 G.
		buyvalue.text = (buyammonum*(nowchoise+1)).ToString()+" G";
		buyvalue.color = trueblack;

		// All three checks must pass for the button to brighten and accept a tap. A non-zero count
		// with no type picked is never reached, because every selection change resets the count to
		// 0.
		if (nowchoise != -1 && buyammonum*(nowchoise+1) <= pl.money && buyammonum != 0) {
			buyb.color = new Color (0.5f,0.5f,0.5f,0.5f);
			if (Input.touchCount > 0) {
			
				Touch t;
				t = Input.GetTouch (0);

				// The purchase fires on the touch's Ended phase, then clears the count so one tap
				// buys once.
				if(buyb.HitTest (t.position) && t.phase == TouchPhase.Ended){
					
					pl.ownedmag [nowchoise] += buyammonum;
					pl.money -= buyammonum*(nowchoise+1);
					buyammonum = 0;
					GetComponent<AudioSource>().Play();
				}
			}
		} else {
			buyb.color = new Color (0.2f,0.2f,0.2f,0.4f);
			// The total turns red only when it is unaffordable, not when the button is dimmed for
			// a missing type or a zero count.
			if(buyammonum*(nowchoise+1) > pl.money)
				buyvalue.color = red;
		}

		if (Input.touchCount > 0) {

			// The loop runs just once, so only the first touch steers the count and selection
			// buttons.
			for (int i = 0; i<1; i++) {
			
				Touch t;
				t = Input.GetTouch (i);

				//buynum
				if(nowchoise != -1){
					if (plus.HitTest (t.position) && t.phase == TouchPhase.Ended) {
						buyammonum++;
					}
					
					if (plus10.HitTest (t.position) && t.phase == TouchPhase.Ended) {
						buyammonum += 10;
					}
					
					if (minus.HitTest (t.position) && t.phase == TouchPhase.Ended) {
						buyammonum--;
						if (buyammonum < 0) {
							buyammonum = 0;
						}
					}
					
					if (minus10.HitTest (t.position) && t.phase == TouchPhase.Ended) {
						buyammonum -= 10;
						if (buyammonum < 0) {
							buyammonum = 0;
						}
					}
				}

				// Selection reacts on Began, unlike the count and buy buttons, which react on
				// Ended. Tapping the picked type again deselects it. The three branches are
				// exclusive, so one touch changes one type per frame.
				if(kei.HitTest(t.position) && t.phase == TouchPhase.Began){
					if(nowchoise != 0){
						nowchoise = 0;
						kei.color = white;
						keit.color = trueblack;
						ju.color = black;
						jut.color = truewhite;
						san.color = black;
						sant.color = truewhite;
					}
					else{
						kei.color = black;
						keit.color = truewhite;
						nowchoise = -1;
					}
					buyammonum = 0;
				}
				else if(ju.HitTest(t.position) && t.phase == TouchPhase.Began){
					if(nowchoise != 1){
						nowchoise = 1;
						ju.color = white;
						jut.color = trueblack;
						kei.color = black;
						keit.color = truewhite;
						san.color = black;
						sant.color = truewhite;
					}
					else{
						ju.color = black;
						jut.color = truewhite;
						nowchoise = -1;
					}
					buyammonum = 0;
				}
				else if(san.HitTest(t.position) && t.phase == TouchPhase.Began){
					if(nowchoise != 2){
						nowchoise = 2;
						san.color = white;
						sant.color = trueblack;
						kei.color = black;
						keit.color = truewhite;
						ju.color = black;
						jut.color = truewhite;
					}
					else{
						san.color = black;
						sant.color = truewhite;
						nowchoise = -1;
					}
					buyammonum = 0;
				}
				


			}
				
		}
	}
}
