/*
 * Exercises the pause menu and its pages, the street ammo shop, and the logo, title, load and
 * picture-fade scenes through simulated touches. Field builds the Player, a pause button and the
 * menu prefabs (manager, status page and the two madoki pages) out of GUITexture and GUIText
 * children, and Open taps pause and returns the single inv_inputmanager. Shop, TitleScenes and
 * Flow add their own objects or register scenes by name and index with Host. Tests read shown text
 * by object name through Shown, advance frames between input and checks, and end by requiring
 * Host.Errors to be empty.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static FieldScene;
using static UnityEngine.TouchPhase;

// Menus, ammo shop, title and scene flow
public class MenuShopTitleTests
{
	/// <summary>
	/// Tabs are listed in menu order: index i is the inv_&lt;name&gt; button at y 0.9 - 0.1 * i and
	/// also the nowchoise value expected after tapping it.
	/// </summary>
	static readonly string[] tabs = { "status", "weapon", "madoki", "item", "objective", "map", "option" };

	/// <summary>
	/// Adds a child GUITexture whose position places it on screen in 0..1 units and whose
	/// localScale x and y give its width and height.
	/// </summary>
	static GameObject Tex(string name, GameObject parent, float x, float y, float w = 0.06f, float h = 0.06f)
	{
		GameObject g = Child(name, parent, new Vector3(x, y, 0));
		g.transform.localScale = new Vector3(w, h, 1);
		g.AddComponent<GUITexture>();
		return g;
	}

	static GUIText Text(string name, GameObject parent) { return Child(name, parent, Vector3.zero).AddComponent<GUIText>(); }

	/// <summary>
	/// Touches the named button in the given phase, then runs frames (two by default) so the
	/// handler can act.
	/// </summary>
	static void Tap(string button, TouchPhase phase, int frames = 2) { Host.Touch(On(button, phase)); Host.Frames(frames); }

	static void TapAt(float x, float y, TouchPhase phase) { Host.Touch(Host.At(x, y, phase)); Host.Frames(2); }

	/// <summary>
	/// Registers a prefab whose root is named after the last path segment, so its instances are
	/// found as "&lt;name&gt;(Clone)".
	/// </summary>
	static GameObject Prefab(string path, System.Action<GameObject> add)
	{
		return Host.Prefab(path, () => { var g = new GameObject(path.Substring(path.LastIndexOf('/') + 1)); add(g); return g; });
	}

	// the menu prefabs as the host's project holds them
	static void MenuPrefabs()
	{
		Prefab("prehab/ui/inv_manager", m =>
		{
			Tex("inv_close", m, 0.95f, 0.05f);
			Tex("inventback", m, 0.5f, 0.5f, 1, 1);
			Tex("whiteline", m, 0.5f, 0.5f);
			for (int i = 0; i < tabs.Length; i++)
			{
				// Each tab has a normal texture and a pushed texture at the same place.
				Tex("inv_" + tabs[i], m, 0.04f, 0.9f - 0.1f * i);
				Tex("inv_" + tabs[i] + "_pushed", m, 0.04f, 0.9f - 0.1f * i);
			}
			m.AddComponent<inv_inputmanager>().auds = m.AddComponent<AudioSource>();
		});
		Prefab("prehab/ui/inv_statustab", g =>
		{
			// The status texts are named "stat_" plus a key, and the status test reads them back
			// by those names.
			foreach (string n in new[] { "lv", "maxhp", "nowhp", "atk", "def", "exp", "expmax", "money", "w1", "w2" }) Text("stat_" + n, g);
			g.AddComponent<statmanager>();
		});
		Prefab("prehab/ui/inv_madokitab", g =>
		{
			foreach (string n in new[] { "sumcp", "cardname", "cp" }) Text(n, g);
			Tex("toslot", g, 0.6f, 0.15f);
			Tex("chosencard", g, 0.9f, 0.8f);
			// Four slots sit in a row 0.1 apart at y 0.15, each with its card texture above it at
			// y 0.3.
			for (int i = 0; i < 4; i++) { Tex("slot" + i, g, 0.2f + 0.1f * i, 0.15f); Tex("slot" + i + "_card", g, 0.2f + 0.1f * i, 0.3f); }
			g.AddComponent<AudioSource>();
			g.AddComponent<madokimanager>().trush = Tex("trush", g, 0.8f, 0.15f).GetComponent<GUITexture>();
			Switch(g);
		});
		Prefab("prehab/ui/inv_madokitab2", g =>
		{
			foreach (string n in new[] { "skillexplain", "skillname", "skilllist" }) Text(n, g);
			Tex("toslot", g, 0.9f, 0.5f);
			Tex("choise_mado", g, 0.9f, 0.8f);
			for (int i = 0; i < 4; i++) { Tex("slot" + i, g, 0.1f + 0.05f * i, 0.5f, 0.04f); Tex("slot" + i + "_mado", g, 0.1f + 0.05f * i, 0.6f, 0.04f); }
			g.AddComponent<madokimanager2>().gstyle = new GUIStyle();
			Switch(g);
		});
	}

	/// <summary>
	/// Puts the madotab switch in the page's top-right corner; both madoki pages carry one, so each
	/// can swap to the other.
	/// </summary>
	static void Switch(GameObject tab)
	{
		GameObject s = Tex("madotab", tab, 0.95f, 0.95f, 0.05f, 0.05f);
		s.AddComponent<AudioSource>();
		s.AddComponent<madotab_switch>();
	}

	// a field scene with the Player, the pause button and the menu prefabs
	static player Field()
	{
		Stage.Fresh();
		Holders();
		NewGame();
		GameObject pg = Player(Vector3.zero);
		MenuPrefabs();
		// The pause button is built through Host.Build, and two frames run before the player is
		// returned.
		Host.Build(() => Button("pausebutton", 0.95f, 0.75f, 0.05f, 0.08f).gameObject.AddComponent<pause>());
		Host.Frames(2);
		return pg.GetComponent<player>();
	}

	static inv_inputmanager Open()
	{
		// The pause touch is followed by 70 frames; Single throws unless exactly one
		// inv_inputmanager exists.
		Tap("pausebutton", Began, 70);
		return GameObject.FindObjectsOfType(typeof(inv_inputmanager)).Cast<inv_inputmanager>().Single();
	}

	static string Shown(string name) { return Stage.Find<GUIText>(name).text; }

	[Fact]
	public void Pause_opens_the_menu_its_status_page_shows_the_player_and_closing_resumes()
	{
		player pl = Field();
		pl.money = 345;
		var ca = pl.GetComponent<chara>();

		// Opening the menu has to stop time, so timeScale is 0.
		Open();
		Assert.Equal(0, Time.timeScale);
		Tap("inv_status", Began);

		// w1 is the name in the weapon data of the weapon currently equipped.
		string w1 = Stage.Find<weapondata>("ALL_weapondata").data[pl.weapon[pl.nowequip].dataindex].name;
		// Each stat text has to match its expected string exactly; for instance, "nowhp" shows the
		// hp followed by a slash.
		foreach (var (n, v) in new[] { ("lv", "Lv: " + ca.lv), ("nowhp", ca.nowhp + "/"), ("maxhp", "" + ca.maxhp), ("atk", "" + ca.pw),
			("def", "" + ca.df), ("exp", pl.exp + "/"), ("expmax", "" + pl.maxexp), ("money", "345"), ("w1", w1), ("w2", "なし") })
			Assert.Equal(v, Shown("stat_" + n));

		// Releasing on inv_close has to destroy the menu and its page within 40 frames and set
		// timeScale back to 1.
		Tap("inv_close", Ended, 40);
		Assert.Null(GameObject.Find("inv_manager(Clone)"));
		Assert.Null(GameObject.Find("inv_statustab(Clone)"));
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData("canpause")]
	[InlineData("dead")]
	[InlineData("reloading")]
	[InlineData("handbusy")]
	[InlineData("timestopped")]
	public void Pause_does_nothing_when_the_player_may_not_pause(string why)
	{
		player pl = Field();
		// Each row takes away one precondition, and with any of them missing the pause touch must
		// not create the menu.
		if (why == "canpause") pl.canpause = false;
		if (why == "dead") pl.GetComponent<chara>().nowhp = 0;
		if (why == "reloading") Stage.Find<reload>("hand").nowreloadf = true;
		if (why == "handbusy") Tap("magicbutton", Began); // a spell is out
		if (why == "timestopped") Time.timeScale = 0;

		Tap("pausebutton", Began);
		Assert.Null(GameObject.Find("inv_manager(Clone)"));
	}

	[Fact]
	public void Each_tab_opens_its_page_in_place_of_the_last()
	{
		player pl = Field();
		// A second weapon with dataindex 1 becomes the subweapon, so the status page shows its
		// name as w2.
		pl.weapon.Add(new miscowndata { dataindex = 1, num = 1 });
		pl.subequip = 1;
		inv_inputmanager menu = Open();

		string[] pages = { "inv_statustab", "inv_weapon", "inv_madokitab", "inv_itemtab", "inv_objective", "inv_map", "inv_option" };
		// Tapping each tab in turn has to set nowchoise to its index, create its page and destroy
		// the previous one.
		for (int i = 0; i < tabs.Length; i++)
		{
			Tap("inv_" + tabs[i], Began);
			Assert.Equal(i, menu.nowchoise);
			Assert.NotNull(GameObject.Find(pages[i] + "(Clone)"));
			if (i > 0) Assert.Null(GameObject.Find(pages[i - 1] + "(Clone)"));
			if (i == 0) Assert.Equal(Stage.Find<weapondata>("ALL_weapondata").data[1].name, Shown("stat_w2"));
		}
		// preleft holds the page currently shown.
		GameObject page = menu.preleft;
		Tap("inv_option", Began); // the same tab again keeps its page
		Assert.Same(page, menu.preleft);
		Assert.True(page);
		Assert.Equal(0, Time.timeScale);
		Assert.Empty(Host.Errors);
	}

	// card t of the madoki page's list sits at column t/3, row t%3
	static void Card(int t) { TapAt(180 + 130 * (t / 3), 720 - 80 - 130 * (t % 3), Ended); }

	[Fact]
	public void Madoki_cards_are_equipped_removed_and_thrown_away_by_their_CP()
	{
		player pl = Field();
		pl.GetCard(11); pl.GetCard(1); pl.GetCard(3); // CP 6, 1, 2
		pl.shortcutmagic[1] = 1; // 火炎弾 needs CP 4
		Open();
		Tap("inv_madoki", Began);

		// Card 0 is the first owned card, id 11. Tapping slot0 and then toslot equips it;
		// equipcardindex stores indices into ownedcard and -1 for an empty slot.
		Card(0); Tap("slot0", Ended); Tap("toslot", Ended);
		Assert.Equal(new[] { 0, -1, -1, -1 }, pl.equipcardindex);
		Assert.Equal("合計CP:6", Shown("sumcp"));
		Assert.Null(GameObject.Find("passive_hpregen(Clone)"));

		// Card 2 is id 3 with CP 2; equipped in slot1, it brings the sum from 6 to 8.
		Card(2); Tap("slot1", Ended); Tap("toslot", Ended);
		Assert.Equal("合計CP:8", Shown("sumcp"));
		Assert.NotNull(GameObject.Find("passive_hpregen(Clone)")); // the passive magic at CP 8

		Card(0); Tap("trush", Ended); // an equipped card stays
		Assert.Equal(3, pl.cardnum);
		// Card 1 (id 1) is not equipped, so trush removes it. ownedcard becomes 11, 3, and the
		// slot1 index moves from 2 to 1 to keep pointing at id 3.
		Card(1); Tap("trush", Ended);
		Assert.Equal(new[] { 11, 3 }, pl.ownedcard);
		Assert.Equal(new[] { 0, 1, -1, -1 }, pl.equipcardindex);

		// Picking the equipped card 0 for slot0 again takes it off, leaving only id 3 and a CP of
		// 2.
		Card(0); Tap("slot0", Ended); Tap("toslot", Ended);
		Assert.Equal(new[] { -1, 1, -1, -1 }, pl.equipcardindex);
		Assert.Equal("合計CP:2", Shown("sumcp"));
		Assert.Equal(new[] { 0, -1, -1, -1 }, pl.shortcutmagic); // 火炎弾 dropped, the homing shot kept
		Assert.Empty(Host.Errors);
	}

	// row k of the magic list on the second madoki page
	static void Magic(int k) { TapAt(800, 720 - 350 - 50 * k, Ended); }

	[Fact]
	public void Madoki_tabs_swap_and_unlocked_active_magic_goes_on_a_shortcut()
	{
		player pl = Field();
		pl.GetCard(11); pl.GetCard(3);
		pl.equipcardindex[0] = 0; pl.equipcardindex[1] = 1; // CP 8
		inv_inputmanager menu = Open();
		Tap("inv_madoki", Began);

		// madotab swaps the first madoki page for the second, and preleft follows the swap.
		Tap("madotab", Began);
		Assert.Null(GameObject.Find("inv_madokitab(Clone)"));
		Assert.Equal(GameObject.Find("inv_madokitab2(Clone)"), menu.preleft);
		Assert.Equal("■魔導一覧■現在のCP:8", Shown("skilllist"));

		// With slot2, magic row 1 and toslot, magic 1 goes onto shortcut 2.
		Tap("slot2", Began); Magic(1); Tap("toslot", Began);
		Assert.Equal(1, pl.shortcutmagic[2]);
		Assert.Equal("火炎弾", Shown("skillname"));

		Tap("slot3", Began); Magic(2); Tap("toslot", Began); // passive: not for a shortcut
		Assert.Equal(-1, pl.shortcutmagic[3]);
		Magic(3); // CP 12 not reached: cannot be chosen
		// skillname still shows row 2's magic, which proves row 3 was not chosen.
		Assert.Equal("自然治癒", Shown("skillname"));

		Tap("madotab", Began);
		Assert.Null(GameObject.Find("inv_madokitab2(Clone)"));
		Assert.Equal(GameObject.Find("inv_madokitab(Clone)"), menu.preleft);
		Assert.Empty(Host.Errors);
	}

	// the street stall's ammo shop as the city scene holds it
	static player Shop(int money)
	{
		player pl = Field();
		pl.money = money;
		// Builds the buy button, six texts, three ammo-type buttons and four count buttons (-10,
		// -1, +1, +10), with bulletbuy added last.
		Host.Build(() =>
		{
			Button("bullet_buy", 0.6f, 0.15f);
			foreach (string n in new[] { "buy_ownvalue", "buy_value", "buynum", "keidan", "judan", "sandan" }) new GameObject(n).AddComponent<GUIText>();
			foreach (var (n, y) in new[] { ("kei", 0.8f), ("ju", 0.6f), ("san", 0.4f) }) Button("rotensell_" + n, 0.2f, y);
			string[] counts = { "buy_minus10", "buy_minus", "buy_plus", "buy_plus10" };
			for (int i = 0; i < 4; i++) Button(counts[i], 0.2f + 0.1f * i, 0.15f, 0.05f, 0.08f);
			var g = new GameObject("bulletshop");
			g.AddComponent<AudioSource>();
			g.AddComponent<bulletbuy>();
		});
		Host.Frame();
		return pl;
	}

	[Fact]
	public void Ammo_shop_sells_the_chosen_ammo_for_its_price()
	{
		player pl = Shop(100);
		int owned = pl.ownedmag[0];

		// Light ammo costs 1 G each: +10 then +1 gives 11 for 11 G. Buying adds 11 to ownedmag[0],
		// leaves 100 - 11 = 89 and resets the count to 0.
		Tap("rotensell_kei", Began);
		Tap("buy_plus10", Ended);
		Tap("buy_plus", Ended);
		Assert.Equal("11", Shown("buynum"));
		Assert.Equal("11 G", Shown("buy_value"));
		Tap("bullet_buy", Ended);

		Assert.Equal(owned + 11, pl.ownedmag[0]);
		Assert.Equal(89, pl.money);
		Assert.Equal("0", Shown("buynum"));
		Assert.Equal("89", Shown("buy_ownvalue"));
		Assert.Equal("軽弾  1G  所持 x" + (owned + 11), Shown("keidan"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Ammo_shop_keeps_the_count_at_zero_or_more_and_refuses_what_the_money_does_not_cover()
	{
		player pl = Shop(20);
		int[] owned = (int[])pl.ownedmag.Clone();

		// This ammo costs 3 G each: 10 cost 30 G, more than the 20 held, so the price turns red
		// (0.8, 0, 0) and the buy is refused.
		Tap("rotensell_san", Began);
		Tap("buy_plus10", Ended);
		Assert.Equal("30 G", Shown("buy_value"));
		Assert.Equal(new Color(0.8f, 0, 0), Stage.Find<GUIText>("buy_value").color);
		Tap("bullet_buy", Ended);
		Assert.Equal(owned[2], pl.ownedmag[2]);

		// -1 takes the count to 9, then -10 stops at 0 instead of going negative.
		Tap("buy_minus", Ended);
		Assert.Equal("9", Shown("buynum"));
		Tap("buy_minus10", Ended);
		Assert.Equal("0", Shown("buynum"));
		Tap("bullet_buy", Ended); // nothing to buy
		Assert.Equal(20, pl.money);

		Tap("buy_plus10", Ended);
		// After +10, switching to another ammo type starts its count again at 0.
		Tap("rotensell_ju", Began); // another type starts from zero
		Assert.Equal("0", Shown("buynum"));
		// This type costs 2 G each: 10 cost exactly the 20 held, so the price shows black and
		// money ends at 0.
		Tap("buy_plus10", Ended);
		Assert.Equal("20 G", Shown("buy_value"));
		Assert.Equal(new Color(0, 0, 0), Stage.Find<GUIText>("buy_value").color);
		Tap("bullet_buy", Ended);
		Assert.Equal(owned[1] + 10, pl.ownedmag[1]);
		Assert.Equal(0, pl.money);

		Tap("rotensell_ju", Began); // chosen again: unchosen
		Tap("buy_plus", Ended);
		Assert.Equal("0", Shown("buynum"));
		Assert.Empty(Host.Errors);
	}

	// the logo scene and the title scene with its menu prefabs
	static GameObject Pane(string name, float x, float y, System.Action<GameObject> add)
	{
		// Registers a title/ prefab made of a button, an AudioSource and whatever add attaches.
		return Host.Prefab("title/" + name, () => { var g = Button(name, x, y, 0.2f, 0.1f).gameObject; g.AddComponent<AudioSource>(); add(g); return g; });
	}

	static void TitleScenes(bool touchLast = false)
	{
		// The newgame2 and loadgame1 panes are made first because newgame and loadgame keep them
		// as their next panes.
		GameObject ng2 = Pane("newgame2", 0.3f, 0.4f, g => g.AddComponent<newgame2>().inst = Blank("title/tonew"));
		GameObject lg1 = Pane("loadgame2", 0.3f, 0.25f, g => g.AddComponent<loadgame1>().inst = Blank("title/toload"));
		GameObject ng = Pane("newgame", -0.2f, 0.4f, g => g.AddComponent<newgame>().newgame2 = ng2);
		GameObject lg = Pane("loadgame", -0.2f, 0.25f, g => g.AddComponent<loadgame>().loadgame2 = lg1);
		// The logo scene, at index 0, holds a logo that leads to title.
		Host.RegisterScene("logo", 0, () => Button("logo", 0.5f, 0.5f).gameObject.AddComponent<logo>().scene = "title");
		System.Action fades = () =>
		{
			Button("black", 0.5f, 0.5f, 1, 1).gameObject.AddComponent<baclkfade>();
			Button("jpdese", 0.5f, 0.7f).gameObject.AddComponent<fadeinout>();
			Button("deserted2", 0.5f, 0.6f).gameObject.AddComponent<fadeinout2>();
		};
		Host.RegisterScene("title", 1, () =>
		{
			if (touchLast) fades(); // updated before the touch's fade, they see its end a frame later
			GameObject t = Button("touch", 0.5f, 0.1f).gameObject;
			t.AddComponent<AudioSource>();
			var f = t.AddComponent<fadeinout3>();
			f.config = Blank("title/config");
			f.extra = Blank("title/extra");
			f.credit = Blank("title/credit");
			f.speed = Blank("title/speed");
			f.newgame = ng;
			f.loadgame = lg;
			// With touchLast false, the fades are built after the touch; with it true, before.
			if (!touchLast) fades();
		});
	}

	static readonly Touch anywhere = Host.At(640, 600, Ended);

	// the title: its pictures fade in turn, a touch brings the menu in and it slides in
	static void TitleMenu()
	{
		// 225 frames let the pictures finish fading in before the touch. The 90 frames after it
		// remove the prompt and the pictures and bring in the menu panes.
		Host.Frames(225);
		Assert.True(Stage.Find<fadeinout2>("deserted2").ready);
		Host.Touch(anywhere);
		Host.Frames(90);
		Assert.Null(GameObject.Find("touch"));
		Assert.Null(GameObject.Find("jpdese"));
		Assert.Null(GameObject.Find("deserted2"));
		Assert.NotNull(GameObject.Find("config(Clone)"));
	}

	[Fact]
	public void Logo_leads_to_the_title_whose_menu_starts_a_new_game()
	{
		Stage.Fresh();
		TitleScenes();
		Host.Load("logo");
		// The logo scene is still current after 120 frames, and title is current by frame 170.
		Host.Frames(120);
		Assert.Equal("logo", Application.loadedLevelName);
		Host.Frames(50);
		Assert.Equal("title", Application.loadedLevelName);

		TitleMenu();
		// Releasing on newgame has to create tonew and remove both panes within 70 frames.
		Tap("newgame(Clone)", Ended, 70);
		Assert.NotNull(GameObject.Find("tonew(Clone)"));
		Assert.Null(GameObject.Find("newgame(Clone)"));
		Assert.Null(GameObject.Find("loadgame(Clone)"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void A_touch_skips_the_logo_but_not_the_title_fades()
	{
		Stage.Fresh();
		TitleScenes();
		Host.Load("logo");
		Host.Frames(50);
		// A touch at frame 50 has to bring title in within 50 more, sooner than the untouched
		// logo.
		Host.Touch(anywhere);
		Host.Frames(50);
		Assert.Equal("title", Application.loadedLevelName);

		Host.Frames(60);
		Host.Touch(anywhere); // the pictures are still fading in
		Host.Frames(2);
		// The title's fades are not cut short: neither the touch's fade ends nor jpdese reports
		// ready.
		Assert.False(Stage.Find<fadeinout3>("touch").end);
		Assert.False(Stage.Find<fadeinout>("jpdese").ready);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Load_game_goes_on_and_new_game_stops()
	{
		Stage.Fresh();
		// touchLast puts the picture fades before the touch.
		TitleScenes(true);
		Host.Load("title");
		TitleMenu();
		// Releasing on loadgame sets newgame's endf, so the later tap on newgame leads to toload
		// rather than newgame2.
		Tap("loadgame(Clone)", Ended);
		Assert.True(Stage.Find<newgame>("newgame(Clone)").endf);
		Tap("newgame(Clone)", Ended, 70);
		Assert.Null(GameObject.Find("newgame2(Clone)"));
		Assert.NotNull(GameObject.Find("toload(Clone)"));
		foreach (string gone in new[] { "newgame", "loadgame", "speed", "credit", "config", "extra" }) Assert.Null(GameObject.Find(gone + "(Clone)"));
		Assert.Empty(Host.Errors);
	}

	/// <summary>
	/// Set each time the load scene is built, so it holds the tip from the latest load.
	/// </summary>
	static GUIText tip;

	// the load scene with its tip, and a field whose entrances place the Player by the last scene
	static loadstage Flow()
	{
		// Registers loadscene at index 2 with its tip texts, and field1 at index 3 with the Player
		// and entrances for city (x 10) and dosvil (x -10).
		Stage.Fresh();
		Holders();
		NewGame();
		Host.RegisterScene("loadscene", 2, () => { tip = new GameObject("tip").AddComponent<GUIText>(); new GameObject("tipback").AddComponent<GUIText>(); });
		Host.RegisterScene("field1", 3, () => { Player(Vector3.zero); Entrance("city", 10); Entrance("dosvil", -10); });
		return Stage.Find<loadstage>("ALL_loadlevel");
	}

	static moveplayerbylastscene Entrance(string last, float x)
	{
		// An entrance at (x, 0, 0) that acts when neededlastscene matches the last scene.
		var m = Child("entrance", null, new Vector3(x, 0, 0)).AddComponent<moveplayerbylastscene>();
		m.neededlastscene = last;
		return m;
	}

	[Fact]
	public void A_level_load_passes_the_load_scene_with_a_tip_and_the_player_enters_by_the_last_scene()
	{
		loadstage ls = Flow();
		// The city scene plays a 0.5 s sound and then moves on to field1.
		Host.RegisterScene("city", 5, () =>
		{
			var g = new GameObject("se");
			g.AddComponent<AudioSource>();
			var se = g.AddComponent<playse>();
			se.sound = new AudioClip { length = 0.5f };
			se.nextscene = "field1";
		});
		Host.Load("city");
		Host.Frames(12);
		Assert.Equal("city", Application.loadedLevelName);
		Host.Frames(10);

		// After the load scene, field1 is current and lastscenename is city. The tip is one
		// loadtips line with underscores turned into line breaks, and the Player stands at the
		// city entrance at y 1.
		Assert.Equal("field1", Application.loadedLevelName);
		Assert.Equal("city", ls.lastscenename);
		string[] tips = Resources.Load<TextAsset>("data/loadtips").text.Split('\n');
		Assert.Contains(tip.text, tips.Select(t => t.Replace("_", "\n")));
		Assert.Equal(new Vector3(10, 1, 0), GameObject.Find("Player").transform.position);
		// After placing the Player, no object named entrance remains.
		Assert.Null(GameObject.Find("entrance"));
		Assert.Empty(Host.Errors);
	}

	[Theory]
	[InlineData("dosvil", false, false, -10)]
	[InlineData("city", true, false, 20)]
	[InlineData("city", false, true, 30)]
	[InlineData("nowhere", false, false, 0)]
	public void The_player_enters_by_the_last_scene_or_for_a_quest_or_fast_travel(string last, bool quest, bool ft, float x)
	{
		// Worked rows: dosvil picks x -10; city with a quest picks the whenquest entrance at 20
		// over city's 10; city after fast travel picks whenFT at 30; an unknown scene leaves x at
		// 0.
		loadstage ls = Flow();
		player pl = Player(Vector3.zero).GetComponent<player>();
		Host.Frame();
		ls.lastscenename = last;
		pl.nowquestf = quest;
		pl.lastFT = ft;
		Host.Build(() => { Entrance("city", 10); Entrance("dosvil", -10); Entrance("", 20).whenquest = true; Entrance("", 30).whenFT = true; });
		Host.Frame();
		Assert.Equal(new Vector3(x, 1, 0), pl.transform.position);
	}

	[Fact]
	public void When_the_music_ends_the_village_loads_and_a_load_without_picture_shows_no_tip()
	{
		loadstage ls = Flow();
		// dosvil is registered with no builder, as an empty scene.
		Host.RegisterScene("dosvil", 7, null);
		Host.RegisterScene("ending", 9, () =>
		{
			var a = new GameObject("music").AddComponent<AudioSource>();
			a.clip = new AudioClip { length = 1 };
			a.Play(); // play on awake
			a.gameObject.AddComponent<loadnextbymusic>();
		});
		// The 1 s track keeps ending current for 25 frames; within 10 more, dosvil is loaded
		// through the load scene and a tip is set.
		Host.Load("ending");
		Host.Frames(25);
		Assert.Equal("ending", Application.loadedLevelName);
		Host.Frames(10);
		Assert.Equal("dosvil", Application.loadedLevelName);
		Assert.Equal("ending", ls.lastscenename);
		Assert.NotEqual("", tip.text);

		// LoadLevel with false loads ending within two frames, and the tip text reads empty.
		ls.LoadLevel("ending", false);
		Host.Frames(2);
		Assert.Equal("ending", Application.loadedLevelName);
		Assert.Equal("", tip.text);
		Assert.Empty(Host.Errors);
	}

	static T Picture<T>(string name) where T : MonoBehaviour
	{
		// Makes a grey picture that is fully transparent, so each fading script starts from alpha
		// 0.
		GUITexture g = Button(name, 0.5f, 0.5f);
		g.color = new Color(0.5f, 0.5f, 0.5f, 0);
		return g.gameObject.AddComponent<T>();
	}

	[Fact]
	public void Pictures_fade_in_and_out_and_hand_on_to_what_follows()
	{
		Stage.Fresh();
		GameObject next = null; picturefade pic = null; colorendand dark = null; GUITexture area = null, boss = null;
		Host.Build(() =>
		{
			pic = Picture<picturefade>("pic");
			// skipf lets a touch skip the picture, and middlefirstf makes it spawn its middle
			// object first, with a draw time of 3.
			pic.skipf = pic.middlefirstf = true;
			pic.drawtime = 3;
			pic.middleinstant = Blank("prehab/ui/mid");
			pic.nextinstant = Blank("prehab/ui/next");
			next = new GameObject("next");
			next.SetActive(false);
			dark = Picture<colorendand>("dark");
			dark.next = next;
			var an = Picture<areanamedraw>("area");
			an.begintime = an.drawtime = 1;
			Picture<bossnamedraw>("boss").drawtime = 1;
		});
		area = Stage.Find<GUITexture>("area");
		boss = Stage.Find<GUITexture>("boss");
		// After 20 frames the area name is still at alpha 0 and the middle object is not yet made;
		// by 40 it exists but next does not.
		Host.Frames(20);
		Assert.Equal(0, area.color.a);
		Assert.Null(GameObject.Find("mid(Clone)"));
		Host.Frames(20);
		Assert.NotNull(GameObject.Find("mid(Clone)"));
		Assert.Null(GameObject.Find("next(Clone)"));
		Host.Touch(anywhere); // skips the picture
		Host.Frames(5);
		// The skip destroys pic and spawns next(Clone); then dark activates the next object and
		// destroys itself.
		Assert.False(pic);
		Assert.NotNull(GameObject.Find("next(Clone)"));
		Host.Frames(15);
		Assert.True(next.activeSelf);
		Assert.False(dark);

		// With time stopped, the area name hides. After 40 normal frames it shows at over half
		// alpha, while the boss name waits at 0 until BeginDraw.
		Time.timeScale = 0;
		Host.Frame();
		Assert.False(area.enabled);
		Time.timeScale = 1;
		Host.Frames(40);
		Assert.True(area.enabled);
		Assert.True(area.color.a > 0.49f);
		Assert.Equal(0, boss.color.a);
		boss.SendMessage("BeginDraw");
		Host.Frames(30);
		Assert.True(boss.color.a > 0.4f);
		Host.Frames(150);
		// After their draw times, both name pictures are destroyed.
		Assert.False(area);
		Assert.False(boss);
		Assert.Empty(Host.Errors);
	}
}
