// The start: does Unity's part for one field scene and plays it, printing what the HUD shows.
using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// The save folder is the first argument when one is given, otherwise a folder under the
		// system temp path, and SaveFolder creates it.
		string saves = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "actionrpg-saves");
		Host.SaveFolder(saves);
		Console.WriteLine("saves: " + saves);
		// The scene has no build action, so loading it only clears the root objects and sets the
		// level name and index 7.
		Host.RegisterScene("dosvil", 7, null);
		Host.Load("dosvil");
		// The holders come first, then the start-up Player, then the field Player, whose default
		// load slot of 10 matches the one NewGame sets.
		FieldScene.Holders();
		FieldScene.NewGame();
		GameObject pg = FieldScene.Player(Vector3.zero);
		var pl = pg.GetComponent<player>();
		var ca = pg.GetComponent<chara>();
		pl.mainprogress = 2;
		hae fly = FieldScene.Enemy<hae>("ハエ", new Vector3(0, 0, 18));
		// The AI script sits on the Mesh child, so the turn is applied to its parent body.
		fly.transform.parent.rotation = Quaternion.LookRotation(Vector3.back); // it faces the Player's way
		FieldScene.Item(new Vector3(0, 0, 1), 4);
		// Two frames let every script run Start before any touch is given.
		Host.Frames(2);

		var gun = GameObject.Find("mz").GetComponent<mazzleflash>();
		var hand = GameObject.Find("hand").GetComponent<Animator>();
		string last = "";
		// A destroyed enemy tests false and ends the loop early; otherwise the loop stops after
		// 600 frames.
		for (int f = 0; f < 600 && fly; f++)
		{
			// Fire is tapped on every eighth frame, starting at frame 48.
			if (f > 45 && f % 8 == 0) Host.Touch(FieldScene.On("Fire", TouchPhase.Began));
			if (fly && fly.transform.parent.GetComponent<Animator>().GetBool("die")) fly.transform.parent.SendMessage("Disappear"); // the die clip's event
			// The flag is read before the frame, so Ready is sent only on the frame that reload
			// turns on.
			bool reloading = hand.GetBool("reload");
			Host.Frame();
			if (!reloading && hand.GetBool("reload")) hand.SendMessage("Ready"); // the reload clip's event
			string hud = string.Join(" / ", GameObject.FindObjectsOfType(typeof(GUIText)).Cast<GUIText>().Select(t => t.text));
			string state = string.Format("hp {0}/{1}  ammo {2} (+{3})  Lv {4}  exp {5}  money {6}G  enemy hp {7}  dist {8:F1}",
				ca.nowhp, ca.maxhp, gun.nowmag, pl.ownedmag[gun.magtype], ca.lv, pl.exp, pl.money,
				fly ? fly.transform.parent.GetComponent<chara>().nowhp : 0,
				fly ? Vector3.Distance(fly.transform.position, pg.transform.position) : 0);
			if (hud != last) { Console.WriteLine("log: " + hud); last = hud; }
			if (f % 30 == 0) Console.WriteLine(state);
		}
		Console.WriteLine(fly ? "the enemy is still alive" : "the enemy is down");
		pl.DoSave();
		PreviewLabs.PlayerPrefs.Flush();
		Console.WriteLine("saved to slot " + savedata.nowsaveslot);
		// Only the first five script errors are printed.
		foreach (var e in Host.Errors.Take(5)) Console.WriteLine("script error: " + e.Message);
	}
}
