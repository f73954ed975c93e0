// What the game's scenes would hold, built for the tests with the real classes (Unity's part, done by the host).
using System;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared by all test classes. The tests run one at a time because they share Host and statics.
/// </summary>
public static class Stage
{
	/// <summary>A fresh start: nothing in the scene, saves in a new empty folder.</summary>
	public static void Fresh()
	{
		Host.Reset();
		savedata.nowsaveslot = 0; // a new run of the game starts with its statics fresh
		savedata.lasttimeload = false;
		// A new folder per test, so no saves carry over from one test to another.
		Host.SaveFolder(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
	}

	/// <summary>
	/// The object must exist, while an absent component gives null.
	/// </summary>
	public static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
}
