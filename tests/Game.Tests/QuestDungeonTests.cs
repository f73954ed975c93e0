using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// Quests and dungeons
public class QuestDungeonTests
{
	// the village with the quest board: load scene 6 (tips), data holders, a Player at a main progress
	static player Village(int progress)
	{
		// Starts from an empty stage so nothing from an earlier test remains; the load scene's
		// builder adds the tip and tipback texts.
		Stage.Fresh();
		Host.RegisterScene("loadscene", 6, () => { new GameObject("tip").AddComponent<GUIText>(); new GameObject("tipback").AddComponent<GUIText>(); });
		Host.RegisterScene("dosvil", 7, null);
		Host.Load("dosvil");
		FieldScene.Holders();
		FieldScene.NewGame();
		// The Player is made after the holders and the new game and runs one frame before
		// mainprogress is set, so the progress given here is what the board lists by.
		var pl = FieldScene.Player(Vector3.zero).GetComponent<player>();
		Host.Frame();
		pl.mainprogress = progress;
		return pl;
	}

	// the board's list (a prefab clone, as the board puts it) and the accept button that goes to the quest
	static scroll_vert Board(int listkind)
	{
		// The accept button's prefab carries a movetoquestarea wired to a blank bgmchange object;
		// the list is cloned inside Build, so its object is named huntlist(Clone).
		var bgm = FieldScene.Blank("prehab/bgmchange");
		GameObject go = Host.Prefab("prehab/ui/movetoquest", () => { var g = new GameObject("movetoquest"); g.AddComponent<movetoquestarea>().bgmchange = bgm; return g; });
		GameObject list = Host.Prefab("prehab/ui/huntlist", () => { var g = new GameObject("huntlist"); g.AddComponent<scroll_vert>().listkind = listkind; return g; });
		scroll_vert sv = null;
		Host.Build(() =>
		{
			sv = ((GameObject)Object.Instantiate(list)).GetComponent<scroll_vert>();
			// The jutyu button spawns the movetoquest prefab on touch; the tests expect its
			// beginhogebyguitouch to be enabled only while a quest is chosen.
			GUITexture ok = FieldScene.Button("jutyu", 0.5f, 0.1f);
			ok.gameObject.AddComponent<beginhogebyguitouch>().hoge = go;
			ok.gameObject.AddComponent<forjutyu>();
		});
		Host.Frame();
		return sv;
	}

	// a touch that ends on row k of the list (rows 60 high from y 150, 1280x720)
	static void Row(int k) { Host.Touch(Host.At(640, 720 - (150 + 60 * k + 30), TouchPhase.Ended)); Host.Frame(); }

	/// <summary>
	/// Collects the text of every GUIText in the scene, empty ones included; callers filter out the
	/// empties or search for one line.
	/// </summary>
	static string[] Logs() { return Object.FindObjectsOfType(typeof(GUIText)).Cast<GUIText>().Select(t => t.text).ToArray(); }

	// a quest's target item lying at a point, picked up on touching it
	static void Pickup(string name, Vector3 at)
	{
		// The trigger collider lets the player touch it, and the sound is a blank prefab; the
		// tests expect the object to be destroyed on pickup.
		var g = new GameObject(name);
		g.transform.position = at;
		g.AddComponent<SphereCollider>().isTrigger = true;
		g.AddComponent<gettargetitem>().SE = FieldScene.Blank("prehab/se/getitem");
	}

	/// <summary>
	/// Kind follows the board lists as the tests use them: 0 hunt, 1 defend, 2 collect; every quest
	/// built here has the same name and a reward of 300.
	/// </summary>
	static QDATAHUNT Quest(short kind, string target, int num) { return new QDATAHUNT { kind = kind, questname = "依頼", targetname = target, targetnum = num, reward = 300 }; }

