/*
 * Drives whole matches through the harness. Each test starts a Game and calls Play to open the map
 * and tap play, then taps buttons, moves objects or sets fields directly and waits simulated
 * seconds. It asserts on the controller, the hero, the enemy and item pools and the rendered
 * screen. Until polls a condition frame by frame and returns whether it held in time, so hits,
 * deaths and state changes are not tied to exact frame counts. Prefs dictionaries seed a level,
 * wins or skin tier before the scene is built.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J5-J10, J17's in-game step: a match from the play button to its end.
public class MatchTests
{
	/// <summary>
	/// The first child of the enemy pool stands for the boss; it is read only after Play has filled
	/// the pool.
	/// </summary>
	static Transform Boss(Game game) { return game.scene.poolEnemy.transform.GetChild(0); }

	[Fact]
	public void PlayStartsWavesAndItems()
	{
		var game = new Game();
		// Output captures the console while Play runs, which is where the analytics line is
		// printed.
		string log = Game.Output(() => game.Play());
		Assert.Contains("Analytics: Hero 1", log);
		Assert.True(game.g.BG_ingame.activeSelf);
		Assert.False(game.g.BG_menu.activeSelf);
		Assert.Equal(1, game.scene.poolEnemy.transform.childCount);
		Assert.Equal(new Vector2(100, 0), Boss(game).GetComponent<EnemyController>().bold_max);
		Assert.Contains("enemy_menu/wave/number: \"1\"", game.Screen());
		Assert.Contains("Managers/music/ingame: playing", game.Screen());
		// After 12.2 seconds one item is expected in the pool; 1.2 seconds later there are two,
		// and the first has moved left by more than 500 local units.
		game.Wait(12.2f);
		Assert.Equal(1, game.scene.poolItems.transform.childCount);
		float x = game.scene.poolItems.transform.GetChild(0).localPosition.x;
		game.Wait(1.2f);
		Assert.Equal(2, game.scene.poolItems.transform.childCount);
		Assert.True(game.scene.poolItems.transform.GetChild(0).localPosition.x < x - 500);
		game.Wait(4);
		Assert.Contains("item_4(Clone)", game.Screen());
		game.NoErrors();
	}

	[Fact]
	public void PowerUpRaisesTierAndRefills()
	{
		var game = new Game(new Dictionary<string, object> { { "char_skin_0", 6 } });
		game.Play();
		// Energy is set to 10 so that the refill is visible: the power tap is expected to raise
		// the tier to 1 and energy to 110.
		game.scene.hero.cur_damn = 10;
		game.Do("tap power");
		Assert.Equal(GameState.PowerUP, game.g.GameStatus);
		Assert.Equal(1, game.g.cur_skin);
		Assert.Equal(110, game.scene.hero.cur_damn);
		Assert.False(game.g.Tut_in);
		Assert.False(game.g.pushPanel.activeSelf);
		// A second tap while in the PowerUP state leaves the tier at 1; the state returns to
		// Playing after a second.
		game.Do("tap power");
		Assert.Equal(1, game.g.cur_skin);
		game.Wait(1);
		Assert.Equal(GameState.Playing, game.g.GameStatus);
		Assert.Equal("skin_0/1", game.g.char_img[0].sprite.name);
		Assert.Contains("char_menu/char_img: [skin_0/1]", game.Screen());
		Assert.Contains("model/hero_0(Clone): [hero_0] skin 1", game.Screen());
		// Each tap raises the tier by one: after two more it is 3, with skill4 but not skill5;
		// after three more it is 6, with skill5. A seventh tier then hides the power button.
		for (int i = 0; i < 2; i++) { game.Do("tap power"); game.Wait(1); }
		Assert.True(game.Button("skill4").activeSelf);
		Assert.False(game.Button("skill5").activeSelf);
		for (int i = 0; i < 3; i++) { game.Do("tap power"); game.Wait(1); }
		Assert.Equal(6, game.g.cur_skin);
		Assert.True(game.Button("skill5").activeSelf);
		game.Do("tap power");
		game.Wait(1);
		Assert.Equal(7, game.g.cur_skin);
		Assert.False(game.Button("power").activeSelf);
	}

	[Fact]
	public void SkillsSpendEnergyAndHitTheBoss()
	{
		var game = new Game();
		game.Play();
		PlayerController hero = game.scene.hero;
		// With stopBoss and a fixed position the boss stays still within reach of the skills.
		Boss(game).GetComponent<EnemyController>().stopBoss();
		Boss(game).localPosition = new Vector3(330, 0, 0);
		// skill2 takes energy from 100 to 90 and the boss's health from 100 to 90; skill3 then
		// brings energy down to about 75.
		game.Do("tap skill2");
		Assert.Equal(90, hero.cur_damn, 0.2f);
		Assert.True(game.Until(() => game.g.CurrentBloodEnemy < 100, 2));
		Assert.Equal(90, game.g.CurrentBloodEnemy);
		game.Do("tap skill3");
		game.Wait(0.1f);
		Assert.Equal(75, hero.cur_damn, 1f);
		// A steep beam: its line meets the top border, not a side one.
		hero.transform.position = new Vector3(-0.5f, -5, 0);
		// skill1 costs about 50 energy (75 to 25) and enters the Kamehameha state, in which a
		// skill2 tap spends nothing.
		game.Do("tap skill1");
		Assert.Equal(GameState.Kamehameha, game.g.GameStatus);
		Assert.Equal(25, hero.cur_damn, 1f);
		game.Do("tap skill2");
		Assert.Equal(25, hero.cur_damn, 1f);
		Assert.True(game.Until(() => game.g.GameStatus == GameState.Playing, 5));
		// Back in Playing, energy is expected to regain about 3 over 2 seconds.
		float energy = hero.cur_damn;
		game.Wait(2);
		Assert.Equal(energy + 3, hero.cur_damn, 0.5f);
	}

	[Fact]
	public void ABeamWhoseBossDiesBeforeItFiresStillEnds()
	{
		var game = new Game(new Dictionary<string, object> { { "Lauched", 1 }, { "level", 6 }, { "level_max", 6 }, { "MatchWin", 6 } });
		game.Play();
		Boss(game).GetComponent<EnemyController>().stopBoss();
		// With 5 health the boss is expected to die from the skill2 hit while the beam is active;
		// the state must still return to Playing with no errors logged.
		Boss(game).GetComponent<EnemyController>().bold_max = new Vector2(5, 0);
		Boss(game).localPosition = new Vector3(330, 0, 0);
		game.Do("tap skill2");
		game.Do("tap skill1");
		Assert.Equal(GameState.Kamehameha, game.g.GameStatus);
		Assert.True(game.Until(() => game.scene.poolEnemy.transform.childCount == 0, 2));
		Assert.True(game.Until(() => game.g.GameStatus == GameState.Playing, 5));
		game.NoErrors();
	}

	[Fact]
	public void DamageIsClampedAndTheLastBossWins()
	{
		string file = Game.TempFile();
		var game = new Game(file: file);
		game.Play();
		Boss(game).GetComponent<EnemyController>().bold_max = new Vector2(5, 0);
		// Health of 5 against a hit of 10 is expected to clamp at 0, not go negative; the win
		// gives a bonus of 20 and moves to level 2.
		game.g.CurrentBloodEnemy = 5;
		Boss(game).localPosition = new Vector3(330, 0, 0);
		game.Do("tap skill2");
		Assert.True(game.Until(() => game.g.GameStatus == GameState.Win, 3));
		Assert.Equal(0, game.g.CurrentBloodEnemy);
		Assert.Equal(20, game.g.levelbonus);
		Assert.Equal(2, game.g.current_level);
		Assert.Contains("explosion(Clone)", game.Screen());
		// The interstitial ad and the Over panel come within six seconds. Coins go from 500 to 520
		// with the bonus, and x2 adds the 20 again for 540, so the total reads 40.
		string log = Game.Output(() => game.Wait(6));
		Assert.Contains("Ad: interstitial shown", log);
		Assert.True(game.g.Pa_Over.activeSelf);
		Assert.Contains("Pa_Over/result/bonus/value: \"20\"", game.Screen());
		Assert.Contains("Pa_Over/result/total: \"20\"", game.Screen());
		Assert.Equal(2, PlayerPrefs.GetInt("level"));
		Assert.Equal(520, game.g.coins);
		game.Do("tap x2");
		game.Wait(2);
		Assert.Equal(540, game.g.coins);
		Assert.Contains("Pa_Over/result/total: \"40\"", game.Screen());
		game.Do("tap next");
		game.Wait(0.5f);
		Assert.True(game.scene.mapNormal.activeSelf);
		game.Wait(4);
		// Level 2's preview shows enemy 1 in slot 2, and the spawned boss is boss_1.
		Assert.Contains("Panel_2/enemy_map_notfull/slot2: [enemy/1]", game.Screen());
		game.Do("tap play");
		game.Wait(3);
		Assert.Equal("boss_1(Clone)", Boss(game).name);
		Assert.NotNull(Boss(game).GetComponent<EnemyController>());
		game.NoErrors();

		// A later start keeps the level that the win saved.
		PlayerPrefs.Save();
		Assert.Equal(2, new Game(file: file).g.current_level);
	}

	[Fact]
	public void BossesWanderBetweenTheirPointsOnly()
	{
		var game = new Game();
		game.Play();
		// Over 30 seconds of movement the boss is never expected at its parent's origin.
		Assert.False(game.Until(() => Boss(game).localPosition == Vector3.zero, 30));
	}

	[Fact]
	public void BossShotsHurtUnlessShieldedAndDeathLoses()
	{
		var game = new Game(new Dictionary<string, object> { { "Lauched", 1 }, { "level", 4 }, { "level_max", 4 }, { "MatchWin", 5 } });
		game.Play();
		PlayerController hero = game.scene.hero;
		// At level 4 the boss shoots. The first shot under the enemy_hit_target object is moved
		// onto the hero, and it should take its damn value off health and deactivate.
		Assert.True(game.Until(() => GameObject.FindGameObjectWithTag("enemy_hit_target").transform.childCount > 0, 8));
		GameObject shot = GameObject.FindGameObjectWithTag("enemy_hit_target").transform.GetChild(0).gameObject;
		Assert.True(shot.activeSelf);
		float health = hero.cur_bold, damage = shot.GetComponent<skill_enemy>().damn;
		shot.transform.position = hero.transform.position;
		game.Wait(0.1f);
		Assert.Equal(health - damage, hero.cur_bold);
		Assert.False(shot.activeSelf);

		// Item 0 picked up on the hero is expected to shield it: a second copy of the shot,
		// spawned from the pool, leaves health unchanged.
		game.Spawn(0, hero.transform.position);
		game.Wait(0.1f);
		GameObject again = ObjectPool.Spawn(shot, GameObject.FindGameObjectWithTag("enemy_hit_target").transform);
		again.transform.position = hero.transform.position;
		game.Wait(0.1f);
		Assert.Equal(health - damage, hero.cur_bold);

		// With health 1 the hero is left to die; the loss from level 4 drops to level 2, and the
		// end panel reads game over.
		hero.cur_bold = 1;
		game.Wait(15);
		Assert.True(game.Until(() => game.g.GameStatus == GameState.Lose, 120));
		Assert.Equal(2, game.g.current_level);
		game.Wait(6);
		Assert.Equal("game over", game.g.Title_endgame.text);
		Assert.True(game.g.Pa_Over.activeSelf);
		game.NoErrors();
	}

	[Fact]
	public void LossDropsTwoLevelsNotBelowOneOrKeepsItWithBoost()
	{
		var game = new Game();
		game.Play();
		// Over drops two levels, so 5 goes to 3, and 2 goes to 1 because it stops at one. With a
		// Boost_Game time a day ahead, level 5 is kept and Rewind stores 5 in prefs.
		game.g.current_level = 5;
		game.g.Over();
		Assert.Equal(3, game.g.current_level);
		game.g.current_level = 2;
		game.g.Over();
		Assert.Equal(1, game.g.current_level);

		var boosted = new Game(new Dictionary<string, object> { { "Boost_Game", System.DateTime.Now.AddDays(1).ToString() } });
		boosted.Play();
		boosted.g.current_level = 5;
		boosted.g.Over();
		Assert.Equal(5, boosted.g.current_level);
		boosted.g.Rewind();
		Assert.Equal(5, PlayerPrefs.GetInt("level"));
	}

	[Fact]
	public void EveryBossOfTheWaveStopsAndGoes()
	{
		// Level 9 has two bosses in the pool after a second. After a loss no enemy shots remain,
		// and home empties the pool.
		var game = new Game(new Dictionary<string, object> { { "Lauched", 1 }, { "level", 9 }, { "level_max", 9 }, { "MatchWin", 10 } });
		game.Play();
		game.Wait(1);
		Assert.Equal(2, game.scene.poolEnemy.transform.childCount);
		game.g.Over();
		game.Wait(6);
		Assert.Equal(0, GameObject.FindGameObjectWithTag("enemy_hit_target").transform.childCount);
		game.Do("tap home");
		Assert.Equal(0, game.scene.poolEnemy.transform.childCount);

		game.Do("tap map");
		game.Wait(4);
		game.Do("tap play");
		// The stop comes 0.6 seconds into the match, earlier than the one-second wait that found
		// both bosses above.
		game.Wait(0.6f);
		game.Do("tap pause");
		game.Do("tap stop");
		// The boss that was still to come stays away.
		game.Wait(3);
		Assert.Equal(0, game.scene.poolEnemy.transform.childCount);
		game.NoErrors();
	}

	[Fact]
	public void PickupsAndBeans()
	{
		var game = new Game();
		game.Play();
		PlayerController hero = game.scene.hero;
		hero.cur_bold = 10;
		hero.cur_damn = 10;
		// Item 2 refills health to 100 and item 1 refills energy to 100. Item 4 pays 200 coins,
		// also counted in Ear_coins, and every picked item leaves the pool.
		game.Spawn(2, hero.transform.position);
		game.Wait(0.1f);
		Assert.Equal(100, hero.cur_bold);
		game.Spawn(1, hero.transform.position);
		game.Wait(0.1f);
		Assert.Equal(100, hero.cur_damn, 0.5f);
		game.Spawn(4, hero.transform.position);
		game.Wait(2);
		Assert.Equal(700, game.g.coins);
		Assert.Equal(200, game.g.Ear_coins);
		Assert.Equal(0, game.scene.poolItems.transform.childCount);

		hero.cur_bold = 10;
		// The first tap uses the only bean to restore health. The second buys one with coins, 700
		// down to 200. The third, with 200 left, stops time behind a popup that beanfree closes.
		game.Do("tap bean");
		Assert.Equal(0, game.g.bean);
		Assert.Equal(100, hero.cur_bold);
		Assert.False(game.g.bean_ingame.activeSelf);
		hero.cur_bold = 10;
		game.Do("tap bean");
		game.Wait(2);
		Assert.Equal(200, game.g.coins);
		Assert.Equal(100, hero.cur_bold);
		game.Do("tap bean");
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("popupBean/body/message", game.Screen());
		game.Do("tap beanfree");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void FourthMissOpensTheTutorialAndPauses()
	{
		var game = new Game();
		game.Play();
		game.scene.hero.cur_damn = 5;
		// With 5 energy each skill2 tap is a miss. Three misses show the out-of-mana popup; the
		// fourth opens the in-game tutorial with time stopped, and closing it arms the menu
		// tutorial with tutorial stored as 1.
		for (int i = 0; i < 3; i++) game.Do("tap skill2");
		Assert.True(game.scene.hero.popup_outofmana.activeSelf);
		Assert.False(game.scene.tutorial.Ingame.activeSelf);
		game.Do("tap skill2");
		Assert.True(game.scene.tutorial.Ingame.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		game.Do("tap closeTutorial");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(game.g.Tut_menu);
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));
	}

	[Fact]
	public void TouchMovesTheHeroAndStopEndsTheMatch()
	{
		var game = new Game();
		game.Play();
		// Mirrored through the origin from where the hero stands, (-4, 0).
		game.Do("touch 1360 540");
		game.Wait(1);
		// On the 1920×1080 screen, the touch is expected to move the hero from (-4, 0) to (4, 0)
		// within a second.
		Assert.Equal(4, game.scene.hero.transform.position.x, 3);
		Assert.Equal(0, game.scene.hero.transform.position.y, 3);
		game.Do("tap pause");
		game.Do("tap stop");
		Assert.Equal(GameState.Start, game.g.GameStatus);
		Assert.True(game.g.BG_menu.activeSelf);
		// Stopping resets old_level to 0; after the map opens, Level(3) accepts the tap and sets
		// current level 3.
		Assert.Equal(0, game.g.old_level);
		game.Wait(4);
		Assert.DoesNotContain("refused", Game.Output(() => game.Do("tap Level(3)")));
		Assert.Equal(3, game.g.current_level);
	}
}
