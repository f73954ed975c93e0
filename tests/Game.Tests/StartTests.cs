using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

// The start (example/): it plays a field scene, and what it saved is there for the next run
public class StartTests
{
	[Fact]
	public void The_start_plays_a_field_scene_and_saves_it_for_the_next_run()
	{
		Stage.Fresh();
		// A folder of its own, handed to Main, so the check below reads only what the start saved.
		string saves = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
		Program.Main(new[] { saves });

		Assert.Null(GameObject.Find("ハエ"));
		var pl = GameObject.Find("Player").GetComponent<player>();
		Assert.Equal(30, pl.exp);
		Assert.NotEqual(-1, pl.ItemSearch(4));
		Assert.Empty(Host.Errors);

		// With the scene gone only the saves folder can answer, and exist0 and exp0 are slot 0's
		// keys.
		Host.Reset();
		Host.SaveFolder(saves);
		Assert.True(PreviewLabs.PlayerPrefs.GetBool("exist0"));
		Assert.Equal(30, PreviewLabs.PlayerPrefs.GetInt("exp0"));
	}
}
