/*
 * Checks the tables that FieldScene.Holders loads. Each test calls Stage.Fresh and then Holders,
 * which builds the holders and runs one frame, and then reads the holders back by object name. Row
 * counts are compared with the line counts of the data files shipped under Resources/data, and
 * spot checks cover first rows, magic order, quest unlocks and the per-level weapon formula.
 */
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

// The game data tables
public class DataTests
{
	/// <summary>
	/// Counts every line File.ReadAllLines returns, empty ones included, so each table must keep
	/// one entry per line of its file.
	/// </summary>
	static int Rows(string file) { return File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources", "data", file + ".txt")).Length; }

	[Fact]
	public void Holders_load_their_tables_from_the_shipped_resources()
	{
		Stage.Fresh();
		FieldScene.Holders();

		Assert.Equal(Rows("weapon"), Stage.Find<weapondata>("ALL_weapondata").data.Count);
		Assert.Equal(Rows("misc"), Stage.Find<miscdata>("ALL_miscdata").data.Count);
		Assert.Equal(Rows("card"), Stage.Find<carddata>("ALL_carddata").data.Count);
		Assert.Equal(Rows("questhunt"), Stage.Find<questdata_hunt>("ALL_questdata_hunt").data.Count);
		Assert.Equal(Rows("questcollect"), Stage.Find<questdata_coll>("ALL_questdata_coll").data.Count);
		Assert.Equal(Rows("questdefend"), Stage.Find<questdata_defend>("ALL_questdata_defend").data.Count);
		var magic = Stage.Find<magicdata>("ALL_magicdata").data;
		Assert.Equal("ホーミング弾", magic[0].name);
		// getcp must not decrease down the magic table; equal neighbours pass.
		for (int i = 1; i < magic.Count; i++) Assert.True(magic[i - 1].getcp <= magic[i].getcp);
		Assert.True(Stage.Find<carddata>("ALL_carddata").data.Count >= 17);
		Assert.Equal(0, Stage.Find<questdata_hunt>("ALL_questdata_hunt").data[0].kind);
		Assert.Equal(2, Stage.Find<questdata_coll>("ALL_questdata_coll").data[0].kind);
		Assert.Equal(1, Stage.Find<questdata_defend>("ALL_questdata_defend").data[0].kind);
		// a quest reaches its scene only from progress 2, when the Player leaving is saved
		foreach (var table in new[] { Stage.Find<questdata_hunt>("ALL_questdata_hunt").data, Stage.Find<questdata_coll>("ALL_questdata_coll").data, Stage.Find<questdata_defend>("ALL_questdata_defend").data })
			Assert.All(table, q => Assert.True(q.unlockprogress >= 2));
		// Anything recorded in Host.Errors during the build fails the test.
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Weapon_status_rises_with_level_by_kind()
	{
		Stage.Fresh();
		FieldScene.Holders();
		var wd = Stage.Find<weapondata>("ALL_weapondata");
		WDATA w = wd.data[0];

		// Each expected value is the base stat plus twice its per-level step (minus, for reload
		// time), so the first argument is the level. Kind 4 is outside 0 to 3 and must give 0, and
		// the float kinds are compared to three decimal places.
		Assert.Equal(w.damage + w.damageu * 2, wd.GetStatusWithLevel(2, 0, 0));
		Assert.Equal(w.speed + w.speedu * 2, wd.GetStatusWithLevel(2, 0, 1), 3);
		Assert.Equal(w.magcapa + w.magcapau * 2, wd.GetStatusWithLevel(2, 0, 2));
		Assert.Equal(w.reloadtime - w.reloadtimeu * 2, wd.GetStatusWithLevel(2, 0, 3), 3);
		Assert.Equal(0, wd.GetStatusWithLevel(2, 0, 4));
	}
}
