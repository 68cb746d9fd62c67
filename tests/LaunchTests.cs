/*
 * Checks what the controller sets up at start from saved prefs. Each test builds a Game on its own
 * prefs file, lets frames run, then reads the controller's fields, the rendered screen text and
 * PlayerPrefs. The later-launch test shares one file between two Game instances, while the reset
 * tests seed prefs through the constructor's dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J1: a first launch and a later one, and the two anti-cheat resets.
public class LaunchTests
{
	[Fact]
	public void FirstLaunchGrantsCoinsAndABeanAndArmsTheTutorial()
	{
		var game = new Game();
		game.Wait(0.5f);
		Assert.Equal(500, game.g.coins);
		Assert.Equal(1, game.g.bean);
		Assert.True(game.g.Tut_in);
		Assert.Equal(1, game.g.current_level);
		Assert.Contains("Canvas/TopBar/coins: \"500\"", game.Screen());
		Assert.Contains("Canvas/TopBar/bean: \"1\"", game.Screen());
		Assert.True(game.Button("bean").activeSelf);
		game.NoErrors();
	}

	[Fact]
	public void LaterLaunchKeepsValuesAndEndsTheTutorial()
	{
		string file = Game.TempFile();
		var first = new Game(file: file);
		first.g.AddCoin(250);
		first.Wait(2);
		// Needed because the next Game constructor assigns PlayerPrefs.File, which clears the
		// values in memory and reloads from disk; without the save the later start would find no
		// saved values.
		PlayerPrefs.Save();

		var later = new Game(file: file);
		later.Wait(0.5f);
		Assert.Equal(750, later.g.coins);
		Assert.Equal(1, later.g.bean);
		Assert.False(later.g.Tut_in);
		Assert.Equal(2, PlayerPrefs.GetInt("tutorial"));
		Assert.Contains("Canvas/TopBar/coins: \"750\"", later.Screen());
	}

	[Fact]
	public void ASecondControllerGoesWithoutStartingAgain()
	{
		var game = new Game();
		var second = new GameObject("second", false);
		second.AddComponent<game_controller>();
		Engine.AddRoot(second);
		game.Wait(0.1f);
		Assert.Same(game.g, game_controller.current);
		game.NoErrors();
	}

	[Fact]
	public void SavedLevelAboveWinsResetsProgress()
	{
		// A saved level of 30 with only 5 wins is expected to reset progress: current level 1 and
		// level_max 0.
		var game = new Game(new Dictionary<string, object> { { "Lauched", 1 }, { "level", 30 }, { "level_max", 30 }, { "MatchWin", 5 } });
		Assert.Equal(1, game.g.current_level);
		Assert.Equal(0, PlayerPrefs.GetInt("level_max"));
	}

	[Fact]
	public void LargeBalanceWithoutPurchaseIsZeroed()
	{
		var game = new Game(new Dictionary<string, object> { { "Lauched", 1 }, { "coins", 200000 }, { "bean", 3 } });
		game.Wait(0.5f);
		Assert.Equal(0, game.g.coins);
		Assert.Equal(0, game.g.bean);
		Assert.Contains("Canvas/TopBar/coins: \"0\"", game.Screen());

		// The same 200000 coins survive once IapCount records a purchase.
		var bought = new Game(new Dictionary<string, object> { { "Lauched", 1 }, { "coins", 200000 }, { "IapCount", 1 } });
		Assert.Equal(200000, bought.g.coins);
	}
}
