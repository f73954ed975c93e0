/*
 * Keeps the player's progress and inventory and persists it through savedata to slot 10 and the
 * current slot. Start sets defaults, loads a save, summons passive magic allowed by equipped card
 * CP and replays level-ups; a startup instance only writes defaults to slot 10 and destroys
 * itself. Update counts play time, plays the death sequence once, signals quest completion and
 * regenerates MP outside the city.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;//新たに入れた奴

public class player : MonoBehaviour {
	public bool canpause = true;//ポーズできるかどうか

	public List <int> huntsubdoneindex;//固有系地上捕獲系クエスト　サブクエ完了フラグ
	public List <int> collsubdoneindex;//固有系地上回収系クエスト　サブクエ完了フラグ
	public List <int> defsubdoneindex;//地上防衛系クエスト　サブクエ完了フラグ
	public short qstkind;//クエストの種類(固有系地上捕獲なのか防衛なのか固有空中なのか・・・)
	public int questindex;//受託中のクエスト配列の要素番号
	public bool lastquestfailed;
	public GameObject gameover;
	public string title;
	public bool forstartup;
	public int[] ownedmag;//空き弾数
	public float allplaytime;//ゲーム開始からのトータルプレイ時間
	public List<int> ownedcard;//所持カードの配列番号
	public int cardnum;//所持カード数
	/// <summary>
	/// Each entry is an index into ownedcard, or -1 for an empty slot; there are four slots.
	/// </summary>
	public int[] equipcardindex;
	public bool lastFT;
	public List <int> visitedarea;//訪れたことがあるシーン
	public Transform targetareapoint;
	public bool nowquestf;
	public QDATAHUNT qstdata;
	public List<miscowndata> item;//アイテムスロット===============
	public int lastsearchgoal;
	private magicdata magicd;//魔法データ参照
	private carddata cardd;//カードデータ参照
	public bool forcity;//街にいるかどうか
	public int mainprogress;//メインクエストの進行度
	public BitArray subevent;//サブイベントの完了フラグ
	public int[] shortcutmagic;//ショートカットでクイックスロットに設定されている魔法の配列番号
	public int choisemagic;//魔法スロットで選択中の魔法の配列番号
	private GameObject hand;

	public int nowequip;//いま装備しているスロット番号
	public int subequip = -1;//省エネ弾
	public List<miscowndata> weapon;//銃の所持数
	public int nowfury;//いまの怒り値
	public int exp;//いまの経験値
	public int maxexp;//必要経験値量
	public int maxst = 100;//最大行動力
	public int nowst = 100;//いまの行動力100マンタン
	public int maxmp = 3;//最大魔力
	public int nowmp = 3;//いま魔力
	public int money;//いまの所持金

	private log lo;
	private chara cl;
	private Animator am;
	private asight asi;
	private GameObject playercam;
	private float magictime;
	private bool firstdie;
	
	public void SetQuestData(QDATAHUNT q,int index){
		questindex = index;//受託クエスト配列の何番目を受けたか
		qstkind = q.kind;//クエストの系統
		qstdata = q;//q番目のクエスト配列
	}

	//カードゲット
	public void GetCard(int index){
		ownedcard.Add(index);
		cardnum++;
	}

	//所持カードの要素番号を指定して破棄
	public void RemoveCard(int ownindex){
		// RemoveAt shifts later cards one place earlier, so equipped indexes above the removed one
		// drop by one: with cards 3 and 1 equipped, removing 2 gives 2 and 1.
		for(int i=0;i<4;i++){
			if(equipcardindex[i]>ownindex){
				equipcardindex[i]--;
			}
		}

		ownedcard.RemoveAt(ownindex);
		cardnum--;
	}

	//アイテムのアイテムデータ参照番号を指定して検索し、要素番号を返却 所持してなければ-1
	public int ItemSearch(int index){
		for(int i=0;i<item.Count;i++){
			if(index == item[i].dataindex){
				return i;
			}
		}
		return -1;
	}

	public void SearchTargetArea(int goal){
		map_form m = GameObject.Find("ALL_mapdata").GetComponent<map_form>();
		int targetnumber = m.search(Application.loadedLevelName,goal);
		lastsearchgoal = goal;
		// targetareaf becomes false only when search returns exactly 1.
		if(targetnumber != 1){
			targetareaf = true;
		}else{
			targetareaf = false;
		}
	}

	public bool targetareaf = true;

	void OnDestroy(){
		// Saves only once main progress is past 1, and never for a startup instance.
		if(!forstartup && mainprogress > 1){
			savedata.Save(10,this,cl);
			savedata.Save(savedata.nowsaveslot,this,cl);
		}
	}

	/// <summary>
	/// Unlike the lifecycle saves, this saves regardless of mainprogress and sets the END flag
	/// first; it does not flush.
	/// </summary>
	public void DoSave(){
		PreviewLabs.PlayerPrefs.SetBool("END",true);

		savedata.Save(10,this,cl);
		savedata.Save(savedata.nowsaveslot,this,cl);
	}

	void OnApplicationPause(bool pause){
		if(!forstartup){
			if (pause) {
				if(mainprogress >1){
					// On pause only the current slot is written, and it is flushed at once.
					savedata.Save(savedata.nowsaveslot,this,cl);
					PreviewLabs.PlayerPrefs.Flush();
				}
			}
		}
	}

	void OnApplicationQuit(){
		if(!forstartup && mainprogress >1){
			savedata.Save(savedata.nowsaveslot,this,cl);
			PreviewLabs.PlayerPrefs.Flush();
		}
	}

	//経験値を取得する。
	public void GetExp(int expamount){
		exp += expamount;
		// The loop re-reads maxexp each pass, so one gain can give several levels: with maxexp 10
		// unchanged, exp 5 plus 27 yields three level-ups with 2 left over.
		while(maxexp <= exp){
			exp -= maxexp;
			lo.Add("レベルアップ　"+cl.lv+"→"+(cl.lv+1));
			GetComponent<chara>().LevelUp();
		}
	}

	public int forfirst_loadslot = -1;

	//アイテムをゲットする。
	public void GetItem(int index,int num){
		lo.Add(GameObject.Find("ALL_miscdata").GetComponent<miscdata>().data[index].name+"を"+num+"個獲得");
		// An existing stack with the same dataindex absorbs the amount; otherwise a new stack
		// takes its sortkey from the misc kind.
		for(int i=0;i<item.Count;i++){
			if(item[i].dataindex == index){
				item[i].num += num;
				return;
			}
		}
		//無い場合は追加//
		item.Add(new miscowndata());
		item[item.Count - 1].dataindex = index;
		item[item.Count - 1].num = num;
		item[item.Count - 1].sortkey = GameObject.Find("ALL_miscdata").GetComponent<miscdata>().data[index].kind;
	}

	//魔力取得
	public void GetMag(int keinum,int heavynum,int shotnum){
		if (keinum > 0) {
			lo.Add("軽弾を"+keinum+"発獲得");
		}
		if (heavynum > 0) {
			lo.Add("重弾を"+heavynum+"発獲得");
		}
		if (shotnum > 0) {
			lo.Add("散弾を"+shotnum+"発獲得");
		}
		// Log lines appear only for positive amounts, but every amount is added, including
		// negatives.
		ownedmag[0] += keinum;
		ownedmag[1] += heavynum;
		ownedmag[2] += shotnum;
	}


	//所持してるアイテムを指定数減らす
	public void RemoveItem(int index,int num){
		for(int i=0;i<item.Count;i++){
			if(item[i].dataindex == index){
				item[i].num-=num;
				// A stack that falls to zero or below is removed; an index that is not owned is
				// ignored.
				if(item[i].num <= 0){
					item.RemoveAt(i);
				}
				return;
			}
		}
	}

	// Use this for initialization
	void Start () {
		targetareaf = true;//最初は必ずtauするように
		huntsubdoneindex = new List<int>();
		collsubdoneindex = new List<int>();
		defsubdoneindex = new List<int>();
		visitedarea = new List<int>();
		playercam = GameObject.Find("playercamera");

		cl = GetComponent<chara>();
		weapon = new List<miscowndata>();
		item = new List<miscowndata>();
		subevent = new BitArray(30);

		cardd = GameObject.Find("ALL_carddata").GetComponent<carddata>();
		magicd = GameObject.Find("ALL_magicdata").GetComponent<magicdata>();
		shortcutmagic = new int[4];
		shortcutmagic[0] = 0;//ホーミング弾
		shortcutmagic[1] = -1;
		shortcutmagic[2] = -1;
		shortcutmagic[3] = -1;

		cardnum = 0;

		//数字は魔法スロットindex
		//-1なら空
		equipcardindex = new int[4];
		equipcardindex[0] = -1;
		equipcardindex[1] = -1;
		equipcardindex[2] = -1;
		equipcardindex[3] = -1;
		for(int i =0;i<cardnum;i++){
		}
		//0とりあえず持たせる
		ownedmag = new int[3];
		ownedmag[0] = 200;
		ownedmag[1] = 300;
		ownedmag[2] = 40;
		item.Add(new miscowndata());
		item[0].dataindex = 4;
		item[0].num = 1;
		item[0].sortkey = 1;
		weapon.Add(new miscowndata());
		weapon[0].num = 15;
		weapon[0].dataindex = 0;
		weapon[0].lv_fire = 0;
		weapon[0].lv_reload = 0;
		weapon[0].lv_mag = 0;
		weapon[0].lv_speed = 0;

		allplaytime = 0;
		nowequip = 0;
		subequip = -1;

		// A startup instance writes these defaults to slot 10. Destroy takes effect after the
		// current frame, so the rest of Start still runs.
		if(forstartup){
			savedata.Save(10,this,GetComponent<chara>());
			Destroy(gameObject);
		}

		if(forfirst_loadslot != -1){
			// lasttimeload picks the current save slot over forfirst_loadslot and clears quest
			// state; it is reset after either load.
			if(!savedata.lasttimeload){
				savedata.Load(forfirst_loadslot,this,GetComponent<chara>());
			}else{
				savedata.Load(savedata.nowsaveslot,this,GetComponent<chara>());
				nowquestf = false;
				lastquestfailed = false;
			}
			savedata.lasttimeload = false;
		}else{
			savedata.Load(savedata.nowsaveslot,this,GetComponent<chara>());
		}

		//=====================================================================
		//セーブデータロード
		//つけたカードを元にパッシブを判定
		int num = 0;
		// num sums the cp of the equipped cards, looking each one up through ownedcard into the
		// card table.
		for(int a=0;a<4;a++){
			if(equipcardindex[a] != -1){
				num += cardd.data[ownedcard[equipcardindex[a]]].cp;//装着中のカードの値を加算
			}
		}

		//パッシブ魔法があれば発動
		if(!forstartup){
			for(int i=0;magicd.data.Count > i;i++){
				//CP足りてるかチェック・・・OKなら
				if(magicd.data[i].getcp <= num){
					if(magicd.data[i].passive == 1){
						Instantiate(Resources.Load(magicd.data[i].prefabpath));
					}
				}else{
					//CP不足
					break;
				}
			}
		}
		//=====================================================================

		chara castatas = GetComponent<chara>();
		// Stats are rebuilt by calling LevelUp once per level above 1 (three times for level 4);
		// lv is then written back so it ends at the loaded value.
		int loadedlv = castatas.lv;
		if(castatas.pl == null){
			castatas.pl = this;
		}
		for(int i=1;i<loadedlv;i++){
			castatas.LevelUp();
		}
		castatas.lv = loadedlv;

		// These lookups are skipped in the city and at startup; Update touches am only when
		// forcity is false.
		if (!forstartup && !forcity) {
			lo = GameObject.Find("log").GetComponent<log> ();
			asi = GameObject.Find ("handcamera").GetComponent<asight> ();
			hand = GameObject.Find ("hand");
			am = hand.GetComponent<Animator> ();
			am.SetInteger ("weaponindex", weapon [nowequip].dataindex);
		}

		//まだ未訪問なら追加
		if(!forstartup && visitedarea.IndexOf(Application.loadedLevel) == -1 && !nowquestf){
			visitedarea.Add(Application.loadedLevel);
		}
	}
	
	// Update is called once per frame
	void Update () {
		//=====================================================================
		lastFT = false;

		allplaytime += Time.deltaTime;
		if(cl.nowhp == 0){
			// firstdie makes the death animation and the game over prefab fire once; the camera
			// then slides toward its parent origin at 0.05 units per frame.
			if(!firstdie){
				asi.dief = true;//死んだときもアニメーションを有効に
				firstdie = true;
				am.SetBool("die",true);
				Instantiate(gameover);
			}

			//アニメーションをして終了
			//消滅アニメーション
			playercam.transform.localPosition = Vector3.MoveTowards(playercam.transform.localPosition,new Vector3(0,0,0),0.05f);
		}
		//討伐・回収の目標数を達成したら仕事完了
		if(nowquestf && qstkind!=1 && qstdata.targetnum==0){
			new GameObject("questend").AddComponent<questdatatolog>();
		}

		//=====================================================================
		if(!forcity){

			am.SetInteger("weaponindex",weapon[nowequip].dataindex);
			// MP regenerates one point per 10 seconds spent below maxmp. The timer resets when MP
			// is full, so refilling from 1 of 3 MP takes 20 seconds.
			if(nowmp < maxmp){
				magictime += Time.deltaTime;
				if(magictime >= 10){
					nowmp+=1;
					magictime = 0;
				}
			}else{
				magictime = 0;
			}
		}
	}
}
