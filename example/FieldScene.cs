// What the game's scenes and prefabs hold, made with the real classes and the inspector values a scene would
// have: Unity's part, done by the host. The start plays it, and the tests build their scenes with it.
using System;
using StandIn;
using UnityEngine;

public static class FieldScene
{
	/// <summary>The persistent data holders that the title scene creates, started by one frame.</summary>
	public static void Holders()
	{
		Host.Build(() =>
		{
			new GameObject("ALL_weapondata").AddComponent<weapondata>();
			new GameObject("ALL_miscdata").AddComponent<miscdata>();
			new GameObject("ALL_magicdata").AddComponent<magicdata>();
			new GameObject("ALL_carddata").AddComponent<carddata>();
			new GameObject("ALL_questdata_hunt").AddComponent<questdata_hunt>();
			new GameObject("ALL_questdata_coll").AddComponent<questdata_coll>();
			new GameObject("ALL_questdata_defend").AddComponent<questdata_defend>();
			new GameObject("ALL_mapdata").AddComponent<map_form>();
			new GameObject("ALL_loadlevel").AddComponent<loadstage>();
		});
		Host.Frame();
	}

	/// <summary>An object under a parent, at a local position.</summary>
	public static GameObject Child(string name, GameObject parent, Vector3 local)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = local;
		return g;
	}

	/// <summary>A HUD button or picture: a GUITexture centred at a viewport point, w × h of the screen.</summary>
	public static GUITexture Button(string name, float x, float y, float w = 0.1f, float h = 0.15f)
	{
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		g.transform.localScale = new Vector3(w, h, 1);
		return g.AddComponent<GUITexture>();
	}

	/// <summary>A touch on the centre of a HUD button.</summary>
	public static Touch On(string button, TouchPhase phase)
	{
		Vector3 p = GameObject.Find(button).transform.position;
		return Host.At(p.x * Screen.width, p.y * Screen.height, phase);
	}

	/// <summary>A blank prefab registered at a Resources path (missing art is a blank placeholder).</summary>
	public static GameObject Blank(string path) { return (GameObject)Resources.Load(path); }

	/// <summary>A new game: the start-up Player writes the starting kit to save slot 10 and goes.</summary>
	public static void NewGame()
	{
		Host.Build(() =>
		{
			var g = new GameObject("Player");
			g.AddComponent<chara>().forcity = true;
			var pl = g.AddComponent<player>();
			pl.forstartup = true;
			pl.forcity = true;
			pl.forfirst_loadslot = 10;
		});
		Host.Frame();
	}

	/// <summary>The Player with cameras, hand, gun and HUD, as a field scene holds them; Awake comes once all are made.</summary>
	public static GameObject Player(Vector3 at, int loadslot = 10)
	{
		GameObject pg = null;
		Host.Build(() =>
		{
			GameObject logtext = Host.Prefab("prehab/ui/logtext", () => { var t = new GameObject("logtext"); t.AddComponent<GUIText>(); return t; });
			new GameObject("GUIs");
			Button("Fire", 0.85f, 0.3f);
			Button("reload", 0.85f, 0.6f);
			Button("magicbutton", 0.7f, 0.2f);
			Button("sight", 0.85f, 0.85f);
			Button("crosshair", 0.5f, 0.5f);
			Button("hitcross", 0.5f, 0.5f);
			var lg = new GameObject("log").AddComponent<log>();
			lg.logdraw = logtext;
			lg.logback = Button("logback", 0.2f, 0.75f, 0.3f, 0.2f).gameObject;

			pg = new GameObject("Player") { tag = "Player" };
			pg.transform.position = at + Vector3.up; // the pivot at its centre, the feet at `at`
			pg.AddComponent<CharacterController>();
			pg.AddComponent<CharacterMotorZ>();
			pg.AddComponent<ImpactReceiver>();
			pg.AddComponent<AudioSource>();
			var ca = pg.AddComponent<chara>();
			ca.name = "Player";
			ca.attribute = 0;
			ca.player_walkstepgap = 0.5f;
			ca.PlayerAshioto = Blank("prehab/AI/ashioto");
			ca.addnavmesh = false;
			ca.neverdead = false;
			var pl = pg.AddComponent<player>();
			pl.gameover = Blank("prehab/ui/gameover");
			pl.forfirst_loadslot = loadslot;
			pl.maxexp = 100;

			GameObject pc = Child("playercamera", pg, new Vector3(0, 0.6f, 0));
			pc.AddComponent<dashcamera>();
			GameObject hc = Child("handcamera", pg, new Vector3(0, 0.6f, 0)); // lockon turns the Player, the camera follows
			hc.layer = 11; // the sight, which the game's rays and spells pass over
			hc.AddComponent<Camera>();
			hc.AddComponent<asight>().targetfov = 30;
			var sight = hc.AddComponent<SphereCollider>();
			sight.isTrigger = true;
			sight.radius = 60;
			hc.AddComponent<lockon>();
			GameObject hand = Child("hand", hc, new Vector3(0.2f, -0.2f, 0.4f));
			hand.AddComponent<Animator>();
			hand.AddComponent<AudioSource>();
			hand.AddComponent<magicuse>();
			hand.AddComponent<gunready>();
			hand.AddComponent<reload>();
			GameObject ude = Child("zenwan_L_", hand, new Vector3(-0.2f, 0, 0));
			Child("tekubi_L_", ude, new Vector3(0, 0, 0.2f));
			Child("magmodel", hand, new Vector3(0, -0.1f, 0));
			GameObject mz = Child("mz", hand, new Vector3(0, 0, 0.3f));
			mz.AddComponent<ParticleSystem>();
			mz.AddComponent<AudioSource>();
			var gun = mz.AddComponent<mazzleflash>();
			gun.enemyhit = Blank("prehab/effect/enemyhit");
			gun.bullethole = Blank("prehab/effect/bullethole");
			gun.backgroundhiteffect = Blank("prehab/effect/hit");
			gun.charahiteffect = Blank("prehab/effect/charahit");
			gun.watersplash = Blank("prehab/effect/watersplash");
			gun.damage = 25;
			gun.maxmagazine = 15;
			gun.nextshottime = 6;
			gun.range = 300;
			gun.accuracy = 0;
			gun.camerablur = 0;
			gun.stablespeed = 1;
			gun.maxstackblur = 1;
			gun.zoomfov = 30;
			gun.waittime = 1.6f;
			gun.firesoundrange = 1;
		});
		return pg;
	}

	/// <summary>An enemy AI (the script on its "Mesh" child) under its chara, with its sight trigger.</summary>
	public static T Enemy<T>(string name, Vector3 at, int hp = 60) where T : MonoBehaviour
	{
		T ai = null;
		Host.Build(() =>
		{
			var body = new GameObject(name);
			body.transform.position = at;
			body.AddComponent<CharacterController>().center = Vector3.up;
			body.AddComponent<CapsuleCollider>().center = Vector3.up;
			body.AddComponent<CharacterMotorZ>();
			body.AddComponent<ImpactReceiver>();
			body.AddComponent<Animator>();
			body.AddComponent<NavMeshAgent>().enabled = false;
			var ca = body.AddComponent<chara>();
			ca.name = name;
			ca.attribute = 1;
			ca.maxhp = ca.nowhp = hp;
			ca.df = 0;
			ca.dropexp = 25;
			ca.attackball = Blank("prehab/AI/attackball");
			GameObject mesh = Child("Mesh", body, Vector3.zero);
			mesh.layer = 11; // the sight, which rays and shots pass over
			var sight = mesh.AddComponent<SphereCollider>();
			sight.isTrigger = true;
			sight.radius = 20;
			mesh.AddComponent<viewcheck>();
			ai = mesh.AddComponent<T>();
		});
		return ai;
	}

	/// <summary>An item lying in the field: walking into it picks it up.</summary>
	public static getitem Item(Vector3 at, int index)
	{
		getitem it = null;
		Host.Build(() =>
		{
			var g = new GameObject("item");
			g.transform.position = at;
			g.AddComponent<SphereCollider>().isTrigger = true;
			it = g.AddComponent<getitem>();
			it.index = index;
			it.SE = Blank("prehab/se/getitem");
		});
		return it;
	}
}
