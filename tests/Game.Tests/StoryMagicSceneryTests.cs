/*
 * Drives game components through the host's frame loop and checks what the scenes hold afterwards.
 * Each test starts with Stage.Fresh, builds objects with Make, Build, Prefab or Hero, advances
 * frames, then asserts on scene contents, component fields and an empty Host.Errors. Hero gives a
 * field scene with a new game's Player. Dummy gives a 500-HP target with zero defence, so damage
 * is plain subtraction from 500. Tests share static state such as savedata, Time.timeScale and the
 * scene, and test parallelization is disabled for the assembly, so they run one at a time.
 */
using System;
using System.IO;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;
using static FieldScene;
using static StandIn.Host;

// Story events, magic and scenery
public class StoryMagicSceneryTests
{
	// a new game's Player in a field scene
	static player Hero(Vector3 at)
	{
		// The scene is registered under index 7, which the visited-area test relies on: an object
		// referring to 7 stays and one referring to 8 is removed.
		Host.RegisterScene("dosvil", 7, null);
		Host.Load("dosvil");
		Holders();
		NewGame();
		GameObject pg = Player(at);
		Frame();
		return pg.GetComponent<player>();
	}

	/// <summary>
	/// HP 500 and df 0 let the magic tests write damage as 500 minus the attack, e.g. 500 - (pw +
	/// 60); the attribute decides whose side the target is on (1 enemy, 0 the Player's side).
	/// </summary>
	static chara Dummy(string name, Vector3 at, int attribute)
	{
		return Make<chara>(name, at, (g, ca) =>
		{
			g.AddComponent<Animator>();
			g.AddComponent<CapsuleCollider>();
			ca.attribute = attribute;
			ca.maxhp = ca.nowhp = 500;
			ca.df = 0;
			ca.addnavmesh = false;
		});
	}

	/// <summary>
	/// c is set inside the lambda and returned after Build, so it stays null unless the callback
	/// has run by then. A GameObject already carries its Transform, so for T == Transform the
	/// existing one is taken instead of adding another.
	/// </summary>
	static T Make<T>(string name, Vector3 at, Action<GameObject, T> set = null) where T : Component
	{
		T c = null;
		Build(() =>
		{
			var g = new GameObject(name);
			g.transform.position = at;
			c = typeof(T) == typeof(Transform) ? (T)(Component)g.transform : g.AddComponent<T>();
			if (set != null) set(g, c);
		});
		return c;
	}

	static bool Has(string name) { return GameObject.Find(name) != null; }

	/// <summary>
	/// Counts objects by both name and exact position, so clones of one prefab spawned at different
	/// spots can be told apart.
	/// </summary>
	static int Count(string name, Vector3 at) { return Array.FindAll(GameObject.FindObjectsOfType(typeof(Transform)), t => t.name == name && ((Transform)t).position == at).Length; }

	static T Make<T>(string name, Action<GameObject, T> set = null) where T : Component { return Make(name, Vector3.zero, set); }

	// ---- story events ----

