// What the game's scenes would hold, built for the tests with the real classes (Unity's part, done by the host).
using System;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Stage
{
	/// <summary>A fresh start: nothing in the scene, saves in a new empty folder.</summary>
	public static void Fresh()
	{
		Host.Reset();
		Host.SaveFolder(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
	}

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

	public static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
}