	[Theory]
	[InlineData(0, 1, "hunt_kumo", "クモ退治", "目標：クモを4体撃破", "クモ4体の撃破")]
	[InlineData(1, 0, "defend_basha", "荷馬車の護衛", "目標：防衛対象の防衛", "荷馬車の護衛")]
	[InlineData(2, 0, "coll_yakusou", "薬草集め", "目標：薬草を5個回収", "薬草5個の回収")]
	public void A_quest_chosen_on_the_board_is_taken_and_its_area_loaded_with_its_log(int list, int row, string prefab, string quest, string goal, string check)
	{
		// At progress 2, row 1 of the hunt list is available; the area scene builds its own
		// Player, which the asserts find in place of pl.
		player pl = Village(2);
		Host.RegisterScene("sougen", 8, () => FieldScene.Player(Vector3.zero));
		// The quest prefab holds a startlog child whose questdatatolog, with beginf set, is
		// expected to write the opening log lines once the quest is placed in the area.
		Host.Prefab("quest/" + prefab, () => { var g = new GameObject(prefab); FieldScene.Child("startlog", g, Vector3.zero).AddComponent<questdatatolog>().beginf = true; return g; });
		Board(list);

		// Touch y counts from the bottom: row 1's centre is 150 + 60 + 30 = 240 pixels down, so
		// the touch lands at 720 - 240 = 480. The choice copies the quest into pl.qstdata at once.
		Row(row);
		Assert.Equal(quest, pl.qstdata.questname);
		Host.Frame();
		Assert.True(GameObject.Find("jutyu").GetComponent<beginhogebyguitouch>().enabled);
		// Five frames cover the touch, the spawned movetoquest and the load of sougen.
		Host.Touch(FieldScene.On("jutyu", TouchPhase.Ended));
		Host.Frames(5);

		Assert.Equal("sougen", Application.loadedLevelName);
		// loadstage records the scene that was left, and the movetoquest clone must be gone after
		// the load.
		Assert.Equal("dosvil", Stage.Find<loadstage>("ALL_loadlevel").lastscenename);
		Assert.NotNull(GameObject.Find(prefab + "(Clone)"));
		Assert.Null(GameObject.Find("movetoquest(Clone)"));
		// This Player is the one sougen built, so the quest state checked below has been carried
		// across the load.
		player now = Stage.Find<player>("Player");
		Assert.True(now.nowquestf);
		Assert.Equal(row, now.questindex);
		Assert.Equal(list, now.qstkind);
		// The four non-empty texts must appear in exactly this order: the start line, the goal, a
		// check heading and the target summary.
		Assert.Equal(new[] { "仕事 " + quest + " 開始", goal, "依頼確認", check }, Logs().Where(t => t != "").ToArray());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void The_board_lists_only_unlocked_quests_a_row_is_chosen_and_unchosen()
	{
		player pl = Village(2);
		scroll_vert sv = Board(0);
		// Assert.Same below expects pl.qstdata to be this table's entry itself, not a copy.
		var table = Stage.Find<questdata_hunt>("ALL_questdata_hunt").data;

		Row(2); // the third hunt unlocks at progress 4: no row there
		Assert.Equal(-1, sv.nowchoise);
		Assert.False(pl.nowquestf);
		// A touch on a listed row chooses it and sets the quest flag at once.
		Row(1);
		Assert.Equal(1, sv.nowchoise);
		Assert.True(pl.nowquestf);
		Assert.Same(table[1], pl.qstdata);
		// Touching the chosen row again unchooses it: nowchoise goes back to -1 and the flag goes
		// off.
		Row(1);
		Assert.Equal(-1, sv.nowchoise);
		Assert.False(pl.nowquestf);
		Host.Frame();
		Assert.False(GameObject.Find("jutyu").GetComponent<beginhogebyguitouch>().enabled);
		// With no choice the button's component is disabled, so this touch spawns no movetoquest
		// clone.
		Host.Touch(FieldScene.On("jutyu", TouchPhase.Ended));
		Host.Frame();
		Assert.Null(GameObject.Find("movetoquest(Clone)"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Kills_and_pickups_of_the_target_count_down_to_zero_others_not()
	{
		player pl = Village(2);
		// Two spiders are the target; the flag is set by hand since no board touch takes the quest
		// here.
		pl.SetQuestData(Quest(0, "クモ", 2), 1);
		pl.nowquestf = true;
		// FieldScene.Enemy returns a child of the body, so the chara is read from the parent.
		var spider = FieldScene.Enemy<hae>("クモ", new Vector3(0, 0, 100), 10).transform.parent.GetComponent<chara>();
		var fly = FieldScene.Enemy<hae>("ハエ", new Vector3(0, 0, -100), 10).transform.parent.GetComponent<chara>();
		Host.Frame();

		// Killing a non-target leaves the count at 2; killing the spider brings it to 1.
		fly.damaged(100, Vector3.zero, pl.gameObject);
		Assert.Equal(2, pl.qstdata.targetnum);
		spider.damaged(100, Vector3.zero, pl.gameObject);
		Assert.Equal(1, pl.qstdata.targetnum);
		// A direct CheckQuestNum counts one more, and a further call at 0 must not go below 0.
		spider.CheckQuestNum();
		Assert.Equal(0, pl.qstdata.targetnum);
		spider.CheckQuestNum();
		Assert.Equal(0, pl.qstdata.targetnum);

		// A collect quest for one herb with two herbs on the ground: both are picked up and
		// destroyed and each logs its own line, yet the count stops at 0.
		pl.SetQuestData(Quest(2, "薬草", 1), 0);
		Host.Build(() => { Pickup("herb", new Vector3(0, 0, 1)); Pickup("herb", new Vector3(0, 0, -1)); });
		Host.Frames(2);
		Assert.Equal(0, pl.qstdata.targetnum);
		Assert.Null(GameObject.Find("herb"));
		Assert.Equal(2, Logs().Count(t => t == "薬草を1個獲得"));
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(0, 1)] // クモ退治: 4 spiders
	[InlineData(2, 0)] // 薬草集め: 5 herbs
	[InlineData(1, 0)] // 荷馬車の護衛: the wagon lost is no end
	public void A_quest_taken_on_the_board_ends_once_its_last_target_falls_pays_and_is_marked_done_and_failure_is_marked(int list, int row)
	{
		player pl = Village(2);
		// Money starts at 100 so the pay can be checked as 100 plus the quest's reward.
		pl.money = 100;
		Board(list);
		Row(row);
		QDATAHUNT q = pl.qstdata;
		int reward = q.reward;
		// One target per pass: collect quests get a pickup at the player's spot, the others a
		// target enemy killed at once; two frames let each count and its effects run.
		for (int left = q.targetnum; left > 0; left--)
		{
			Assert.True(pl.nowquestf);
			if (list == 2)
				Host.Build(() => Pickup(q.targetname, Vector3.zero));
			else
			{
				chara target = FieldScene.Enemy<hae>(q.targetname, new Vector3(0, 0, 100), 10).transform.parent.GetComponent<chara>();
				Host.Frame();
				target.damaged(100, Vector3.zero, pl.gameObject);
			}
			Host.Frames(2);
		}
		// Three more frames let the quest end, pay out and log.
		Host.Frames(3);
		// The defend quest (list 1) gets no kill or pickup that ends it, so its flag stays on and
		// no pay or done mark appears.
		bool ends = list != 1;
		Assert.Equal(!ends, pl.nowquestf);
		Assert.Equal(ends ? 100 + reward : 100, pl.money);
		// Each list has its own done-index list; only the taken list may hold the row, and only
		// when the quest ended.
		var done = new[] { pl.huntsubdoneindex, pl.defsubdoneindex, pl.collsubdoneindex };
		for (int k = 0; k < 3; k++) Assert.Equal(k == list && ends ? new[] { row } : new int[0], done[k].ToArray());
		Assert.Equal(ends, Logs().Contains("仕事 " + q.questname + " 完了") && Logs().Contains("報酬 " + reward + "G獲得"));

		// A sippai object appearing marks the last quest failed, whether or not a quest has just
		// ended.
		Host.Build(() => new GameObject("failed").AddComponent<sippai>());
		Host.Frame();
		Assert.True(pl.lastquestfailed);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(9, true, "sougen", 3)] // dosvil → sougen → sabaku: out by sougen, 3 areas
	[InlineData(8, true, "sougen", 2)]
	[InlineData(7, false, null, 1)] // already there
	[InlineData(99, false, null, 1)] // no such area
	public void The_target_area_is_searched_over_the_map_and_the_arrow_points_to_its_exit(int goal, bool found, string exit, int areas)
	{
		player pl = Village(2);
		// Two exits are placed as named objects: sougen straight ahead on +z and sabaku on +x.
		Host.Build(() => { FieldScene.Child("sougen", null, new Vector3(0, 0, 30)); FieldScene.Child("sabaku", null, new Vector3(30, 0, 0)); });
		// Cleared first so that any exit found can only come from this search.
		pl.targetareapoint = null;
		// search counts the areas on the path including the start: 3 from the village to area 9 by
		// sougen, and 1 when the goal is the village itself or unknown.
		Assert.Equal(areas, Stage.Find<map_form>("ALL_mapdata").search("dosvil", goal));
		pl.SearchTargetArea(goal);
		Assert.Equal(found, pl.targetareaf);
		Assert.Equal(goal, pl.lastsearchgoal);
		// A found search leaves targetareapoint on the exit object; a failed one leaves it null.
		Assert.Equal(exit, pl.targetareapoint ? pl.targetareapoint.name : null);

		arrow ar = null;
		Host.Build(() =>
		{
			FieldScene.Button("arrowback", 0.5f, 0.9f);
			new GameObject("target_dist").AddComponent<GUIText>();
			GameObject a = FieldScene.Child("arrow", null, Vector3.zero);
			a.AddComponent<MeshRenderer>();
			ar = a.AddComponent<arrow>();
		});
		// 25 frames let the arrow settle; when found it must face +z within 1 degree, toward
		// sougen, with a distance text of 10 m, and otherwise stay hidden with no text.
		Host.Frames(25);
		Assert.Equal(found, ar.GetComponent<Renderer>().enabled);
		Assert.Equal(found ? "10 m" : "", Stage.Find<GUIText>("target_dist").text);
		if (found) Assert.True(Vector3.Angle(ar.transform.forward, Vector3.forward) < 1);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData("dungeonmanager")]
	[InlineData("Restricted")]
	[InlineData("quest")]
	public void The_arrow_hides_in_dungeons_restricted_areas_and_quests(string where)
	{
		player pl = Village(2);
		Host.Build(() => FieldScene.Child("sougen", null, new Vector3(0, 0, 30)));
		pl.SearchTargetArea(9);
		// A dungeonmanager or Restricted object in the scene, or a running quest, each must hide
		// the arrow even though a target area was found.
		if (where == "quest") { pl.SetQuestData(Quest(0, "x", 1), 0); pl.nowquestf = true; } else Host.Build(() => new GameObject(where));
		Host.Build(() =>
		{
			FieldScene.Button("arrowback", 0.5f, 0.9f);
			new GameObject("target_dist").AddComponent<GUIText>();
			GameObject a = FieldScene.Child("arrow", null, Vector3.zero);
			a.AddComponent<MeshRenderer>();
			a.AddComponent<arrow>();
		});
		Host.Frames(25);
		Assert.False(GameObject.Find("arrow").GetComponent<Renderer>().enabled);
		Assert.Equal("", Stage.Find<GUIText>("target_dist").text);
		// The arrow's back picture is made fully transparent as well.
		Assert.Equal(0f, Stage.Find<GUITexture>("arrowback").color.a);
		Assert.Empty(Host.Errors);
	}

	// ---- dungeons ----

	static readonly Texture on = new Texture2D(1, 1), off = new Texture2D(1, 1);

	// the dungeon gate: difficulties easy/normal/hard at levels 3, 5, 10, the reward of each, and the go button
	static dungeonUI Gate(int playerlv)
	{
		// The gate is built over the village with the player at the given level; level,
		// rewardindex and rewardrate hold one entry per difficulty from easy to hard, and choise
		// and notchoise are the textures for a chosen and an unchosen button.
		player pl = Village(2);
		pl.GetComponent<chara>().lv = playerlv;
		dungeonUI ui = null;
		Host.Build(() =>
		{
			GameObject g = new GameObject("dungeonUI");
			foreach (var (n, x) in new[] { ("easy", 0.3f), ("normal", 0.5f), ("hard", 0.7f), ("gogogo", 0.5f), ("cardprev", 0.9f) })
				FieldScene.Button(n, x, n == "gogogo" ? 0.2f : n == "cardprev" ? 0.9f : 0.6f, 0.1f, 0.1f).transform.parent = g.transform;
			foreach (string n in new[] { "easytext", "normaltext", "hardtext", "c_name", "rate_reward", "rare_reward", "cp_reward" })
				FieldScene.Child(n, g, Vector3.zero).AddComponent<GUIText>();
			ui = g.AddComponent<dungeonUI>();
			ui.nextscene = "dungeon1";
			ui.level = new[] { 3, 5, 10 };
			ui.rewardindex = new[] { 0, 4, 11 };
			ui.rewardrate = new[] { 100f, 100f, 30f };
			ui.choise = on;
			ui.notchoise = off;
		});
		return ui;
	}

	/// <summary>
	/// Text and Colour read a GUIText under the gate by its child name.
	/// </summary>
	static string Text(string child) { return GameObject.Find("dungeonUI").transform.FindChild(child).GetComponent<GUIText>().text; }
	static Color Colour(string child) { return GameObject.Find("dungeonUI").transform.FindChild(child).GetComponent<GUIText>().color; }
	/// <summary>
	/// A tap is a touch ending on the named button followed by one frame.
	/// </summary>
	static void Tap(string button) { Host.Touch(FieldScene.On(button, TouchPhase.Ended)); Host.Frame(); }

	// the clear that dungeonmanager puts up: the reward card's picture, name and return button
	static GameObject Clear()
	{
		// Instantiating this clear is what grants a reward card in these tests; its picture, name
		// and return children are there for rewardmanager to use.
		return Host.Prefab("prehab/ui/clear", () =>
		{
			var c = new GameObject("clear");
			c.AddComponent<rewardmanager>();
			FieldScene.Child("c_pic", c, Vector3.zero).AddComponent<GUITexture>();
			FieldScene.Child("c_name", c, Vector3.zero).AddComponent<GUIText>();
			FieldScene.Child("ret", c, Vector3.zero).AddComponent<GUITexture>();
			return c;
		});
	}

	/// <summary>
	/// The DUNGEONENEMY tag is how the dungeon finds its enemies, both to raise their level and to
	/// count them.
	/// </summary>
	static chara Foe(string name, float x, int hp)
	{
		GameObject body = FieldScene.Enemy<hae>(name, new Vector3(x, 0, 100), hp).transform.parent.gameObject;
		body.tag = "DUNGEONENEMY";
		return body.GetComponent<chara>();
	}

	[Fact]
	public void A_chosen_difficulty_loads_the_dungeon_raises_its_enemies_and_clearing_them_gives_the_reward_card()
	{
		// Level 5 is enough for normal (5) but not for hard (10).
		Gate(5);
		GameObject clear = Clear();
		Host.RegisterScene("dungeon1", 20, () =>
		{
			FieldScene.Player(Vector3.zero);
			Foe("ウサギ", -5, 20);
			Foe("ウサギ", 5, 20);
			new GameObject("dungeonmanager").AddComponent<dungeonmanager>().clear = clear;
		});
		Host.Frame();
		// While the gate is up the HUD root GUIs is gone and time is stopped.
		Assert.Null(GameObject.Find("GUIs"));
		Assert.Equal(0f, Time.timeScale);

		Tap("normal");
		// Choosing normal shows reward card index 4 and its rate of 100.
		Assert.Equal("スナサソリのカード", Text("c_name"));
		Assert.Equal("獲得確率 100%", Text("rate_reward"));
		Tap("gogogo");
		Host.Frames(3);
		Assert.Equal("dungeon1", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		// The chosen level and the scene left are kept in PreviewLabs.PlayerPrefs for the dungeon
		// scene to read.
		Assert.Equal(5, PreviewLabs.PlayerPrefs.GetInt("dung_lv"));
		Assert.Equal("dosvil", PreviewLabs.PlayerPrefs.GetString("dung_prename"));
		GameObject[] foes = GameObject.FindGameObjectsWithTag("DUNGEONENEMY");
		Assert.Equal(2, foes.Length);
		// Both foes are raised to level 5, with hp written as 20 + 4 * 13 = 72.
		foreach (GameObject f in foes) { Assert.Equal(5, f.GetComponent<chara>().lv); Assert.Equal(20 + 4 * 13, f.GetComponent<chara>().nowhp); }

		player pl = Stage.Find<player>("Player");
		// Dead foes still count until they disappear, so the manager remains after a frame.
		foreach (GameObject f in foes) f.GetComponent<chara>().damaged(1000, Vector3.zero, pl.gameObject);
		Host.Frame();
		Assert.NotNull(GameObject.Find("dungeonmanager"));
		foreach (GameObject f in foes) f.SendMessage("Disappear"); // the end of their die clips: they shrink away
		Host.Frames(60);
		// Once all are gone the manager removes itself and the clear grants card 4, the normal
		// reward at rate 100.
		Assert.Null(GameObject.Find("dungeonmanager"));
		Assert.Contains(4, pl.ownedcard);
		Host.Frames(30); // the card fades in, then its name shows
		Assert.Equal("-スナサソリのカード-", Stage.Find<GUIText>("c_name").text);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void The_gate_marks_levels_above_the_player_lets_only_those_at_or_under_be_chosen_and_leaving_restores_the_HUD()
	{
		// Level 4 is under normal's 5 and hard's 10, so those two texts turn red while easy stays
		// white.
		dungeonUI ui = Gate(4);
		Host.Frame();
		Assert.Equal("中級 Lv:5", Text("normaltext"));
		Assert.Equal(new Color(1, 1, 1), Colour("easytext"));
		Assert.Equal(new Color(0.8f, 0, 0), Colour("normaltext"));
		Assert.Equal(new Color(0.8f, 0, 0), Colour("hardtext"));

		// Hard is above the player's level: tapping it chooses nothing, so go neither shows a card
		// nor loads the dungeon.
		Tap("hard");
		Tap("gogogo");
		Assert.Equal("", Text("c_name"));
		Assert.Equal("dosvil", Application.loadedLevelName);
		// Easy shows reward index 0 with its rarity and card points and takes the chosen texture;
		// a second tap clears both.
		Tap("easy");
		Assert.Equal("ウサギのカード", Text("c_name"));
		Assert.Equal("R :1", Text("rare_reward"));
		Assert.Equal("CP:1", Text("cp_reward"));
		Assert.Same(on, GameObject.Find("easy").GetComponent<GUITexture>().texture);
		Tap("easy");
		Assert.Equal("", Text("c_name"));
		Assert.Same(off, GameObject.Find("easy").GetComponent<GUITexture>().texture);

		// Destroying the gate brings the HUD root back and restores time scale 1.
		Object.Destroy(ui.gameObject);
		Host.Frame();
		Assert.NotNull(GameObject.Find("GUIs"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(100f, 11, 11, 11)]
	[InlineData(0f, 11, 12, 16)]
	public void The_reward_is_the_dungeon_card_at_its_rate_else_a_common_card(float rate, int unique, int min, int max)
	{
		player pl = Village(2);
		// The prefs give the dungeon's own card and its rate in percent.
		PreviewLabs.PlayerPrefs.SetInt("dung_unique", unique);
		PreviewLabs.PlayerPrefs.SetFloat("dung_rate", rate);
		GameObject clear = Clear();
		// Each of 10 clears must add one card: at rate 100 it is always card 11, at rate 0 a
		// common card from 12 to 16.
		for (int n = 0; n < 10; n++)
		{
			Host.Build(() => Object.Instantiate(clear));
			Host.Frame();
			Assert.InRange(pl.ownedcard[pl.ownedcard.Count - 1], min, max);
			// Each clone is destroyed and a frame run before the next, so Find sees only one at a
			// time.
			Object.Destroy(GameObject.Find("clear(Clone)"));
			Host.Frame();
		}
		Assert.Equal(10, pl.cardnum);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void The_dungeon_clears_only_when_every_tagged_enemy_is_gone_and_never_lowers_one()
	{
		Village(2);
		// Level 3 raises the rabbit to 3, while the spider's initlv 6 is higher and must be kept.
		PreviewLabs.PlayerPrefs.SetInt("dung_lv", 3);
		GameObject clear = Clear();
		chara weak = Foe("ウサギ", -5, 20), strong = Foe("クモ", 5, 20);
		strong.initlv = 6;
		Host.Build(() => new GameObject("dungeonmanager").AddComponent<dungeonmanager>().clear = clear);
		Host.Frames(2);
		Assert.Equal(3, weak.lv);
		Assert.Equal(6, strong.lv);
		// With one of two gone the count is 1 and no clear appears; the clear comes only once both
		// are gone.
		Object.Destroy(weak.gameObject);
		Host.Frames(2);
		Assert.Equal(1, Stage.Find<dungeonmanager>("dungeonmanager").count);
		Assert.Null(GameObject.Find("clear(Clone)"));
		Object.Destroy(strong.gameObject);
		Host.Frames(2);
		Assert.Null(GameObject.Find("dungeonmanager"));
		Assert.NotNull(GameObject.Find("clear(Clone)"));
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData(51, "dosvil")]
	[InlineData(50, "boss2")]
	public void An_event_moves_on_when_its_charas_hp_falls_under_its_share(int hp, string scene)
	{
		Village(2);
		Host.RegisterScene("boss2", 21, null);
		chara boss = FieldScene.Enemy<viewcheck>("ボス", new Vector3(0, 0, 100), 100).transform.parent.GetComponent<chara>();
		var ev = boss.gameObject.AddComponent<referhpandevent>();
		ev.nextscene = "boss2";
		Host.Frame();
		// The boss has 100 max hp: at 51 the village stays, at 50 the event loads boss2.
		boss.nowhp = hp;
		Host.Frames(3);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Empty(Host.Errors);
	}
}
