/*
 * Drives the gun, lock-on and enemy scripts inside a scripted field scene and checks their effects
 * through public fields. Each test starts with Field, which resets the stage, seeds Random with 5,
 * builds the holders, a new game and the Player, and returns the gun and player components. Target
 * and Spawn then place enemies that face -z, back toward the Player at the origin. Input goes
 * through Host.Touch on named buttons, so every assertion depends on how many frames run between
 * an input and the check. Attack parts are wired by hand and their clip events are sent with
 * SendMessage, and every test ends by requiring Host.Errors to be empty.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// The gun and the enemies
public class GunEnemyTests
{
	// a field scene: holders, the Player with hand, cameras, gun and HUD, an enemy ahead facing it
	static GameObject Field(out mazzleflash gun, out player pl)
	{
		// Stage.Fresh runs first so nothing from an earlier test stays in this scene; the fixed
		// seed makes any Random use repeat from run to run.
		Stage.Fresh();
		UnityEngine.Random.seed = 5;
		FieldScene.Holders();
		FieldScene.NewGame();
		GameObject pg = FieldScene.Player(Vector3.zero);
		// The gun is looked up by the object name "mz", so renaming that object breaks every test
		// here.
		gun = GameObject.Find("mz").GetComponent<mazzleflash>();
		pl = pg.GetComponent<player>();
		return pg;
	}

	/// <summary>
	/// Spawns a hae enemy with the given hp and returns the chara on its parent body, turned toward
	/// -z so that at positive z it faces the Player at the origin.
	/// </summary>
	static chara Target(Vector3 at, int hp = 60)
	{
		// FieldScene.Enemy returns the AI component; the chara sits on its parent, which is also
		// the object that gets rotated.
		chara c = FieldScene.Enemy<hae>("ハエ", at, hp).transform.parent.GetComponent<chara>();
		c.transform.rotation = Quaternion.LookRotation(Vector3.back);
		return c;
	}

	/// <summary>
	/// Fires with a single Began touch, then runs the given number of frames so the shot and its
	/// damage resolve before anything is checked.
	/// </summary>
	static void Fire(int frames = 1)
	{
		Host.Touch(FieldScene.On("Fire", TouchPhase.Began));
		Host.Frames(frames);
	}

	[Fact]
	public void A_touch_on_Fire_spends_a_round_and_damages_the_chara_ahead_by_power_and_fire_level()
	{
		GameObject pg = Field(out mazzleflash gun, out player pl);
		gun.changeddamagebylv = 5;
		gun.backpower = 0.05f;
		gun.gunblcount = 3;
		// The gun stays disabled for a frame while the weapon index, fire level and power are
		// changed, so those values are already in place when it runs again.
		gun.enabled = false;
		Host.Frame();
		pl.weapon[0].dataindex = 2; // ライフル: 重弾
		pl.weapon[0].lv_fire = 2;
		pg.GetComponent<chara>().pw = 20;
		chara foe = Target(new Vector3(0, 0, 12), 200);
		gun.enabled = true;
		Host.Frame();

		// One shot has to take the magazine from 15 to 14, and the weapon entry's num has to
		// follow the magazine.
		Assert.Equal(1, gun.magtype);
		Fire();
		Assert.Equal(14, gun.nowmag);
		Assert.Equal(14, pl.weapon[0].num);
		// Expected damage is 2 * (25 + 5 * 2) = 70, where 5 is changeddamagebylv and 2 is lv_fire,
		// which leaves 130 of the 200 hp.
		Assert.Equal(200 - 2 * (25 + 5 * 2), foe.nowhp);
		Host.Frames(10);
		// The backpower kick has to return the hand camera to its rest offset (0, 0.6, 0), within
		// 1e-4, before ten frames are up.
		Assert.True((GameObject.Find("handcamera").transform.localPosition - new Vector3(0, 0.6f, 0)).magnitude < 1e-4f); // the recoil unwound
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void No_shot_with_an_empty_magazine_or_while_reloading_nor_at_a_neutral_chara()
	{
		Field(out mazzleflash gun, out player pl);
		chara foe = Target(new Vector3(0, 0, 12));
		Host.Frames(2);
		// Owned ammo is emptied as well, so firing on the empty magazine cannot refill it through
		// a reload during the four frames.
		pl.ownedmag[0] = 0;
		gun.nowmag = 0;
		Fire(4);
		Assert.Equal(60, foe.nowhp);

		gun.nowmag = 5;
		// The reload flag is set straight on the hand's Animator; while it is on, firing must
		// neither deal damage nor spend a round, so nowmag stays at 5.
		GameObject.Find("hand").GetComponent<Animator>().SetBool("reload", true);
		Fire(4);
		Assert.Equal(60, foe.nowhp);
		Assert.Equal(5, gun.nowmag);

		GameObject.Find("hand").GetComponent<Animator>().SetBool("reload", false);
		// With attribute 0 the shot is still fired and spends a round (5 to 4), but the chara
		// takes no damage.
		foe.attribute = 0;
		Fire(4);
		Assert.Equal(60, foe.nowhp);
		Assert.Equal(4, gun.nowmag);
		Assert.Empty(Host.Errors);
	}

	// reload: the hand's clip calls Ready; the magazine fills from the owned ammo of the weapon's type
	[Theory]
	[InlineData(100, 4, 15, 89)]
	[InlineData(3, 4, 7, 0)]
	public void Reload_fills_the_magazine_from_owned_ammo_as_far_as_it_goes(int owned, int left, int mag, int rest)
	{
		Field(out mazzleflash gun, out player pl);
		Host.Frames(50);
		// Worked rows: 100 owned with 4 left puts in 11 to fill 15 and leaves 89; 3 owned with 4
		// left puts in all 3, giving 7 and leaving 0.
		pl.ownedmag[0] = owned;
		gun.nowmag = left;
		Host.Touch(FieldScene.On("reload", TouchPhase.Began));
		Host.Frame();
		var hand = GameObject.Find("hand");
		Assert.True(hand.GetComponent<Animator>().GetBool("reload"));
		// The Ready event is sent by hand, as the clip would send it. The loop stops after 200
		// frames, so a reload that never ends fails the assert instead of hanging.
		hand.SendMessage("Ready");
		for (int i = 0; i < 200 && hand.GetComponent<reload>().nowreloadf; i++) Host.Frame();
		Assert.False(hand.GetComponent<reload>().nowreloadf);
		Assert.Equal(mag, gun.nowmag);
		Assert.Equal(mag, pl.weapon[0].num);
		Assert.Equal(rest, pl.ownedmag[0]);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Fire_on_an_empty_magazine_starts_the_reload()
	{
		Field(out mazzleflash gun, out player pl);
		Host.Frames(50);
		// Owned ammo keeps its starting amount, so an empty magazine plus one fire frame has to
		// set nowreloadf on the hand's reload component.
		gun.nowmag = 0;
		Fire();
		Assert.True(GameObject.Find("hand").GetComponent<reload>().nowreloadf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void A_touch_on_sight_locks_on_the_nearest_live_enemy_shoots_it_lets_go_when_it_dies_and_a_second_leaves()
	{
		Field(out mazzleflash gun, out player pl);
		// far is to the left at z 30, and near is to the right at z 12 with 5000 hp so it survives
		// the locked shots; the lock has to choose near.
		chara far = Target(new Vector3(-8, 0, 30));
		chara near = Target(new Vector3(6, 0, 12), 5000);
		Host.Frames(2);
		var cam = GameObject.Find("handcamera");
		var lo = cam.GetComponent<lockon>();
		Host.Touch(FieldScene.On("sight", TouchPhase.Began));
		Host.Frames(20);
		Assert.True(lo.alreadylocked);
		Assert.Same(near, lo.charadata[lo.minindex]);
		// Each round spent during the next 12 frames has to hit near for exactly 25, so near's hp
		// drop equals 25 times the rounds spent.
		int mag = gun.nowmag, hp = near.nowhp;
		Host.Frames(12);
		Assert.True(gun.nowmag < mag);
		Assert.Equal(hp - (mag - gun.nowmag) * 25, near.nowhp); // turned to it, each locked shot hits
		// near lies at positive x, so the Player camera has to turn that way, and sight mode
		// narrows the hand camera below 40 degrees.
		Vector3 look = GameObject.Find("playercamera").transform.forward;
		Assert.True(look.x > 0.1f, look.ToString());
		Assert.True(cam.GetComponent<Camera>().fieldOfView < 40);
		// Setting nowhp to 0 marks near as dead, and within three frames minindex has to move to
		// far.
		near.nowhp = 0;
		Host.Frames(3);
		Assert.Same(far, lo.charadata[lo.minindex]); // let go of the dead one, on to the next seen
		// A second touch on sight leaves sight mode and releases the lock, and both flags are
		// checked false together.
		Host.Touch(FieldScene.On("sight", TouchPhase.Began));
		Host.Frames(2);
		Assert.False(cam.GetComponent<asight>().sightmode || lo.alreadylocked);
		Assert.Empty(Host.Errors);
	}

	// ---- enemies ----

	static readonly Type[] AIs = { typeof(hae), typeof(hollow), typeof(kaniman), typeof(kumo), typeof(ishl_black), typeof(usagi), typeof(rodis),
		typeof(soldier_gunner), typeof(soldier_sword), typeof(sunasasori), typeof(maeashi), typeof(niku), typeof(superkani), typeof(trileg) };

	// the AIs with a sight trigger notice the player in it; the others when hit (target_chara)
	public static TheoryData<string> Names() { var d = new TheoryData<string>(); foreach (var t in AIs) d.Add(t.Name); return d; }

	/// <summary>
	/// Gives the horizontal angle from the body's forward to a point, with y zeroed so height does
	/// not count. For a body at (8,0,12) facing -z and a point at the origin, the direction is
	/// (-8,0,-12), about 34 degrees off.
	/// </summary>
	static float Off(Transform body, Vector3 to) { Vector3 d = to - body.position; d.y = 0; return Vector3.Angle(body.forward, d); }

	/// <summary>
	/// Finds the AI type by name in AIs, spawns it with 60 hp and faces the parent body toward -z.
	/// </summary>
	static MonoBehaviour Spawn(string ai, Vector3 at)
	{
		Type t = AIs.First(a => a.Name == ai);
		// Reflection is used because the AI type arrives as a string from theory data; GetMethod
		// by name throws if a second Enemy overload exists.
		var m = (MonoBehaviour)typeof(FieldScene).GetMethod("Enemy").MakeGenericMethod(t).Invoke(null, new object[] { ai, at, 60 });
		m.transform.parent.rotation = Quaternion.LookRotation(Vector3.back);
		// superkani gets a tacklerange trigger of radius 2 and a blank hit effect; the tackle test
		// depends on this sphere.
		if (m is superkani k) { k.tacklerange = m.gameObject.AddComponent<SphereCollider>(); k.tacklerange.isTrigger = true; k.tacklerange.radius = 2; k.hitef = FieldScene.Blank("prehab/effect/hit"); }
		if (m is sunasasori s) s.su = m.transform.parent.gameObject.AddComponent<sas_unique>(); // the body's dive/fly events
		return m;
	}

	[Theory]
	[MemberData(nameof(Names))]
	public void Each_enemy_notices_the_player_chases_and_dies_and_goes(string ai)
	{
		GameObject pg = Field(out mazzleflash gun, out player pl);
		MonoBehaviour m = Spawn(ai, new Vector3(8, 0, 12));
		GameObject body = m.transform.parent.gameObject;
		var ca = body.GetComponent<chara>();
		// The starting distance and facing angle are recorded, so a chase counts if the enemy
		// closes in by more than 1 unit or turns more than 5 degrees toward the Player.
		float d0 = Vector3.Distance(body.transform.position, pg.transform.position), a0 = Off(body.transform, pg.transform.position);
		Host.Frames(3);
		// An AI counts as sighted if it declares a non-public instance OnTriggerStay; only those
		// have to notice the Player on their own within three frames.
		bool sees = m.GetType().GetMethod("OnTriggerStay", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic) != null;
		Assert.Equal(sees, ca.noticef);
		// The other AIs are woken by 1 damage from the Player, after which noticef has to be set
		// for them too.
		if (!sees) { ca.damaged(1, pg.transform.position, pg); Host.Frames(2); }
		Assert.True(ca.noticef);
		Assert.True(body.GetComponent<NavMeshAgent>().enabled);
		body.GetComponent<Animator>().Play("wait"); // the clips' states and events
		body.SendMessage("Dive");
		// After 150 frames the chase check runs, and the ai name labels any failure.
		Host.Frames(150);
		Assert.True(Vector3.Distance(body.transform.position, pg.transform.position) < d0 - 1 || Off(body.transform, pg.transform.position) < a0 - 5, ai);

		// 1000 damage far exceeds 60 hp, and the die flag has to be on the body's Animator one
		// frame later.
		ca.damaged(1000, pg.transform.position, pg);
		Host.Frame();
		Assert.True(body.GetComponent<Animator>().GetBool("die"));
		Host.Frames(10);
		// Truth tests on a GameObject use Unity's destroyed check: the body has to survive ten
		// frames after dying, and the Disappear event has to remove it within 80.
		Assert.True(body);
		body.SendMessage("Disappear");
		Host.Frames(80);
		Assert.False(body);
		Assert.Empty(Host.Errors);
	}

	// ---- attack parts: the clips' events are sent as the clips would ----

	// a prefab: a trigger sphere with a script on it
	static T Ball<T>(string path, float r) where T : MonoBehaviour
	{
		// Registers a prefab under path that builds a trigger sphere of radius r carrying T, and
		// returns the T on what Host.Prefab gives back.
		return Host.Prefab(path, () => { var g = new GameObject(path); var c = g.AddComponent<SphereCollider>(); c.isTrigger = true; c.radius = r; g.AddComponent<T>(); return g; }).GetComponent<T>();
	}

	[Fact]
	public void Superkani_tackles_through_its_tacklerange_trigger_only_while_dashing()
	{
		GameObject pg = Field(out mazzleflash gun, out player pl);
		var k = (superkani)Spawn("superkani", new Vector3(0, 0, 4));
		var me = pg.GetComponent<chara>();
		int hp = me.nowhp;
		Host.Frames(40); // notices, menaces; the sight trigger does not tackle
		Assert.True(k.transform.parent.GetComponent<chara>().noticef);
		Assert.Equal(hp, me.nowhp);
		var am = k.transform.parent.GetComponent<Animator>();
		// Playing dash has to let tacklerange hurt the Player within 30 frames. After the hit, the
		// hit flag is set and tacklerange is turned off, so it cannot strike again while off.
		am.Play("dash");
		for (int i = 0; i < 30 && me.nowhp == hp; i++) Host.Frame();
		Assert.True(me.nowhp < hp);
		Assert.True(am.GetBool("hit"));
		Assert.False(k.tacklerange.enabled);
		Assert.Empty(Host.Errors);
	}

	// the leg and head hitboxes strike while the animator is in their attack state, once per melee_ready
	[Theory]
	[InlineData("trileg", "tri_head", 2, "attack1")]
	[InlineData("trileg", "tri_migiashi", 3, "attack0")]
	[InlineData("maeashi", "maeashi_hidari", 3, "dashattack")]
	[InlineData("maeashi", "maeashi_migiashi", 3, "attack")]
	public void Hitboxes_strike_in_their_attack_state_once_per_melee_ready(string ai, string part, int depth, string state)
	{
		GameObject pg = Field(out mazzleflash gun, out player pl);
		GameObject body = Spawn(ai, new Vector3(0, 0, 2)).transform.parent.gameObject;
		GameObject hb = body;
		// Builds a chain of children named bone that ends in the part: with depth 3 this gives
		// body/bone/bone/part, and with depth 2 body/bone/part.
		for (int i = 0; i < depth; i++) hb = FieldScene.Child(i == depth - 1 ? part : "bone", hb, Vector3.zero);
		hb.transform.localPosition = Vector3.up;
		// maeashi_migiashi gets a capsule and the others a sphere. Both start as disabled triggers
		// of radius 1.5, so a hit can only land once something enables the collider.
		Collider c = part == "maeashi_migiashi" ? (Collider)hb.AddComponent<CapsuleCollider>() : hb.AddComponent<SphereCollider>();
		c.isTrigger = true;
		c.enabled = false;
		if (c is SphereCollider sp) sp.radius = 1.5f; else ((CapsuleCollider)c).radius = 1.5f;
		hb.AddComponent<AudioSource>();
		// The part's type is found by name in the game assembly. GetField returns null for a part
		// without a public hitef, and then SetValue throws.
		var m = hb.AddComponent(AIs[0].Assembly.GetType(part));
		m.GetType().GetField("hitef").SetValue(m, FieldScene.Blank("prehab/effect/hit"));
		var me = pg.GetComponent<chara>();
		int hp = me.nowhp;
		// Five frames in the starting state must leave the Player's hp unchanged.
		Host.Frames(5);
		Assert.Equal(hp, me.nowhp);
		var am = body.GetComponent<Animator>();
		// Playing the attack state has to cost hp within five frames and leave melee_ready true.
		am.Play(state);
		Host.Frames(5);
		int once = me.nowhp;
		Assert.True(once < hp);
		Assert.True(body.GetComponent<chara>().melee_ready);
		// ResetMelee re-arms the strike; with the Player moved back into reach, a second hit has
		// to land within two frames.
		body.SendMessage("ResetMelee");
		pg.transform.position = Vector3.zero; // back in reach after the knock-back
		Host.Frames(2);
		Assert.True(me.nowhp < once);
		// Back in wait, a further ResetMelee must not hurt, because a strike needs both the attack
		// state and the reset.
		am.Play("wait");
		Host.Frame();
		body.SendMessage("ResetMelee");
		int after = me.nowhp;
		Host.Frames(3);
		Assert.Equal(after, me.nowhp);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Hollow_shock_and_Shot_damage_the_player_through_shockwave_and_cannon()
	{
		GameObject pg = Field(out mazzleflash gun, out player pl);
		var h = (hollow)Spawn("hollow", new Vector3(0, 0, 6));
		GameObject body = h.transform.parent.gameObject;
		var ua = body.AddComponent<hollow_uniqueattack>();
		ua.shockwave = Ball<shockwave>("prehab/AI/shockwave", 3).gameObject;
		ua.shot = Ball<cannon>("prehab/AI/cannon", 0.3f).gameObject;
		ua.shotplace = FieldScene.Child("shotplace", body, new Vector3(0, 1, 1.5f));
		var me = pg.GetComponent<chara>();
		// One point of damage from the Player has to set hollow's target to the Player.
		body.GetComponent<chara>().damaged(1, Vector3.zero, pg);
		Host.Frames(2);
		Assert.Same(pg, h.target);
		int hp = me.nowhp;
		// shock has to hurt within five frames; 20 frames later hp is unchanged and no shockwave
		// is left.
		body.SendMessage("shock");
		Host.Frames(5);
		int once = me.nowhp;
		Assert.True(once < hp);
		Host.Frames(20);
		Assert.Equal(once, me.nowhp); // once per chara, then gone
		Assert.Empty(GameObject.FindObjectsOfType(typeof(shockwave)));
		// Shot fires a cannon from shotplace, 1.5 units ahead of the body; it has to hit within 15
		// frames and then be gone.
		body.SendMessage("Shot");
		Host.Frames(15);
		Assert.True(me.nowhp < once);
		Assert.Empty(GameObject.FindObjectsOfType(typeof(cannon)));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Kaniman_Shot_gunner_fire_levia_sphere_and_AttackKai_damage_the_player()
	{
		GameObject pg = Field(out mazzleflash gun, out player pl);
		var me = pg.GetComponent<chara>();
		// The fire cannon shot carries a Rigidbody, a forward speed of 20 and a boom damageball as
		// its boom object.
		var boom = Ball<damageball>("prehab/AI/boom", 2);
		var fc = Ball<firecannonshot>("prehab/AI/firecannon", 0.3f);
		fc.gameObject.AddComponent<Rigidbody>();
		fc.boom = boom.gameObject;
		fc.forspeed = 20;
		GameObject kani = Spawn("kaniman", new Vector3(0, 0, 8)).transform.parent.gameObject;
		var ks = kani.AddComponent<kanishot>();
		ks.fire = fc.gameObject;
		ks.shotplace = FieldScene.Child("shotplace", kani, new Vector3(0, 1, 1.5f)).transform;
		Host.Frame();
		int hp = me.nowhp;
		kani.SendMessage("Shot");
		Host.Frames(15);
		Assert.True(me.nowhp < hp, "kanishot");
		// Each enemy is destroyed before the next spawns, so only one attacker is in reach for
		// each check.
		UnityEngine.Object.Destroy(kani);

		GameObject sol = Spawn("soldier_gunner", new Vector3(0, 0, 8)).transform.parent.gameObject;
		var sg = sol.AddComponent<sol_gun_unique>();
		sg.gundamage = 30;
		sg.firerayplace = FieldScene.Child("muzzle", sol, new Vector3(0, 1.2f, 1));
		sg.mazzleparticle = sg.firerayplace;
		sg.firerayplace.AddComponent<ParticleSystem>();
		sg.soundball = sg.enemyhiteffect = FieldScene.Blank("prehab/effect/hit");
		Host.Frames(3);
		hp = me.nowhp;
		// fire is sent again each frame, up to 20 times, and the loop stops as soon as the Player
		// loses hp.
		for (int i = 0; i < 20 && me.nowhp == hp; i++) { sol.SendMessage("fire"); Host.Frame(); }
		Assert.True(me.nowhp < hp, "sol_gun_unique");
		UnityEngine.Object.Destroy(sol);

		GameObject hae = Spawn("hae", new Vector3(0, 0, 8)).transform.parent.gameObject;
		// The levia sphere sits 3 above the hae, is tied to its chara, and fires up to three
		// cannons at the Player.
		var lv = FieldScene.Child("sphere", hae, new Vector3(0, 3, 0)).AddComponent<levia_sphere>();
		lv.ca = hae.GetComponent<chara>();
		lv.target = pg;
		lv.shotcount = 3;
		lv.shot = Ball<cannon>("prehab/AI/cannon", 0.3f).gameObject;
		Host.Frames(40); // the knock-backs die down
		pg.transform.position = Vector3.zero;
		hp = me.nowhp;
		Host.Frames(15);
		Assert.True(me.nowhp < hp, "levia_sphere");
		// The sphere is destroyed and a frame passes before the AttackKai check.
		UnityEngine.Object.Destroy(lv.gameObject);
		Host.Frame();

		Host.Frames(40);
		// The hae is moved 3 units in front of the Player at the origin and given an attackball of
		// radius 1.5.
		hae.transform.position = new Vector3(0, 0, 3);
		pg.transform.position = Vector3.zero;
		hae.GetComponent<chara>().attackball = Ball<damageball>("prehab/AI/attackball", 1.5f).gameObject;
		hp = me.nowhp;
		hae.SendMessage("AttackKai");
		Host.Frames(3);
		Assert.True(me.nowhp < hp, "AttackKai");
		Assert.Empty(Host.Errors);
	}

	// an enemy hit by a second foe may turn to it: it must then follow that one's hp, not the first one's
	[Theory]
	[InlineData("hae")]
	[InlineData("sunasasori")]
	[InlineData("ishl_black")]
	[InlineData("usagi")]
	[InlineData("kumo")]
	[InlineData("rodis")]
	[InlineData("maeashi")]
	[InlineData("superkani")]
	public void An_enemy_that_turns_to_a_new_attacker_stops_chasing_when_that_one_dies(string ai)
	{
		GameObject pg = Field(out mazzleflash gun, out player pl);
		MonoBehaviour m = Spawn(ai, new Vector3(0, 0, 40));
		chara ca = m.transform.parent.GetComponent<chara>();
		// hp is raised to 1000, so up to 200 one-point hits from foe cannot kill the AI.
		ca.maxhp = ca.nowhp = 1000;
		chara foe = null;
		// foe is a bare chara with attribute 2 at z 60, built through Host.Build.
		Host.Build(() => { var g = new GameObject("foe"); g.AddComponent<Animator>(); foe = g.AddComponent<chara>(); foe.attribute = 2; foe.transform.position = new Vector3(0, 0, 60); });
		Host.Frame();
		ca.damaged(1, pg.transform.position, pg);
		Host.Frame();
		// target is read by reflection because each AI declares it itself; GetField returns null
		// if an AI has no public target.
		var target = m.GetType().GetField("target");
		Assert.Same(pg, target.GetValue(m));
		// foe keeps hitting for up to 200 frames until the AI switches its target to foe.
		for (int i = 0; i < 200 && target.GetValue(m) != (object)foe.gameObject; i++) { ca.damaged(1, foe.transform.position, foe.gameObject); Host.Frame(); }
		Assert.Same(foe.gameObject, target.GetValue(m));
		// Once foe dies, the AI has to drop noticef within two frames, even though the Player is
		// still alive.
		foe.nowhp = 0;
		Host.Frames(2);
		Assert.False(ca.noticef);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Soldier_gunner_shoots_once_per_interval()
	{
		Field(out mazzleflash gun, out player pl);
		var sg = (soldier_gunner)Spawn("soldier_gunner", new Vector3(0, 0, 8));
		var am = sg.transform.parent.GetComponent<Animator>();
		int on = 0;
		// The attack flag is counted over 60 frames; a count from 1 to 10 means one shot started
		// and none followed.
		for (int i = 0; i < 60; i++) { Host.Frame(); if (am.GetBool("attack")) on++; }
		Assert.InRange(on, 1, 10); // the first shot's 0.1 s, none more before nextshottime
		Assert.Empty(Host.Errors);
	}

	// the body's clip events: Dive hides it under the sand with its dust, Fly brings it out
	[Fact]
	public void Sunasasori_dives_with_its_dust_and_flies_out()
	{
		Field(out mazzleflash gun, out player pl);
		var s = (sunasasori)Spawn("sunasasori", new Vector3(0, 0, 60));
		GameObject body = s.transform.parent.gameObject;
		sunsasori_tityu dust = null;
		// dust is built with the body's sas_unique, so the Dive and Fly events reach it through
		// su.
		Host.Build(() => { GameObject g = FieldScene.Child("dust", body, Vector3.zero); g.AddComponent<ParticleSystem>(); dust = g.AddComponent<sunsasori_tityu>(); dust.su = s.su; });
		Host.Frame();
		body.SendMessage("Dive");
		Host.Frame();
		// After Dive: canmovef is on, the dust is playing, the capsule is off and the layer is 11.
		// Fly reverses all four and sets layer 0.
		Assert.True(s.su.canmovef && dust.GetComponent<ParticleSystem>().isPlaying);
		Assert.False(body.GetComponent<CapsuleCollider>().enabled);
		Assert.Equal(11, body.layer);
		body.SendMessage("Fly");
		Host.Frame();
		Assert.False(s.su.canmovef || dust.GetComponent<ParticleSystem>().isPlaying);
		Assert.True(body.GetComponent<CapsuleCollider>().enabled);
		Assert.Equal(0, body.layer);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Linked_charas_share_the_target_chasing_stops_when_it_dies_and_viewcheck_switches_the_sight()
	{
		GameObject pg = Field(out mazzleflash gun, out player pl);
		// a is 40 away, b about 45 (sqrt(25 + 2025)) and far 150 away.
		MonoBehaviour a = Spawn("hae", new Vector3(0, 0, 40)), b = Spawn("hae", new Vector3(5, 0, 45)), far = Spawn("hae", new Vector3(0, 0, 150));
		chara ca = a.transform.parent.GetComponent<chara>(), cb = b.transform.parent.GetComponent<chara>();
		// Only a lists b in link, so what b does next comes through a.
		ca.link = new[] { cb.gameObject };
		// After 31 frames nobody has noticed the Player yet, a's sight sphere is on and far's is
		// off.
		Host.Frames(31);
		Assert.False(ca.noticef || cb.noticef);
		Assert.True(a.GetComponent<SphereCollider>().enabled);
		Assert.False(far.GetComponent<SphereCollider>().enabled); // beyond viewcheck's distance
		// One hit on a has to wake both; b takes the Player as target and turns its sight sphere
		// off while chasing.
		ca.damaged(1, pg.transform.position, pg);
		Host.Frame();
		Assert.True(ca.noticef && cb.noticef);
		Assert.Same(pg, ((hae)b).target);
		Assert.False(b.GetComponent<SphereCollider>().enabled);
		// Once the Player's hp is 0, both drop noticef and a's target clears within one frame.
		pg.GetComponent<chara>().nowhp = 0;
		Host.Frame();
		Assert.False(ca.noticef || cb.noticef);
		Assert.Null(((hae)a).target);
		Host.Frames(31);
		Assert.True(b.GetComponent<SphereCollider>().enabled); // viewcheck opens the sight again
		// Moved to 30 away, far gets its sight back after 31 frames, yet it does not notice the
		// Player.
		far.transform.parent.position = new Vector3(0, 0, 30);
		Host.Frames(31);
		Assert.True(far.GetComponent<SphereCollider>().enabled);
		Assert.False(far.transform.parent.GetComponent<chara>().noticef); // a dead chara is not noticed
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Stomp_Crash_and_Dash_events_strike_the_target()
	{
		GameObject pg = Field(out mazzleflash gun, out player pl);
		var me = pg.GetComponent<chara>();
		// Builds a damageball prefab with base damage 30, notownedattack set and
		// ignoredamage_attri 1.
		Func<string, float, GameObject> ball = (path, r) => { var d = Ball<damageball>(path, r); d.notownedattack = true; d.basedamage = 30; d.ignoredamage_attri = 1; return d.gameObject; };
		GameObject ishl = Spawn("ishl_black", new Vector3(0, 0, 2)).transform.parent.gameObject;
		var bu = ishl.AddComponent<black_unique>();
		bu.stompattackball = ball("prehab/AI/stomp", 3);
		bu.ps = ishl.AddComponent<ParticleSystem>();
		bu.ads = ishl.AddComponent<AudioSource>();
		Host.Frame();
		int hp = me.nowhp;
		ishl.SendMessage("stomp");
		Host.Frames(2);
		Assert.True(me.nowhp < hp, "stomp");
		// The body is destroyed and 40 frames run before the next enemy is spawned.
		UnityEngine.Object.Destroy(ishl);
		Host.Frames(40);

		var r = (rodis)Spawn("rodis", new Vector3(0, 0, 10));
		GameObject rb = r.transform.parent.gameObject;
		var ru = rb.AddComponent<rodisunique>();
		ru.rod = r;
		ru.readyeffect = FieldScene.Blank("prehab/effect/ready");
		ru.bomb = ball("prehab/AI/bomb", 7);
		rb.GetComponent<chara>().damaged(1, pg.transform.position, pg);
		Host.Frame();
		hp = me.nowhp;
		// Ready and Crash are sent in the same frame, and the bomb has to hurt within two frames.
		rb.SendMessage("Ready");
		rb.SendMessage("Crash");
		Host.Frames(2);
		Assert.True(me.nowhp < hp, "Crash");
		UnityEngine.Object.Destroy(rb);
		Host.Frames(40);
		// The Player is put back at the origin in case a knock-back moved it.
		pg.transform.position = Vector3.zero;

		var u = (usagi)Spawn("usagi", new Vector3(0, 0, 12));
		GameObject ub = u.transform.parent.gameObject;
		var uu = ub.AddComponent<usagi_unique>();
		uu.usa = u;
		uu.imp = ub.GetComponent<ImpactReceiver>();
		uu.sc = ub.AddComponent<SphereCollider>();
		uu.sc.enabled = false;
		Host.Frames(3);
		Assert.Same(pg, u.target);
		float d = Vector3.Distance(ub.transform.position, pg.transform.position);
		// Dash has to enable the sphere at once, with no frame in between, and bring the usagi
		// more than 1 unit closer within three frames; DashEnd turns the sphere off at once.
		ub.SendMessage("Dash");
		Assert.True(uu.sc.enabled);
		Host.Frames(3);
		Assert.True(Vector3.Distance(ub.transform.position, pg.transform.position) < d - 1, "Dash");
		ub.SendMessage("DashEnd");
		Assert.False(uu.sc.enabled);
		Assert.Empty(Host.Errors);
	}
}
