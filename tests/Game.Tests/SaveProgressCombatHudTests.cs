/*
 * Checks saving and loading across simulated restarts, settings, the load screen, pickups,
 * experience and inventory, magic points, damage, knock-back, lava, button layout, the log and the
 * HUD's hiding while paused. Title loads the village with its holders and a new game, and Field
 * then adds a Player with savedata.lasttimeload cleared. Restart drops all state but the
 * persistent data folder, so anything asserted after it must have been written out. Body makes a
 * bare chara for combat cases that need no Player, and most tests end by asserting that no errors
 * were logged.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

// Save, load and settings, progression, combat, HUD and layout
public class SaveProgressCombatHudTests
{
	// the title's holders and a new game in save slot 10, in the village
	static void Title()
	{
		// Registers the village as scene 7 and starts a new game; it does not reset the stage, so
		// each test calls Stage.Fresh first.
		Host.RegisterScene("dosvil", 7, null);
		Host.Load("dosvil");
		FieldScene.Holders();
		FieldScene.NewGame();
	}

	// the field's Player loaded from slot 10
	static player Field()
	{
		// The load flag is cleared before the Player is made, and one frame lets the Player start.
		savedata.lasttimeload = false;
		var pl = FieldScene.Player(Vector3.zero).GetComponent<player>();
		Host.Frame();
		return pl;
	}

	// a later run of the game: everything gone but the save folder
	static void Restart()
	{
		// The folder path is read before Host.Reset and handed back after it, so saved files
		// outlive the reset.
		string folder = Application.persistentDataPath;
		Host.Reset();
		Host.SaveFolder(folder);
	}

	/// <summary>
	/// With df 0 a hit's loss is its full amount: in the ball test the owner's power 10 plus base 5
	/// costs the foe 15.
	/// </summary>
	static chara Body(string name, Vector3 at, int attribute, int hp = 100)
	{
		chara c = null;
		Host.Build(() =>
		{
			var g = new GameObject(name);
			g.transform.position = at;
			g.AddComponent<Animator>();
			g.AddComponent<CharacterController>().center = Vector3.up;
			g.AddComponent<ImpactReceiver>();
			c = g.AddComponent<chara>();
			c.name = name;
			c.attribute = attribute;
			c.maxhp = hp;
			c.df = 0;
		});
		Host.Frame();
		return c;
	}

	/// <summary>
	/// Compares vectors within 0.001 and puts both in the failure message.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual); }

	/// <summary>
	/// Only log-line clones are read, sorted by height with the highest first, which the tests
	/// expect to be the oldest line first.
	/// </summary>
	static string[] LogLines()
	{
		return Object.FindObjectsOfType(typeof(GUIText)).Cast<GUIText>().Where(t => t.name == "logtext(Clone)")
			.OrderByDescending(t => t.transform.position.y).Select(t => t.text).ToArray();
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void A_game_saved_on_leaving_the_field_loads_back_into_a_new_player_in_a_later_run(bool loadScreen)
	{
		Stage.Fresh();
		Title();
		// Slot 2 gets items, ammo, cards, an equipped card, a running quest, progress, money and
		// 350 exp.
		savedata.nowsaveslot = 2;
		var pl = Field();
		var hunt = Stage.Find<questdata_hunt>("ALL_questdata_hunt");
		pl.GetItem(6, 3);
		pl.GetMag(10, 0, 0);
		pl.GetCard(1);
		pl.GetCard(2);
		pl.equipcardindex[0] = 1;
		pl.SetQuestData(hunt.data[1], 1);
		pl.nowquestf = true;
		pl.mainprogress = 3;
		pl.money = 500;
		pl.GetExp(350);
		Host.RegisterScene("sougen", 8, null);
		// Leaving the field by loading another scene is what saves the game here.
		Application.LoadLevel("sougen");
		Host.Frame();

		Restart();
		savedata.nowsaveslot = 0;
		savedata.lasttimeload = false;
		// With loadScreen an instandsaveslotchange for slot 2 is built before the village loads;
		// otherwise slot 0 stays set until the Player is made.
		if (loadScreen) Host.Build(() => new GameObject("slot").AddComponent<instandsaveslotchange>().slot = 2);
		Host.Frame();
		Host.RegisterScene("dosvil", 7, null);
		Host.Load("dosvil");
		FieldScene.Holders();
		pl = FieldScene.Player(Vector3.zero, loadScreen ? 10 : 2).GetComponent<player>();
		Host.Frame();
		var ca = pl.GetComponent<chara>();

		// 350 exp gives level 3 with 50 left toward 300, hp 126, power 14 and defence 12; 210 is
		// the first ammo slot after 10 were added.
		Assert.Equal(new[] { 3, 126, 126, 14, 12 }, new[] { ca.lv, ca.maxhp, ca.nowhp, ca.pw, ca.df });
		Assert.Equal(new[] { 50, 300, 500, 3, 210 }, new[] { pl.exp, pl.maxexp, pl.money, pl.mainprogress, pl.ownedmag[0] });
		Assert.Equal(3, pl.item[pl.ItemSearch(6)].num);
		Assert.Equal(new[] { 1, 2 }, pl.ownedcard);
		Assert.Equal(1, pl.equipcardindex[0]);
		Assert.Equal(0, pl.weapon[0].dataindex);
		Assert.Equal(hunt.data[1].questname, pl.qstdata.questname);
		Assert.Equal(!loadScreen, pl.nowquestf); // a game from the load screen starts without the quest running
		// The load flag is cleared again once the Player has loaded.
		Assert.False(savedata.lasttimeload);
		Assert.Contains(7, pl.visitedarea);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData("force", 0, true)]
	[InlineData("quit", 2, true)]
	[InlineData("quit", 1, false)]
	[InlineData("leave", 1, false)]
	public void The_game_is_saved_by_ForceSave_on_quitting_or_leaving_past_the_start_and_only_ForceSave_marks_END(string how, int progress, bool saved)
	{
		Stage.Fresh();
		Title();
		// Slot 3 is saved by a ForceSave and by quitting at progress 2, but not by quitting or
		// leaving at progress 1; exist3 tells which.
		savedata.nowsaveslot = 3;
		var pl = Field();
		pl.mainprogress = progress;
		if (how == "force") Host.Build(() => new GameObject("save").AddComponent<ForceSave>());
		if (how == "quit") Host.Quit();
		if (how == "leave") Object.Destroy(pl.gameObject);
		Host.Frame();

		Restart();
		// checkend's object is expected to remain only after a ForceSave, which is how the END
		// mark shows.
		Host.Build(() => new GameObject("end").AddComponent<checkend>());
		Host.Frame();
		Assert.Equal(saved, Prefs.GetBool("exist3"));
		Assert.Equal(how == "force", GameObject.Find("end") != null);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Settings_round_trip_with_their_defaults_and_first_init_applies_the_quality()
	{
		Stage.Fresh();
		var gs = new GameSetting();
		// Nothing is saved yet, so GetSetting gives the defaults: sensitivity 1.2, lock-on not
		// disabled, right hand, quality 2.
		savedata.GetSetting(gs);
		Assert.Equal((1.2f, false, false, 2), (gs.sensi, gs.lockondisable, gs.lefthand, gs.quality));
		Host.Build(() => new GameObject("init").AddComponent<first_init>());
		Host.Frame();
		Assert.Equal(2, QualitySettings.level);
		// Read with a default of true, so false means first_init wrote the flag.
		Assert.False(Prefs.GetBool("FIRST_GAME", true));

		// Saving sets the static temleft at once; it is cleared by hand before the restart so the
		// later true can only come from GetSetting.
		savedata.SaveSetting(new GameSetting { sensi = 0.5f, lockondisable = true, lefthand = true, quality = 1 });
		Assert.True(GameSetting.temleft);
		GameSetting.temleft = false;
		Restart();
		gs = new GameSetting();
		savedata.GetSetting(gs);
		Assert.Equal((0.5f, true, true, 1), (gs.sensi, gs.lockondisable, gs.lefthand, gs.quality));
		Assert.True(GameSetting.temleft);
		Host.Build(() => new GameObject("init").AddComponent<first_init>());
		Host.Frame();
		Assert.Equal(1, QualitySettings.level);
	}

	[Fact]
	public void The_load_screen_shows_a_saved_slot_and_none_for_an_empty_one_and_a_touch_chooses_the_slot()
	{
		Stage.Fresh();
		Title();
		savedata.nowsaveslot = 1;
		var pl = Field();
		pl.GetExp(150);
		// 3725 seconds is 1 hour, 2 minutes and 5 seconds, shown as 1:02:05; 150 exp makes level
		// 2.
		pl.allplaytime = 3725;
		pl.mainprogress = 4;
		pl.DoSave();

		Restart();
		// Each save button spawns this load1 prefab, whose chooser sets slot 1.
		GameObject choose = Host.Prefab("prehab/ui/load1", () => { var g = new GameObject("load1"); g.AddComponent<instandsaveslotchange>().slot = 1; return g; });
		Host.Build(() =>
		{
			for (int s = 1; s <= 2; s++)
			{
				var b = FieldScene.Button("save" + s, 0.5f, 0.8f - 0.3f * s);
				b.gameObject.AddComponent<beginhogebyguitouch>().hoge = choose;
				var t = new GameObject("sum" + s);
				t.AddComponent<GUIText>();
				t.AddComponent<loaddatasum>().referslot = s;
			}
		});
		Host.Frame();
		Assert.Equal("第一章 Lv:2 プレイ時間 1:02:05", Stage.Find<GUIText>("sum1").text);
		Assert.Equal("なし", Stage.Find<GUIText>("sum2").text);
		// Slot 2 is empty, so its button loses its beginhogebyguitouch and touching it leaves the
		// slot at 0.
		Assert.True(Stage.Find<beginhogebyguitouch>("save2") == null);
		Assert.True(Stage.Find<beginhogebyguitouch>("save1") != null);

		savedata.nowsaveslot = 0;
		Host.Touch(FieldScene.On("save2", TouchPhase.Ended));
		Host.Frames(2);
		Assert.Equal(0, savedata.nowsaveslot);
		// Slot 1 is saved: touching it sets the slot and marks that the next field start loads.
		Host.Touch(FieldScene.On("save1", TouchPhase.Ended));
		Host.Frames(2);
		Assert.Equal(1, savedata.nowsaveslot);
		Assert.True(savedata.lasttimeload);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Walking_into_pickups_adds_items_and_ammo_with_their_log_lines()
	{
		Stage.Fresh();
		Title();
		var pl = Field();
		// A herb (item 6) lies at z 4 and an ammo pickup at z 8 giving 5 and 2 rounds in magmode.
		getitem herb = FieldScene.Item(new Vector3(0, 0, 4), 6);
		getitem ammo = FieldScene.Item(new Vector3(0, 0, 8), 0);
		ammo.magmode = true;
		ammo.keimag = 5;
		ammo.sanmag = 2;
		Host.Frame();
		Assert.Null(pl.item.FirstOrDefault(i => i.dataindex == 6));

		// Moving onto each and running two frames picks it up and destroys it; the herb count is 1
		// or 2.
		pl.transform.position = new Vector3(0, 0, 4);
		Host.Frames(2);
		int n = pl.item[pl.ItemSearch(6)].num;
		Assert.InRange(n, 1, 2);
		Assert.False(herb);
		pl.transform.position = new Vector3(0, 0, 8);
		Host.Frames(2);
		Assert.False(ammo);
		// The ammo goes to the first and third slots, and the log has one line per pickup kind in
		// pickup order.
		Assert.Equal(new[] { 205, 300, 42 }, pl.ownedmag);
		Assert.Equal(new[] { "薬草を" + n + "個獲得", "軽弾を5発獲得", "散弾を2発獲得" }, LogLines());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Exp_levels_up_and_items_and_cards_are_kept_by_their_indexes()
	{
		Stage.Fresh();
		Title();
		var pl = Field();
		var ca = pl.GetComponent<chara>();
		// 99 exp stays at level 1; 251 more makes 350, reaching level 3 with 50 left and 300
		// needed next, with one log line per level.
		pl.GetExp(99);
		Assert.Equal(1, ca.lv);
		pl.GetExp(251);
		Assert.Equal(new[] { 3, 126, 126, 14, 12, 50, 300 }, new[] { ca.lv, ca.maxhp, ca.nowhp, ca.pw, ca.df, pl.exp, pl.maxexp });
		Assert.Equal(new[] { "レベルアップ　1→2", "レベルアップ　2→3" }, LogLines());

		// Item 6 goes 3 + 2 - 4 = 1, and removing the last one drops the entry so ItemSearch
		// returns -1; item 4 sits at index 0 of the new game's list.
		pl.GetItem(6, 3);
		pl.GetItem(6, 2);
		pl.RemoveItem(6, 4);
		Assert.Equal(1, pl.item[pl.ItemSearch(6)].num);
		pl.RemoveItem(6, 1);
		Assert.Equal(-1, pl.ItemSearch(6));
		Assert.Equal(0, pl.ItemSearch(4));

		// Removing index 1 takes out card 5, and equipped indexes above it move down by one, 2 to
		// 1 and 3 to 2, while 0 and the empty -1 stay.
		foreach (int c in new[] { 3, 5, 7, 9 }) pl.GetCard(c);
		pl.equipcardindex = new[] { 0, 2, 3, -1 };
		pl.RemoveCard(1);
		Assert.Equal(new[] { 3, 7, 9 }, pl.ownedcard);
		Assert.Equal(3, pl.cardnum);
		Assert.Equal(new[] { 0, 1, 2, -1 }, pl.equipcardindex);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void The_magic_count_shows_MP_which_comes_back_one_point_in_ten_seconds_up_to_the_max()
	{
		Stage.Fresh();
		Title();
		var pl = Field();
		Host.Build(() => { var g = new GameObject("magiccount"); g.AddComponent<GUIText>(); g.AddComponent<getmagiccount>(); });
		// From 1 MP, 290 frames are not yet a point and 310 are; by 1010 frames a steady rate
		// would reach 4, so the 3 shown is the max.
		pl.nowmp = 1;
		Host.Frame();
		Assert.Equal("1", Stage.Find<GUIText>("magiccount").text);
		Host.Frames(290);
		Assert.Equal("1", Stage.Find<GUIText>("magiccount").text);
		Host.Frames(20);
		Assert.Equal("2", Stage.Find<GUIText>("magiccount").text);
		Host.Frames(700);
		Assert.Equal("3", Stage.Find<GUIText>("magiccount").text);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void A_players_attack_ball_kills_an_enemy_for_exp_drops_and_the_quest_count()
	{
		Stage.Fresh();
		Title();
		var pl = Field();
		// A two-fly hunt is running so the kill's count can be checked.
		pl.SetQuestData(new QDATAHUNT { targetname = "ハエ", targetnum = 2 }, 0);
		pl.nowquestf = true;
		chara fly = Body("ハエ", new Vector3(0, 0, 5), 1, 30);
		fly.gameObject.AddComponent<CapsuleCollider>();
		// Item 6 at drop rate 1; the test expects exactly one herb.
		fly.dropitemindex = new[] { 6 };
		fly.dropitemrate = new[] { 1f };
		GameObject ball = Host.Prefab("prehab/AI/playerball", () =>
		{
			var g = new GameObject("playerball");
			g.AddComponent<SphereCollider>().isTrigger = true;
			g.AddComponent<damageball>().basedamage = 20;
			return g;
		});
		((GameObject)Object.Instantiate(ball, fly.transform.position, Quaternion.identity)).GetComponent<damageball>().ca = pl.GetComponent<chara>();
		// The ball is spawned on the fly with the player's chara as owner; five frames cover the
		// hit, the death and the drop.
		Host.Frames(5);

		// One hit empties the fly's 30 hp, turns its collider off and pushes it away along +z.
		Assert.Equal(0, fly.nowhp);
		Assert.False(fly.GetComponent<CapsuleCollider>().enabled);
		Assert.Equal(1, pl.qstdata.targetnum);
		Assert.Equal(30, pl.exp);
		Assert.Equal(1, pl.item[pl.ItemSearch(6)].num);
		Assert.Equal(new[] { "ハエ撃破　経験値+30", "薬草を1個獲得" }, LogLines());
		Assert.True(fly.transform.position.z > 5);
		Assert.Null(GameObject.Find("playerball(Clone)"));
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData("standing player", 31, 20)]
	[InlineData("moving player", 31, 21)]
	[InlineData("standing player", 5, 1)]
	[InlineData("enemy", 35, 25)]
	[InlineData("enemy 2 levels over", 35, 7)]
	[InlineData("enemy", 3, 1)]
	[InlineData("neverdead enemy", 500, 99)]
	public void Damage_takes_defence_the_level_gap_and_the_standing_player_into_account_and_never_less_than_one(string who, int damage, int lost)
	{
		// Enemy df 10 takes 35 - 10 = 25 and at least 1 from any hit; for 31 the standing player
		// loses one less than the moving one; an enemy 2 levels over loses only 7, and a neverdead
		// one stops at 99 lost of 100.
		Stage.Fresh();
		Title();
		var pc = Field().GetComponent<chara>();
		chara enemy = Body("enemy", new Vector3(0, 0, 30), 1);
		enemy.df = 10;
		enemy.neverdead = who.StartsWith("neverdead");
		if (who.Contains("2 levels")) enemy.lv = 3;
		chara hit = who.Contains("player") ? pc : enemy;
		pc.movef = who.StartsWith("moving");
		// The distance from the blow's point is taken before the hit; 15 frames later the victim
		// must be over 0.2 further away.
		float from = Vector3.Distance(hit.transform.position, Vector3.forward);
		hit.damaged(damage, Vector3.forward, hit == pc ? enemy.gameObject : pc.gameObject);
		Assert.Equal(lost, hit.maxhp - hit.nowhp);
		Host.Frames(15);
		Assert.True(Vector3.Distance(hit.transform.position, Vector3.forward) > from + 0.2f); // knocked back from the blow
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Attack_balls_hit_other_attributes_on_entering_or_while_staying_owned_or_not()
	{
		Stage.Fresh();
		chara owner = Body("owner", new Vector3(0, 0, 20), 1);
		chara ally = Body("ally", new Vector3(0, 0, 40), 1);
		chara foe = Body("foe", new Vector3(0, 0, 60), 2);
		// Builds a trigger ball at a body's spot; ownersearchf follows owned, so only owned balls
		// look up the body named owner.
		damageball Ball(chara at, bool stay, bool owned)
		{
			damageball b = null;
			Host.Build(() =>
			{
				var g = new GameObject("ball");
				g.transform.position = at.transform.position;
				g.AddComponent<SphereCollider>().isTrigger = true;
				b = g.AddComponent<damageball>();
				b.basedamage = 5;
				b.stayf = stay;
				b.notownedattack = !owned;
				b.ignoredamage_attri = 2;
				b.ownername = "owner";
				b.ownersearchf = owned;
			});
			return b;
		}
		// Owned balls spare the owner's attribute 1 and add its power, so the foe loses 15;
		// unowned balls spare ignoredamage_attri 2 and hit with base 5 alone, so the ally loses 5.
		Ball(ally, false, true);
		Ball(foe, false, true);
		Host.Frames(5);
		Assert.Equal(100, ally.nowhp);
		Assert.Equal(85, foe.nowhp); // the owner's power 10 + 5, once
		Ball(foe, false, false);
		Ball(ally, false, false);
		Host.Frames(5);
		Assert.Equal(85, foe.nowhp);
		Assert.Equal(95, ally.nowhp);
		// A staying ball on the foe, made neverdead, keeps hitting while the foe is inside it.
		damageball st = Ball(foe, true, true);
		st.neverdead = true;
		Host.Frames(4);
		Assert.Equal(30, 85 - foe.nowhp); // every second frame
		Assert.Equal(95, ally.nowhp);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Knock_back_is_flat_and_capped_at_200_unless_the_limit_is_ignored()
	{
		Stage.Fresh();
		chara a = Body("a", Vector3.zero, 1);
		chara b = Body("b", new Vector3(10, 0, 0), 1);
		// a gets 1000 up and forward, capped at 200; b gets 300 with the cap ignored. After one
		// frame each moved force / 3 / 30 along z only: 200/3/30 for a and 300/3/30 = 100/30 for
		// b, with no height gained.
		a.GetComponent<ImpactReceiver>().AddImpact(new Vector3(0, 1, 1), 1000);
		b.GetComponent<ImpactReceiver>().AddImpact(new Vector3(0, 1, 1), 300, true);
		Host.Frame();
		Near(new Vector3(0, 0, 200 / 3f / 30), a.transform.position);
		Assert.Equal(100 / 30f, b.transform.position.z, 3);
		Assert.Equal(0, b.transform.position.y);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Lava_kills_the_player_only_and_the_guard_sign_shows_while_standing()
	{
		Stage.Fresh();
		Title();
		var pl = Field();
		// This body stands in the lava at z 10 from the start and must keep full hp.
		chara other = Body("other", new Vector3(0, 0, 10), 1);
		Host.Build(() =>
		{
			FieldScene.Button("guard", 0.5f, 0.1f).gameObject.AddComponent<guard_indicate>();
			var lava = new GameObject("lava");
			lava.transform.position = new Vector3(0, 0, 10);
			lava.AddComponent<MeshRenderer>();
			lava.AddComponent<BoxCollider>().isTrigger = true;
			lava.AddComponent<yogan>();
		});
		Host.Frames(3);
		// The guard sign shows at alpha 0.5 while the player stands, and is 0 after it walks.
		Assert.Equal(0.5f, Stage.Find<GUITexture>("guard").color.a);
		Assert.Equal(100, other.nowhp);
		// The player walks one unit per frame into the lava and dies with hp 0 and the hand
		// animator's die flag set.
		for (int z = 1; z <= 10; z++) { pl.transform.position = new Vector3(0, 0, z); Host.Frame(); }
		Assert.Equal(0, Stage.Find<GUITexture>("guard").color.a);
		Assert.Equal(0, pl.GetComponent<chara>().nowhp);
		Assert.True(Stage.Find<Animator>("hand").GetBool("die"));
		Assert.Equal(100, other.nowhp);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void A_dragged_button_keeps_its_place_for_the_HUD_of_the_next_run()
	{
		Stage.Fresh();
		Host.Build(() =>
		{
			FieldScene.Button("default", 0.1f, 0.9f);
			FieldScene.Button("magicbutton", 0.7f, 0.2f).gameObject.AddComponent<config_movebutton>();
			FieldScene.Button("mapon", 0.8f, 0.8f).gameObject.AddComponent<config_movebutton>();
			new GameObject("prevmap").AddComponent<config_prevmap>().referpos = GameObject.Find("mapon").transform;
		});
		Host.Frame();
		// Five steps of (-0.04, +0.04) drag the magic button from (0.7, 0.2) to (0.5, 0.4); mapon
		// is then dragged to (0.76, 0.75).
		for (int s = 0; s <= 5; s++) { Host.Touch(Host.At((0.7f - 0.04f * s) * 1280, (0.2f + 0.04f * s) * 720, s == 0 ? TouchPhase.Began : TouchPhase.Moved)); Host.Frame(); }
		Host.Frame();
		Host.Touch(FieldScene.On("mapon", TouchPhase.Began));
		Host.Frame();
		Host.Touch(Host.At(0.76f * 1280, 0.75f * 720, TouchPhase.Moved));
		Host.Frame();
		Host.Frame();
		// The preview follows mapon's offset from the centre: (0.76 - 0.5) * 18 across and (0.75 -
		// 0.5) * 10 up.
		Near(new Vector3(0.5f, 0.4f, 0), GameObject.Find("magicbutton").transform.position);
		Near(new Vector3(0.76f, 0.75f, 0), GameObject.Find("mapon").transform.position);
		Near(new Vector3(0.26f * 18, 0.25f * 10, 0), GameObject.Find("prevmap").transform.localPosition); // the map's preview follows it
		Host.RegisterScene("title", 0, null);
		// Leaving for the title scene is expected to store the layout.
		Application.LoadLevel("title");
		Host.Frame();

		// In the next run, lefthandgui, minimap and playerarrow place their objects from the
		// stored positions; magictext keeps a fixed offset from its button, and the map and arrow
		// get set depths.
		Restart();
		Title();
		Field();
		Host.Build(() =>
		{
			GameObject.Find("magicbutton").AddComponent<lefthandgui>();
			FieldScene.Button("magictext", 0.7f, 0.2f).gameObject.AddComponent<lefthandgui>().textf = true;
			GameObject cam = GameObject.Find("handcamera");
			var map = FieldScene.Child("mapon", cam, Vector3.zero);
			map.AddComponent<MeshRenderer>();
			map.AddComponent<minimap>();
			FieldScene.Child("arrow", cam, Vector3.zero).AddComponent<playerarrow>();
		});
		Host.Frame();
		Near(new Vector3(0.5f, 0.4f, 0), GameObject.Find("magicbutton").transform.position);
		Near(new Vector3(0.5f + 0.0287475f, 0.4f + 0.0972557f, 0), GameObject.Find("magictext").transform.position);
		Near(new Vector3(0.26f * 18, 0.25f * 10, 2.773462f), GameObject.Find("mapon").transform.localPosition);
		Near(new Vector3(0.26f * 18, 0.25f * 10, 2.606819f), GameObject.Find("arrow").transform.localPosition);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void The_log_stacks_four_lines_drops_the_oldest_and_each_line_goes_after_its_stack_time()
	{
		Stage.Fresh();
		Title();
		Field();
		var lg = Stage.Find<log>("log");
		for (int i = 1; i <= 5; i++) { lg.Add("line" + i); Host.Frames(15); }
		Assert.Equal(new[] { "line2", "line3", "line4", "line5" }, LogLines());
		Assert.Equal(0.795f, GameObject.FindObjectsOfType(typeof(GUIText)).Cast<GUIText>().Single(t => t.text == "line2").transform.position.y, 4);
		Host.Frames(53); // line2 was added 113 frames ago, line1 128
		Assert.Equal(new[] { "line2", "line3", "line4", "line5" }, LogLines());
		// At 123 frames line2 has gone; 50 frames later the rest have gone as well.
		Host.Frames(10);
		Assert.Equal(new[] { "line3", "line4", "line5" }, LogLines());
		Host.Frames(50);
		Assert.Empty(LogLines());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HUD_texts_and_pictures_hide_while_time_stops()
	{
		Stage.Fresh();
		Host.Build(() =>
		{
			var t = new GameObject("text");
			t.AddComponent<GUIText>();
			t.AddComponent<timestopdelete>();
			FieldScene.Button("pic", 0.5f, 0.5f).gameObject.AddComponent<timestopdisappear_pic>();
		});
		Host.Frame();
		Assert.Equal((1f, 0.5f), (Stage.Find<GUIText>("text").color.a, Stage.Find<GUITexture>("pic").color.a));
		// Pausing hides both with alpha 0, and Play brings the text back to 1 and the picture to
		// 0.5.
		helper.Pause();
		Host.Frame();
		Assert.Equal((0f, 0f), (Stage.Find<GUIText>("text").color.a, Stage.Find<GUITexture>("pic").color.a));
		helper.Play();
		Host.Frame();
		Assert.Equal((1f, 0.5f), (Stage.Find<GUIText>("text").color.a, Stage.Find<GUITexture>("pic").color.a));
	}
}
