/*
 * Checks the menu screens: the level map and its enemy preview, the loss popup and the full map
 * after level 85. It also covers the character carousel and skin shop, counting labels, purchases,
 * free rewards, the menu tutorial, the developer panel and page switching. At seeds a returning
 * player at a saved level and win count; other tests seed coins, skin tiers or a boost end time.
 * Screen text is matched by object path, so a renamed object fails these asserts just as a change
 * in behavior does.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J2-J4, J11, J12, J14, J17, J19, J20: the menus.
public class MenuTests
{
	/// <summary>
	/// Every call passes one more win than the level, unlike the level 30 with 5 wins that
	/// LaunchTests expects to reset.
	/// </summary>
	static Dictionary<string, object> At(int level, int wins) { return new Dictionary<string, object> { { "Lauched", 1 }, { "level", level }, { "level_max", level }, { "MatchWin", wins } }; }

	[Fact]
	public void LevelMapLabelsPreviewAndScroll()
	{
		var game = new Game();
		game.Wait(0.5f);
		game.Do("tap map");
		Assert.Contains("MapNormal/scroll/grid/Level(8)/label: \"8\"", game.Screen());
		Assert.Contains("grid/Level(8)/enemies/slot0: [enemy/3]", game.Screen());
		game.Wait(4);
		// After the map opens, the scroll settles at -160 for level 1 and the panel2 preview is
		// shown.
		Assert.Equal(-160, game.scene.mapNormal.GetComponent<map_controller>().scroll.transform.localPosition.y);
		Assert.True(game.scene.panel2.activeSelf);
		game.Do("tap closelevel");
		game.Wait(0.5f);
		game.Do("tap Level(8)");
		// Level 8 has the waves {3}, {1, 2} and {4}. slotEnemy lists them flat, ending in -1, and
		// arr_enemy pads short rows with -1.
		Assert.Equal(new[] { 3, 1, 2, 4, -1 }, game.g.slotEnemy);
		Assert.Equal(new int[,] { { 3, -1 }, { 1, 2 }, { 4, -1 } }, game.g.arr_enemy);
		Assert.False(game.scene.panel2.activeSelf);
		// The panel closes on the tap, reopens after 0.7 seconds, and the whoosh sound plays 1.2
		// seconds later.
		game.Wait(0.7f);
		Assert.True(game.scene.panel2.activeSelf);
		game.Wait(1.2f);
		Assert.Contains("Managers/effects/enemywhoosh: playing", game.Screen());
		game.Wait(1.5f);
		anim_fun vs = game.scene.panel2.GetComponent<anim_fun>();
		// EnemyWhoosh(4), for the empty slot, is expected to be silent while index 0 plays; slot4
		// is not rendered at all.
		vs.EnemyWhoosh(4);
		Assert.DoesNotContain("Managers/effects/enemywhoosh: playing", game.Screen());
		vs.EnemyWhoosh(0);
		Assert.Contains("Managers/effects/enemywhoosh: playing", game.Screen());
		Assert.Contains("enemy_map_notfull/slot3: [enemy/4]", game.Screen());
		Assert.DoesNotContain("enemy_map_notfull/slot4", game.Screen());
		game.NoErrors();
	}

	[Fact]
	public void ThirdLossAboveLevelTwoShowsThePopup()
	{
		var game = new Game(At(6, 7));
		map_controller map = game.scene.mapNormal.GetComponent<map_controller>();
		for (int loss = 1; loss <= 3; loss++)
		{
			game.g.GameStatus = GameState.Lose;
			game.g.old_level = 6;
			game.scene.mapNormal.SetActive(true);
			game.Wait(4);
			// Each pass fakes a loss from level 6, and the scroll is expected at -160 - 3 × 430 =
			// -1450. The popup appears only on the third loss.
			Assert.Equal(-160 - 3 * 430, map.scroll.transform.localPosition.y);
			Assert.Equal(loss == 3, game.g.popupremove.activeSelf);
			game.scene.mapNormal.SetActive(false);
		}
		game.Do("tap closePopupremove");
		game.Wait(1);
		Assert.True(game.scene.panel2.activeSelf);

		// With a boost that has not run out, a loss leaves the scroll at 0 and panel2 opens within
		// 2 seconds.
		var boosted = new Game(new Dictionary<string, object> { { "Boost_Game", System.DateTime.Now.AddDays(1).ToString() } });
		boosted.g.GameStatus = GameState.Lose;
		boosted.scene.mapNormal.SetActive(true);
		boosted.Wait(2);
		Assert.Equal(0, boosted.scene.mapNormal.GetComponent<map_controller>().scroll.transform.localPosition.y);
		Assert.True(boosted.scene.panel2.activeSelf);
	}

	[Fact]
	public void FromLevelEightyFiveTheFullMapAndEndButtons()
	{
		var won = new Game(At(84, 85));
		// A win at level 84 leads to a map showing end0 and end1 only; from level 85 the map
		// button opens MapFull, which runs to Level(100).
		won.g.Win();
		Assert.True(won.Until(() => won.Button("next").activeInHierarchy, 8));
		won.Do("tap next");
		won.Wait(4);
		Assert.Contains("MapNormal/GroupBtn/end0: \"End 0\"", won.Screen());
		Assert.Contains("MapNormal/GroupBtn/end1: \"End 1\"", won.Screen());
		Assert.DoesNotContain("GroupBtn/end2", won.Screen());

		var game = new Game(At(85, 86));
		game.Wait(0.5f);
		game.Do("tap map");
		Assert.True(game.scene.mapFull.activeSelf);
		Assert.False(game.scene.mapNormal.activeSelf);
		Assert.Contains("MapFull/scroll/grid/Level(100)/label: \"100\"", game.Screen());
	}

	[Fact]
	public void CarouselTurnsLoadsAndIgnoresTapsUntilDone()
	{
		var game = new Game();
		game.Do("tap openshop");
		game.Wait(1);
		Assert.Contains("SkinList/box1/lock: \"locked\"", game.Screen());
		Assert.Contains("SkinList/box0/selected: \"selected\"", game.Screen());
		// The second nextchar tap comes before the turn ends and is ignored, so char_id is 1, not
		// 2.
		game.Do("tap nextchar");
		game.Do("tap nextchar");
		game.Wait(1);
		Assert.Equal(1, game.g.char_id);
		Assert.Equal(1, PlayerPrefs.GetInt("char"));
		Assert.Equal("Hero 2", game.g.CharName.text);
		Assert.Equal("skin_1/0", game.g.char_img[0].sprite.name);
		// Box sprites follow the selected character, so box2 shows skin_1/2.
		Assert.Equal("skin_1/2", game.Button("box2").transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite.name);
		Assert.Contains("wheel/char1: [char_1] alpha 1.00 scale 1.50", game.Screen());
		game.Do("tap prevchar");
		game.Wait(1);
		// The first prevchar returns to character 0; the second turns onto the coming-soon entry,
		// logs Comming Soon twice and leaves char_id at 0.
		string log = Game.Output(() => { game.Do("tap prevchar"); game.Wait(1); });
		Assert.Equal(2, log.Split("Comming Soon").Length - 1);
		Assert.Equal(0, game.g.char_id);
		Assert.True(game.g.comming.activeSelf);
		Assert.Equal("Coming soon", game.g.CharName.text);
		game.Do("tap closeshop");
		Assert.False(game.scene.charPanel.activeSelf);
		game.NoErrors();
	}

	[Fact]
	public void SkinShopBuysUpToTwoAheadWithEnoughCoins()
	{
		var game = new Game(new Dictionary<string, object> { { "Lauched", 1 }, { "coins", 5000 } });
		game.Do("tap openshop");
		game.Wait(1);
		// From tier 0 with 5000 coins, buy0 is refused and buy3 only shows the requirement
		// message. buy2 costs 2000 and stores tier 1. After buy3, buy4 opens the popup and
		// num_active_skin reads 2.
		Assert.Contains("refused", Game.Output(() => game.Do("tap buy0")));
		game.Do("tap buy3");
		Assert.Equal("Level 3 is required to upgrade to previous level 2", game.g.popupskin.transform.GetChild(1).GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
		game.Do("tap buy2");
		game.Wait(2);
		Assert.Equal(3000, game.g.coins);
		Assert.Equal(1, PlayerPrefs.GetInt("char_skin_0"));
		Assert.DoesNotContain("box1/lock", game.Screen());
		game.Do("tap buy3");
		game.Wait(2);
		game.Do("tap buy4");
		Assert.True(game.g.popup.activeSelf);
		Assert.Equal(2, game.g.num_active_skin);
	}

	[Fact]
	public void LabelsCountUpWithDots()
	{
		var game = new Game(new Dictionary<string, object> { { "Lauched", 1 }, { "coins", 9000 }, { "IapCount", 1 } });
		game.g.AddCoin(3000);
		game.Wait(0.1f);
		// 0.1 seconds after 3000 is added to 9000, the shown value lies between the two. A second
		// later the label reads 12.000, with a dot between the thousands.
		Assert.InRange(game.g.coins_text, 9001, 11999);
		game.Wait(1);
		Assert.Contains("TopBar/coins: \"12.000\"", game.Screen());
		game.g.Iap_Coins(12);
		// Iap_Coins(12) is expected to settle the bean label at 110.
		game.Wait(2);
		Assert.Contains("TopBar/bean: \"110\"", game.Screen());
		game.scene.canvas.transform.Child("ShopPage").SetActive(true);
		game.Wait(0.5f);
		Assert.Contains("ShopPage/bank: \"10.000\"", game.Screen());
	}

	[Fact]
	public void PurchasesPayAndHideBoughtOffers()
	{
		var game = new Game();
		game.g.OnEnableSale(20);
		// OnEnableSale(20) shows pack1's sale price as 12.000, and Iap_Coins(1) adds 12000 to the
		// starting 500.
		Assert.Contains("pack1/prices/sale/new: \"12.000\"", Show(game));
		game.g.Iap_Coins(1);
		game.Wait(2);
		Assert.Equal(12500, game.g.coins);
		// Packs 16 and -1 set remove_ad and bring IapCount to 3, and -2 stores remove_ads 1. Pack
		// 10 turns on boost_game, after which the remove-ad and X2Forever offers are hidden and
		// X2F is stored.
		game.g.Iap_Coins(16);
		game.g.Iap_Coins(-1);
		game.Wait(2);
		Assert.True(game.scene.dev.remove_ad);
		Assert.Equal(3, PlayerPrefs.GetInt("IapCount"));
		game.g.Iap_Coins(-2);
		game.Wait(2);
		Assert.Equal(1, PlayerPrefs.GetInt("remove_ads"));
		game.g.Iap_Coins(10);
		Assert.True(game.scene.dev.boost_game);
		game.scene.canvas.transform.Child("ShopPage").SetActive(true);
		GameObject offers = game.scene.canvas.transform.Child("ShopPage").transform.Child("panels").transform.Child("offers_tab");
		Assert.False(offers.transform.Child("RemoveAdF").activeSelf);
		Assert.False(offers.transform.Child("X2Forever").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("X2F"));
	}

	static string Show(Game game)
	{
		game.scene.canvas.transform.Child("ShopPage").SetActive(true);
		return game.Screen();
	}

	[Fact]
	public void FreeRewardsPayOnceAndVideoCooldownHides()
	{
		var game = new Game();
		game.Do("tap free");
		game.Wait(1);
		// free1 opens its page once and a repeat is refused; after the wait it has paid 500 coins,
		// 500 to 1000.
		string log = Game.Output(() => game.Do("tap free1"));
		Assert.Contains("refused", Game.Output(() => game.Do("tap free1")));
		game.Wait(2);
		Assert.Equal(1000, game.g.coins);
		Assert.Contains("OpenURL: https://www.facebook.com/examplestudio", log);
		Assert.True(game.scene.canvas.transform.Child("popupfree").activeSelf);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", Game.Output(() => game.Do("tap free2")));
		game.Do("tap invite");
		// invite and video6 bring coins to 1700 and hide video6. With video6_time set a minute
		// back, a resume shows the button again.
		game.Do("tap video6");
		game.Wait(2);
		Assert.Equal(1700, game.g.coins);
		Assert.True(game.g.TextEffectFree.activeSelf);
		Assert.False(game.Button("video6").activeSelf);
		PlayerPrefs.SetString("video6_time", System.DateTime.Now.AddMinutes(-1).ToString(System.Globalization.CultureInfo.InvariantCulture));
		game.Do("resume");
		Assert.True(game.Button("video6").activeSelf);
		// Wheel result 4 is expected to raise the first character to tier 2.
		game.g.LuckyWheelResult(4);
		Assert.Equal(2, PlayerPrefs.GetInt("char_skin_0"));

		// With the second character selected, the wheel's tier still goes to the first.
		var second = new Game(new Dictionary<string, object> { { "char", 1 }, { "char_skin_0", 5 }, { "char_skin_1", 3 } });
		second.g.LuckyWheelResult(0);
		// From tier 5 the wheel gives tier 6 to the first character. num_active_skin reads 3, the
		// tier of the selected second character.
		Assert.Equal(6, PlayerPrefs.GetInt("char_skin_0"));
		Assert.Equal(3, PlayerPrefs.GetInt("char_skin_1"));
		Assert.Equal(3, second.g.num_active_skin);
	}

	[Fact]
	public void MenuTutorialOpensAfterTheMatch()
	{
		var game = new Game(new Dictionary<string, object> { { "tutorial", 1 } });
		// With tutorial 1 the menu tutorial is armed. After a win it opens, and skintutorial
		// grants tier 1, moves tutorial to 2 and refuses a second tap.
		Assert.True(game.g.Tut_menu);
		game.g.Win();
		game.Wait(4);
		Assert.True(game.scene.tutorial.Outgame.activeSelf);
		game.Do("tap skintutorial");
		Assert.Equal(1, PlayerPrefs.GetInt("char_skin_0"));
		Assert.Equal(2, PlayerPrefs.GetInt("tutorial"));
		Assert.False(game.g.Tut_menu);
		Assert.Contains("refused", Game.Output(() => game.Do("tap skintutorial")));
	}

	[Fact]
	public void DevToolsNeedExactlySevenTaps()
	{
		var game = new Game();
		// Seven taps and a close show the reporter and its GUI label. One more tap and a close
		// hide the cheat button and the label.
		for (int i = 0; i < 7; i++) game.Do("tap dev");
		game.Do("tap devclose");
		Assert.True(game.scene.dev.reporter.activeSelf);
		Assert.Contains("GUI: ", game.Screen());
		// A cheat level of 90 is stored as level 84 with 85 wins, and cheatSSJ 5 gives five active
		// skins.
		game.Do("type cheatLevel 90");
		game.Do("type cheatSSJ 5");
		game.Do("tap cheat");
		Assert.Equal(84, PlayerPrefs.GetInt("level"));
		Assert.Equal(85, PlayerPrefs.GetInt("MatchWin"));
		Assert.Equal(5, game.g.num_active_skin);
		game.Do("tap dev");
		game.Do("tap devclose");
		Assert.False(game.Button("cheat").activeInHierarchy);
		Assert.DoesNotContain("GUI: ", game.Screen());
		game.g.CleanPlayerPrefs();
		Assert.Equal(0, PlayerPrefs.GetInt("level"));
	}

	[Fact]
	public void PagesSwitchThroughTheFadeAndTabs()
	{
		var game = new Game();
		game.Do("tap shop");
		// The page switch goes through the fade, which shows at once and is gone after 1.1
		// seconds. By then the main page is hidden and ShopPage is shown. tab1 marks its own first
		// child and clears tab0's.
		Assert.True(game.scene.canvas.transform.Child("fade").activeSelf);
		game.Wait(1.1f);
		Assert.False(game.scene.canvas.transform.Child("fade").activeSelf);
		Assert.False(game.scene.game.Pa_main.transform.GetChild(0).gameObject.activeSelf);
		Assert.True(game.scene.canvas.transform.Child("ShopPage").activeSelf);
		game.Do("tap tab1");
		Assert.True(game.Button("tab1").transform.GetChild(0).gameObject.activeSelf);
		Assert.False(game.Button("tab0").transform.GetChild(0).gameObject.activeSelf);

		// The stub's SetResolution applies at once, so the wider screen is set only around this
		// constructor and then restored; the shop page is expected to scale to 0.90 there.
		Screen.SetResolution(2160, 1080, true);
		var wide = new Game();
		Screen.SetResolution(1920, 1080, true);
		wide.Do("tap shop");
		wide.Wait(1);
		Assert.Contains("Canvas/ShopPage: scale 0.90", wide.Screen());
	}
}
