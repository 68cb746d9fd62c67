/*
 * Checks that a rewarded video pays once, is refused during its cooldown, and keeps that cooldown
 * across a change of device culture.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

// J14: rewarded videos and free rewards.
public class RewardTests
{
	[Fact]
	public void WatchedVideoPaysAndStartsTheCooldown()
	{
		CultureInfo before = CultureInfo.CurrentCulture;
		try
		{
			// The cooldown is saved under one device language and read back under another.
			CultureInfo.CurrentCulture = new CultureInfo("fa-IR");
			var game = new Game();
			game.Wait(0.5f);
			game.Do("tap map");
			game.Wait(4);
			game.Do("tap video5");
			game.Wait(2);
			Assert.Contains("refused", Game.Output(() => game.Do("tap video5")));
			game.Wait(2);
			Assert.Equal(700, game.g.coins);
			Assert.True(game.g.TextEffectMap.activeSelf);
			Assert.Equal(0.5f, game.Button("video5").GetComponent<CanvasGroup>().alpha);
			// A countdown of 29:5x means a cooldown of about thirty minutes that has just begun.
			Assert.Matches(@"MapNormal/video5_holder/time/countdown: ""29:5\d""", game.Screen());
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			game.Do("resume");
			// The button stays dimmed after resuming under en-US, so the saved time was read back.
			Assert.Equal(0.5f, game.Button("video5").GetComponent<CanvasGroup>().alpha);
		}
		finally { CultureInfo.CurrentCulture = before; }
	}
}