	[Fact]
	public void A_villagers_talk_opens_on_the_talk_button_runs_its_lines_and_goes_on()
	{
		Stage.Fresh();
		player pl = Hero(Vector3.zero);
		pl.mainprogress = 0;
		// The talk prefab's testaddtext points at the event/next blank; next(Clone) appearing at
		// the end shows that the lines ran through.
		GameObject talk = Prefab("event/talk", () => { GameObject next = Blank("event/next"); var g = new GameObject("talk"); g.AddComponent<GUIText>(); g.AddComponent<testaddtext>().nextinstant = next; return g; });
		GameObject button = Prefab("prehab/ui/talkbutton", () => Button("talkbutton", 0.5f, 0.3f).gameObject);
		Build(() =>
		{
			var v = new GameObject("村人");
			v.transform.position = new Vector3(0, 0, 20);
			v.AddComponent<Animator>();
			v.AddComponent<chara>().addnavmesh = false;
			// The trigger sphere of radius 3 sits under the villager at (0, 0, 20); the Player's
			// TALKBALL child at (0, 1, 0.5) is what enters it.
			GameObject area = Child("talkarea", Child("Mesh", v, Vector3.zero), Vector3.zero);
			var sph = area.AddComponent<SphereCollider>();
			sph.isTrigger = true;
			sph.radius = 3;
			var ft = area.AddComponent<fieldtalk>();
			ft.talkpath_byprogress = new[] { "talk/murabito0" };
			ft.voidtalkobj = talk;
			ft.talkbutton = button;
			GameObject ball = Child("talkball", pl.gameObject, new Vector3(0, 1, 0.5f));
			ball.tag = "TALKBALL";
			ball.AddComponent<SphereCollider>();
		});
		// At z 0 the ball is about 19.5 from the villager, far outside radius 3, so no button
		// appears.
		Frames(3);
		Assert.False(Has("talkbutton(Clone)"));

		// At z 18 the ball is about 1.5 from the villager, inside the sphere, so the button
		// appears.
		pl.transform.position = new Vector3(0, 0, 18);
		Frames(2);
		Assert.True(Has("talkbutton(Clone)"));
		Host.Touch(On("talkbutton(Clone)", TouchPhase.Ended));
		Frames(3);
		GUIText shown = GameObject.Find("talk(Clone)").GetComponent<GUIText>();
		// While the talk runs, both the talk button and the GUIs object are gone.
		Assert.False(Has("talkbutton(Clone)") || Has("GUIs"));
		// Each line of the text file is shown in turn with "_" turned into a line break, and a tap
		// anywhere moves on to the next.
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "talk", "murabito0.txt")))
		{
			Assert.Equal(line.Replace("_", "\n"), shown.text);
			Host.Touch(Host.At(100, 100, TouchPhase.Ended));
			Frame();
		}
		Frame();
		Assert.False(Has("talk(Clone)"));
		// After the last line the talk removes itself, its next object is spawned and GUIs is
		// back.
		Assert.True(Has("next(Clone)") && Has("GUIs"));
		Assert.Empty(Errors);
	}

	[Theory]
	[InlineData(new[] { 2, 3 }, false, false)] // of 2 and 3
	[InlineData(new[] { 2 }, false, true)]
	[InlineData(new int[0], true, false)]
	[InlineData(new[] { 3 }, true, true)]
	[InlineData(new[] { 3 }, false, false, true)] // OR: of 2 or 3
	[InlineData(new int[0], false, true, true)]
	public void Sub_events_decide_what_stays_and_a_removed_talk_goes_nowhere(int[] done, bool not, bool kept, bool or = false)
	{
		Stage.Fresh();
		player pl = Hero(Vector3.zero);
		foreach (int i in done) pl.subevent[i] = true;
		// With indices 2 and 3: plain mode removes the object once both are done ({2,3} removed,
		// {2} kept); not inverts this ({} removed, {3} kept); OR removes it when either is done
		// ({3} removed, {} kept).
		Make<deletebysubevent>("event", (g, d) =>
		{
			d.subeventindex = new[] { 2, 3 };
			d.not = not;
			d.OR = or;
			var t = g.AddComponent<testaddtext>();
			// Whether the object is kept or removed, next(Clone) must be absent within the two
			// frames; begintime is set high for that.
			t.begintime = 100;
			t.nextinstant = Blank("event/next");
		});
		Frames(2);
		Assert.Equal(kept, Has("event"));
		Assert.False(Has("next(Clone)"));
		Assert.Empty(Errors);
	}

	[Fact]
	public void Flags_visited_areas_progress_and_chance_keep_or_remove_their_objects()
	{
		Stage.Fresh();
		player pl = Hero(Vector3.zero);
		// Progress 1 selects index 1 of each inst array: "late" is spawned, byprogress2's null
		// spawns nothing, and both instbyprogress objects are removed.
		savedata.SetProgress(10, 1);
		GameObject early = Blank("event/early"), late = Blank("event/late");
		Make<getsubtrue>("flag", (g, s) => s.trueindex = 5);
		Make<deletebyvisitedarea>("seen", (g, d) => d.refersceneindex = 7);
		Make<deletebyvisitedarea>("unseen", (g, d) => d.refersceneindex = 8);
		Make<instbyprogress>("byprogress", (g, d) => d.inst = new[] { early, late });
		Make<instbyprogress>("byprogress2", (g, d) => d.inst = new[] { early, null });
		// Probability 1 always removes its object and 0 never does, so the test stays
		// deterministic.
		Make<deletepercent>("always", (g, d) => d.deleteprobability = 1);
		Make<deletepercent>("never", (g, d) => d.deleteprobability = 0);
		Frames(2);

		Assert.True(pl.subevent[5]);
		Assert.All(new[] { "flag", "unseen", "early(Clone)", "byprogress", "byprogress2", "always" }, n => Assert.False(Has(n)));
		Assert.All(new[] { "seen", "late(Clone)", "never" }, n => Assert.True(Has(n)));
		Assert.Empty(Errors);
	}

	[Theory]
	[InlineData(typeof(eventhollow), "Attack", "attack")]
	[InlineData(typeof(eventishl), "Dodge", "dodge")]
	[InlineData(typeof(eventrodis), "Slide", "slide")]
	public void Event_actors_set_a_move_and_clear_it_after_a_tenth_of_a_second(Type actor, string move, string parameter)
	{
		Stage.Fresh();
		// The actor script is added by Type from the theory data, next to the Animator it drives.
		Animator am = Make<Animator>("actor", (g, a) => g.AddComponent(actor));
		Frame();
		am.SendMessage(move); // the cut's clip event
		// The bool is still set after one frame (about 0.033 s at 30 frames a second) and cleared
		// after four (about 0.13 s), which brackets a tenth of a second.
		Assert.True(am.GetBool(parameter));
		Frame();
		Assert.True(am.GetBool(parameter));
		Frames(3);
		Assert.False(am.GetBool(parameter));
		Assert.Empty(Errors);
	}

	[Fact]
	public void Time_stops_while_the_stopper_lives_and_runs_again_after_if_it_unlocks()
	{
		Stage.Fresh();
		// Each pass checks that time stays stopped while the stopper lives; after it is destroyed,
		// only the unlocking one sets timeScale back to 1.
		foreach (bool unlock in new[] { true, false })
		{
			var stop = Make<duringalivetimestop>("stop", (g, t) => t.deadandunlockpause = unlock);
			Frames(2);
			Assert.Equal(0f, Time.timeScale);
			UnityEngine.Object.Destroy(stop.gameObject);
			Frame();
			Assert.Equal(unlock ? 1f : 0f, Time.timeScale);
		}
	}

	[Fact]
	public void Cut_scene_helpers_move_the_camera_player_and_effects()
	{
		Stage.Fresh();
		player pl = Hero(new Vector3(1, 0, 2));
		var gui = Make<Camera>("aboveGUIcamera");
		var target = Make<Transform>("target", new Vector3(0, 5, 10));
		var cam = Make<focus>("cutcamera", (g, f) => { f.target = target; g.AddComponent<Reaktion.JitterMotion>(); g.AddComponent<forcejitterzero>(); });
		var fx = Make<EffectCutCamera>("fx", (g, e) => e.va = g.AddComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>());
		// Hiding disables the GUI camera and lifts the Player 2000 above its shown height (y 2001
		// against 1); showing undoes both.
		Make<playeractivechange>("hide", (g, p) => p.activef = false);
		Frames(2);
		Assert.False(gui.enabled);
		Assert.Equal(2001f, pl.transform.position.y, 1);
		Make<playeractivechange>("show", (g, p) => p.activef = true);
		Frame();
		Assert.True(gui.enabled);
		Assert.Equal(new Vector3(1, 1, 2), pl.transform.position);

		// Within 30 frames (one second) the camera must come within 0.1 of the target, and Zero
		// must set the jitter's position frequency to 0.
		cam.SendMessage("BeginMove");
		cam.SendMessage("Zero");
		Frames(30);
		Assert.True(Vector3.Distance(cam.transform.position, target.position) < 0.1f);
		Assert.Equal(0f, cam.GetComponent<Reaktion.JitterMotion>().positionFrequency);

		// The aberration reads 0.8 after 15 frames and is back to 0 by frame 31.
		fx.WaveChoromatic(1f, 0.8f);
		Frames(15);
		Assert.Equal(0.8f, fx.va.chromaticAberration, 1);
		Frames(16);
		Assert.Equal(0f, fx.va.chromaticAberration, 2);
		Assert.Empty(Errors);
	}

	[Fact]
	public void Cut_scene_objects_rename_remove_spawn_step_and_change_the_sky()
	{
		Stage.Fresh();
		var sky = Make<Skybox>("Main Camera");
		Material night = new Material((Shader)null), dawn = new Material((Shader)null);
		GameObject thing = Blank("event/thing");
		Make<Transform>("doomed");
		// The deleter removes the "doomed" object made just before it, which is asserted below.
		Make<AwakeAndDeleteSomething>("deleter", (g, a) => a.name = "doomed");
		Make<ChangeName>("renamed", (g, c) => c.wantedname = "ガイド");
		Make<getbornandinstsomething>("born", (g, b) => b.something = thing);
		Make<spawnsomething>("spawner", new Vector3(3, 0, 0), (g, s) => { s.spawn = thing; s.gaptime = 1; });
		var rodis = Make<eventrodis>("rodis", new Vector3(4, 0, 0), (g, e) => { e.ashioto = thing; g.AddComponent<Animator>(); });
		var soldier = Make<sol_gun_eve>("soldier", (g, e) => g.AddComponent<Animator>());
		Frames(2);
		// Footstep spawns the thing at rodis's own position (4, 0, 0), and huttobi sets the
		// soldier's die bool.
		rodis.SendMessage("Footstep"); // the clips' events
		soldier.SendMessage("huttobi");
		Assert.Equal(1, Count("thing(Clone)", new Vector3(4, 0, 0)));
		Assert.True(soldier.GetComponent<Animator>().GetBool("die"));
		Assert.False(Has("doomed"));
		Assert.True(Has("ガイド"));
		// getbornandinstsomething spawns one clone at its own spot, the origin.
		Assert.Equal(1, Count("thing(Clone)", Vector3.zero));
		Frames(32);
		// After 34 frames (a little over one second) with gaptime 1, the spawner has two clones at
		// (3, 0, 0).
		Assert.Equal(2, Count("thing(Clone)", new Vector3(3, 0, 0)));

		Make<ChangeSkybox>("sky", (g, c) => c.changesky = night);
		Frames(2);
		Assert.Same(night, sky.material);
		// skychange waits on its fade texture: at alpha 0.2 the sky is still night, and once alpha
		// is raised to 0.5 it becomes dawn.
		var fade = Make<skychange>("fade", (g, c) => { c.changesky = dawn; g.AddComponent<GUITexture>().color = new Color(0, 0, 0, 0.2f); });
		Frames(2);
		Assert.Same(night, sky.material);
		fade.GetComponent<GUITexture>().color = new Color(0, 0, 0, 0.5f);
		Frame();
		Assert.Same(dawn, sky.material);
		Assert.Empty(Errors);
	}

	// ---- magic ----

	// a prefab at magic/name: a spell, a fire on the floor (2) or an effect (0)
	static T Ball<T>(string name, float radius = 0.5f) where T : Component
	{
		T c = null;
		Prefab("magic/" + name, () =>
		{
			var g = new GameObject(name);
			// Only the default radius 0.5 gets a ParticleSystem (a spell); radius 0 gets no
			// collider (an effect) and 2 gets a wide trigger (a fire on the floor).
			if (radius == 0.5f) g.AddComponent<ParticleSystem>();
			if (radius > 0) { var s = g.AddComponent<SphereCollider>(); s.isTrigger = true; s.radius = radius; }
			// As with Make, c is set inside the factory, so the returned component depends on
			// Prefab having run it.
			return (c = g.AddComponent<T>()).gameObject;
		});
		return c;
	}

	static void FireSpell()
	{
		// Wires the fire spell to its burn effect on the feet, its floor fire and its hit and
		// impact blanks, so one cast can reach each of them.
		var f = Ball<fire_ready>("fire_ready");
		f.fire_feet = Ball<status_burned>("fire_feet", 0).gameObject;
		f.FF = Ball<firefloor>("FF", 2).gameObject;
		f.firehit = Blank("magic/firehit");
		f.fireimpact = Blank("magic/Fireimpact");
	}

	// a touch on the magic button, let go some frames later
	static void Cast(int frames)
	{
		Host.Touch(On("magicbutton", TouchPhase.Began));
		Frames(frames);
		Host.Touch(On("magicbutton", TouchPhase.Ended));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void A_fire_cast_spends_mp_circles_the_hand_flies_hits_and_burns_the_burnable(bool burnable)
	{
		Stage.Fresh();
		player pl = Hero(Vector3.zero);
		chara pc = pl.GetComponent<chara>();
		pl.shortcutmagic[0] = 1; // 火炎弾 (MP 2)
		// MP 1 is below the spell's cost of 2, so the first cast must fail.
		pl.nowmp = 1;
		FireSpell();
		chara foe = Dummy("的", new Vector3(0, 1.4f, 8), 1);
		foe.burnable = burnable;
		Frame();
		var hand = GameObject.Find("hand").GetComponent<magicuse>();
		Transform wrist = GameObject.Find("tekubi_L_").transform;
		Cast(2); // MP short
		pl.choisemagic = 1;
		pl.nowmp = 3;
		Cast(2); // an empty slot
		pl.choisemagic = 0;
		Time.timeScale = 0; // the menu is open
		Cast(2);
		Time.timeScale = 1;
		Frame();
		// None of the three failed casts (MP short, empty slot 1, time stopped) spawns a spell or
		// spends MP.
		Assert.False(Has("fire_ready(Clone)"));
		Assert.Equal(3, pl.nowmp);

		// Pressing alone spends the MP (3 to 1) and takes the hand; the spell then circles within
		// 0.79 of the left wrist for nine frames without hurting anyone.
		Host.Touch(On("magicbutton", TouchPhase.Began));
		Frame();
		Assert.Equal(1, pl.nowmp);
		Assert.False(hand.ready);
		GameObject spell = GameObject.Find("fire_ready(Clone)");
		for (int i = 0; i < 9; i++)
		{
			Frame();
			Assert.True(Vector3.Distance(spell.transform.position, wrist.position) <= 0.79f);
		}
		Assert.Equal(500, foe.nowhp);

		Host.Touch(On("magicbutton", TouchPhase.Ended));
		// Releasing fires it; waits up to 30 frames for the hit, which deals pw + 60 against df 0.
		for (int f = 0; f < 30 && foe.nowhp == 500; f++) Frame();
		Assert.Equal(500 - (pc.pw + 60), foe.nowhp);
		int hit = foe.nowhp;
		Frames(35);
		// Only a burnable target gets fire_feet as a child and loses 10 more HP within the 35
		// frames; the hand is free again and no floor fire is left.
		Assert.Equal(burnable, foe.transform.FindChild("fire_feet(Clone)") != null);
		Assert.Equal(burnable ? hit - 10 : hit, foe.nowhp);
		Assert.False(Has("fire_ready(Clone)"));
		Assert.True(hand.ready);
		Assert.False(Has("FF(Clone)"));
		// With the caster at 0 HP a full cast spends nothing and spawns nothing.
		pc.nowhp = 0; // the dead cast nothing
		pl.nowmp = 3;
		Cast(2);
		Assert.False(Has("fire_ready(Clone)"));
		Assert.Equal(3, pl.nowmp);
		Assert.Empty(Errors);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void The_homing_shot_turns_to_the_enemy_off_to_the_side_and_frees_the_hand_when_it_ends(bool enemy)
	{
		Stage.Fresh();
		player pl = Hero(Vector3.zero); // a new game: slot 0 holds ホーミング弾 (MP 1)
		chara pc = pl.GetComponent<chara>();
		Ball<homing_ready>("homing");
		chara foe = enemy ? Dummy("敵", new Vector3(7, 1.4f, 1), 1) : null;
		// With df 10 the hit becomes pw + 60 - 10, so defence is subtracted straight from the
		// damage.
		if (enemy) foe.df = 10;
		Frame();
		var hand = GameObject.Find("hand").GetComponent<magicuse>();
		var gun = GameObject.Find("mz").GetComponent<mazzleflash>();
		int mp = pl.nowmp;
		Cast(3);
		Assert.Equal(mp - 1, pl.nowmp);
		Assert.False(hand.ready);
		if (enemy)
		{
			for (int f = 0; f < 30 && foe.nowhp == 500; f++) Frame();
			Assert.Equal(500 - (pc.pw + 60 - 10), foe.nowhp);
			Frames(10);
		}
		else
		{
			// With no enemy the shot still lives after 100 frames and is gone by 120, freeing the
			// hand.
			Frames(100);
			Assert.True(Has("homing(Clone)"));
			Frames(20);
		}
		Assert.False(Has("homing(Clone)"));
		Assert.True(hand.ready);
		// Once the hand is free, the gun fires and the magazine drops by one.
		int mag = gun.nowmag;
		Host.Touch(On("Fire", TouchPhase.Began));
		Frame();
		Assert.Equal(mag - 1, gun.nowmag);
		Assert.Empty(Errors);
	}

	[Theory]
	[InlineData(0)] // a friend of the Player's attribute is not hit
	[InlineData(-1)] // a wall
	public void A_miss_sets_the_floor_alight_and_it_burns_only_the_other_side(int attribute)
	{
		Stage.Fresh();
		player pl = Hero(Vector3.zero);
		pl.shortcutmagic[0] = 1;
		FireSpell();
		// The spell passes through a target of the Player's attribute but stops at a wall; either
		// way it falls short and sets the floor alight.
		if (attribute == 0) Dummy("仲間", new Vector3(0, 1.4f, 6), 0);
		else Make<BoxCollider>("壁", new Vector3(0, 1.4f, 6));
		chara foe = Dummy("敵", new Vector3(1, 0, 6), 1), mate = Dummy("味方", new Vector3(-1, 0, 6), 0);
		foe.gameObject.AddComponent<CharacterController>(); // two colliders, burnt once a second
		Frame();
		Cast(3);
		for (int f = 0; f < 30 && !Has("FF(Clone)"); f++) Frame();
		Assert.True(Has("FF(Clone)"));
		Frames(70);
		// 470, 455 and 425 are two, three and five burns of 15; the mate of attribute 0 stays at
		// 500.
		Assert.Equal(470, foe.nowhp);
		Assert.Equal(500, mate.nowhp);
		// Only 30 of these 60 frames advance time, one second in all, which must give exactly one
		// more burn (470 to 455), despite the foe's two colliders.
		for (int f = 0; f < 30; f++) { Frame(); Time.timeScale = 0; Frame(); Time.timeScale = 1; } // each physics step followed by a frame with none (time stopped), as when frames outrun physics
		Assert.Equal(455, foe.nowhp);
		Frames(120);
		Assert.False(Has("FF(Clone)"));
		Assert.Equal(425, foe.nowhp); // knocked back a little by each burn, out of the fire after the fifth
		Assert.Empty(Errors);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Faint_turns_a_brainwashable_enemy_and_it_falls_after_15_seconds(bool brainwashable)
	{
		Stage.Fresh();
		player pl = Hero(Vector3.zero);
		pl.shortcutmagic[0] = 3; // 洗脳
		var faint = Ball<faint_ready>("faint_ready");
		faint.hit = Blank("magic/hit");
		faint.feet = Blank("magic/feet");
		chara foe = Dummy("敵", new Vector3(0, 1.4f, 6), 1);
		foe.cansennou = brainwashable;
		Frame();
		Cast(3);
		Frames(20);
		Assert.Equal(0, pl.nowmp);
		// Only a brainwashable foe switches to attribute 0 and gets timetodeath.
		Assert.Equal(brainwashable ? 0 : 1, foe.attribute);
		Assert.Equal(brainwashable, foe.GetComponent<timetodeath>() != null);
		// 450 frames are 15 seconds; the turned foe ends at 0 HP, the other keeps 500, and neither
		// has timetodeath afterwards.
		Frames(15 * 30);
		Assert.Equal(brainwashable ? 0 : 500, foe.nowhp);
		Assert.Null(foe.GetComponent<timetodeath>());
		Assert.Empty(Errors);
	}

	[Fact]
	public void A_wisp_chants_then_strikes_with_its_collider_until_the_bolt_ends()
	{
		Stage.Fresh();
		var wisp = Make<lev_wisho>("wisp", (g, w) =>
		{
			GameObject chant = Child("eisho", g, Vector3.zero), bolt = Child("burn", g, Vector3.zero);
			w.thu_eisho = chant.AddComponent<ParticleSystem>();
			w.thu_burn = bolt.AddComponent<ParticleSystem>();
			w.thu_eisho.loop = w.thu_burn.loop = false; // one-shots of 1 s and 0.5 s
			w.thu_eisho.duration = 1;
			w.thu_burn.duration = 0.5f;
			w.thu_eisho_au = chant.AddComponent<AudioSource>();
			w.thu_burn_au = bolt.AddComponent<AudioSource>();
			w.thu_burn_sc = bolt.AddComponent<SphereCollider>();
			w.thu_burn_sc.enabled = false;
		});
		int f = 0;
		while (!wisp.thu_eisho.isPlaying && f++ < 3000) Frame();
		Assert.True(wisp.thu_eisho.isPlaying);
		// The chant lasts 1 s (30 frames): the collider is still off at 25 frames, on at 33 once
		// the 0.5 s bolt has begun, and off again at 49 after it ends.
		Frames(25);
		Assert.False(wisp.thu_burn_sc.enabled);
		Frames(8);
		Assert.True(wisp.thu_burn_sc.enabled);
		Frames(16);
		Assert.False(wisp.thu_burn_sc.enabled);
		Assert.Empty(Errors);
	}

	// ---- scenery ----

	[Fact]
	public void Scenery_turns_glides_walks_sorts_and_steps_as_written()
	{
		Stage.Fresh();
		// speed 3 gives z 3 after one frame and 180 after sixty, i.e. 3 degrees a frame.
		var turn = Make<rotationY>("windmill", (g, r) => r.speed = 3);
		var whirl = Make<uzu>("uzu", (g, u) => u.degspeed = 2);
		// Start and end are about 46.1 apart; one frame must bring the camera to 40–45 from the
		// end, and 60 frames within 0.1.
		var cam = Make<citycamera_updown>("citycamera", (g, c) => { c.startpos = new Vector3(0, 50, 0); c.endpos = new Vector3(0, 5, -10); c.ikioi = 0.1f; });
		var goal = Make<Transform>("goal", new Vector3(10, 0, 0));
		var walker = Make<navtest>("walker", (g, n) => { n.target = goal; g.AddComponent<NavMeshAgent>().enabled = false; });
		var sign = Make<MeshRenderer>("sign", (g, mr) =>
		{
			var s = g.AddComponent<SortingLayer>();
			// layerName and orderInLayer are non-public fields, so they are set by reflection;
			// SortingLayer must copy them onto the renderer in the first frame.
			foreach (var f in new[] { ("layerName", (object)"Front"), ("orderInLayer", 4) }) typeof(SortingLayer).GetField(f.Item1, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(s, f.Item2);
		});
		// The footstep plays a 0.5 s clip straight away, and its object is gone within 60 frames.
		var step = Make<AudioSource>("step", (g, a) => g.AddComponent<footstep>().sou = new[] { new AudioClip { length = 0.5f } });
		Frame();
		Assert.Equal("Front", sign.sortingLayerName);
		Assert.Equal(4, sign.sortingOrder);
		Assert.True(step.isPlaying);
		Assert.Equal(3f, turn.transform.eulerAngles.z, 2);
		Assert.InRange(Vector3.Distance(cam.transform.position, new Vector3(0, 5, -10)), 40f, 45f);
		Frames(59);
		Assert.Equal(180f, turn.transform.eulerAngles.z, 1);
		Assert.Equal(0f, whirl.transform.eulerAngles.x, 2);
		Assert.True(whirl.transform.eulerAngles.z > 100);
		Assert.True(Vector3.Distance(cam.transform.position, new Vector3(0, 5, -10)) < 0.1f);
		Assert.False(Has("step"));
		Assert.Equal(7f, walker.transform.position.x, 1);
		Assert.Empty(Errors);
	}

	[Fact]
	public void Far_scenery_stops_its_particles_and_hides_near_scenery_shows_them()
	{
		Stage.Fresh();
		var pl = Make<Transform>("Player");
		// With the Player at the origin, both objects are 100 away; after 61 frames the smoke
		// stops and the house is hidden.
		var smoke = Make<ParticleSystem>("smoke", new Vector3(0, 0, 100), (g, p) => g.AddComponent<distance_delparticle>());
		GameObject house = null;
		Make<distance_disactive>("far", (g, d) => d.child = house = Child("house", g, new Vector3(0, 0, 100)));
		smoke.Play();
		Frames(61);
		Assert.False(smoke.isPlaying);
		Assert.False(house.activeSelf);
		// At z 90 the Player is 10 away, so within 61 frames both come back.
		pl.position = new Vector3(0, 0, 90);
		Frames(61);
		Assert.True(smoke.isPlaying);
		Assert.True(house.activeSelf);
		// With its child destroyed, the distance_disactive object removes itself.
		UnityEngine.Object.Destroy(house);
		Frames(61);
		Assert.False(Has("far"));
		Assert.Empty(Errors);
	}

	[Fact]
	public void Mesh_merger_makes_one_skinned_mesh_from_the_childrens_meshes()
	{
		Stage.Fresh();
		Material stone = new Material((Shader)null);
		var town = Make<MeshMerger>("town", (g, m) =>
		{
			for (int i = 0; i < 2; i++)
			{
				GameObject part = Child("part" + i, g, new Vector3(i, 0, 0));
				// part0 has 3 vertices and triangle {0,1,2}; part1 has 4 and triangle {0,1,3}.
				// Merged, part1's indices are offset by 3 to {3,4,6}, and its four vertices are
				// weighted to bone 1.
				part.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new Vector3[3 + i], normals = new Vector3[3 + i], uv = new Vector2[3 + i], triangles = new[] { 0, 1, 2 + i } };
				part.AddComponent<MeshRenderer>().material = stone;
			}
		});
		Frame();
		var skin = town.GetComponent<SkinnedMeshRenderer>();
		Mesh m = skin.sharedMesh;
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 6 }, m.triangles);
		Assert.Equal(new[] { 0, 0, 0, 1, 1, 1, 1 }, Array.ConvertAll(m.boneWeights, b => b.boneIndex0));
		Assert.Equal(new[] { "part0", "part1" }, Array.ConvertAll(skin.bones, b => b.name));
		Assert.Same(stone, skin.material);
		// The source renderers are disabled once the merged skinned mesh takes over.
		Assert.False(GameObject.Find("part0").GetComponent<MeshRenderer>().enabled);
		Assert.Empty(Errors);
	}

	[Theory]
	[InlineData(false, 1.2f)]
	[InlineData(true, 0f)]
	public void A_walker_pushes_loose_bodies_but_not_kinematic_ones(bool kinematic, float speed)
	{
		Stage.Fresh();
		var body = Make<Rigidbody>("crate", new Vector3(0, 0.5f, 1.4f), (g, rb) => { rb.isKinematic = kinematic; g.AddComponent<BoxCollider>(); });
		// The walker moves forward into the crate 1.4 ahead; a loose body must gain z speed 1.2, a
		// kinematic one none.
		Make<CharacterController>("walker", (g, c) => { g.AddComponent<CharacterMotorZ>().inputMoveDirection = Vector3.forward; g.AddComponent<push>().pushPower = 36; });
		Frame();
		Assert.Equal(speed, body.velocity.z, 2);
		Assert.Empty(Errors);
	}
}
