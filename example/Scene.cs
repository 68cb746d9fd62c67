// The game's scene, built in code as the engine would load it: every script on its object, the
// inspector fields wired, the children at the indices the scripts read, plain inspector data, blank
// placeholder art, and the buttons a player taps wired to what they call.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole game in code and keeps what the console needs. Taps go through buttons by name
/// and typing through inputs, while the fields such as game and hero let the button actions reach
/// the scripts. Build, not the constructor, is what hands the roots to the engine.
/// </summary>
public class Scene
{
	/// <summary>
	/// The carousel has Characters + 1 slots, the last one "Coming soon". Tiers sizes every
	/// per-skin table, and EnemyKinds sizes the enemy sprites and prefab slots.
	/// </summary>
	public const int Characters = 4, Tiers = 21, EnemyKinds = 24;

	// A button: the object a player sees and what tapping it calls.
	public readonly Dictionary<string, (GameObject button, Action action)> buttons = new Dictionary<string, (GameObject, Action)>();
	/// <summary>
	/// Only the fields a "type" command can fill are listed here: cheatLevel and cheatSSJ.
	/// </summary>
	public readonly Dictionary<string, Text> inputs = new Dictionary<string, Text>();
	/// <summary>
	/// Kept in the order camera, Managers, Canvas, CharPanel. BuildCarousel reads index 0 for the
	/// camera, and BuildSocial reads index 1 for Managers.
	/// </summary>
	public readonly List<GameObject> roots = new List<GameObject>();
	public game_controller game;
	public PlayerController hero;
	public soundbase sound;
	public Tutorial tutorial;
	public CC_DevControl dev;
	/// <summary>
	/// The top bar, which BuildMenus hands to FixUI as GroupItems.
	/// </summary>
	GameObject bar;
	public GameObject canvas, charPanel, poolEnemy, poolItems, mapNormal, mapFull, panel1, panel2;

	static GameObject Obj(string name, Transform parent, bool active = true)
	{
		var go = new GameObject(name, true);
		// Parenting happens before SetActive, so an object made inactive is hidden from the start.
		// With worldPositionStays false, the local values stay as they are.
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component { return (T)go.AddComponent(typeof(T)); }

	static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Add<Text>(Obj(name, parent));
		t.text = text;
		return t;
	}

	static TextMeshProUGUI Tmp(string name, Transform parent, string text = "")
	{
		TextMeshProUGUI t = Add<TextMeshProUGUI>(Obj(name, parent));
		t.text = text;
		return t;
	}

	static Image Picture(string name, Transform parent, Sprite sprite = null)
	{
		Image i = Add<Image>(Obj(name, parent));
		i.sprite = sprite;
		return i;
	}

	/// <summary>
	/// A blank sprite that carries only its name. Show prints that name in brackets.
	/// </summary>
	static Sprite Art(string name) { return new Sprite { name = name }; }

	/// <summary>
	/// Sets the tag together with the 2D box. Show uses the tag to leave out the "border"
	/// colliders.
	/// </summary>
	static BoxCollider2D Box(GameObject go, float w, float h, string tag)
	{
		go.tag = tag;
		BoxCollider2D box = Add<BoxCollider2D>(go);
		box.size = new Vector2(w, h);
		return box;
	}

	/// <summary>
	/// Only the carousel's Next and Prev turns pass an id and a target. Every other tween keeps the
	/// empty id and a null target.
	/// </summary>
	static DOTweenAnimation Tween(GameObject go, TweenKind kind, Vector3 amount, float duration, string id = "", Transform target = null)
	{
		DOTweenAnimation t = Add<DOTweenAnimation>(go);
		t.kind = kind;
		t.amount = amount;
		t.duration = duration;
		t.id = id;
		t.target = target;
		return t;
	}

	/// <summary>
	/// Events come as (name, time) pairs. For example, Clip("skill_0", 1, ("to_idle", 0.8f)) adds
	/// one event 0.8 s into a one-second clip.
	/// </summary>
	static SkeletonClip Clip(string name, float duration, params (string, float)[] events)
	{
		var clip = new SkeletonClip { name = name, duration = duration };
		foreach (var (e, t) in events) clip.events.Add(new SkeletonEvent { name = e, time = t });
		return clip;
	}

	GameObject Button(string name, Transform parent, Action action, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		// The indexer overwrites, so a second button with the same name replaces the first one's
		// action. The full map's levels are prefixed "full/" so they do not replace the normal
		// map's.
		buttons[name] = (go, action);
		return go;
	}

	static GameObject Audio(string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		Add<AudioSource>(go);
		return go;
	}

	// A popup whose child 1, child 0 holds its message and whose close button calls popup.disable.
	GameObject Popup(string name, Transform parent, string message = "", bool bodyFirst = false)
	{
		GameObject go = Obj(name, parent, false);
		popup script = Add<popup>(go);
		// The order of creation fixes the child indices. With bodyFirst the body is child 0 and
		// the close button child 1; otherwise the close button comes first. Only popupfree uses
		// bodyFirst.
		if (bodyFirst) Label("message", Obj("body", go.transform).transform, message);
		Button(name + ".close", go.transform, script.disable);
		if (!bodyFirst) Label("message", Obj("body", go.transform).transform, message);
		return go;
	}

	// The level map that is showing: the full one from level 85 on.
	GameObject ShownMap() { return game.fullactive ? mapFull : mapNormal; }

	// Back from a match to the menu: the last match is cleared and the level panel previews the
	// level that play starts. A map given here is shown first, so it scrolls from the match's end.
	void LeaveMatch(GameObject map = null)
	{
		game.Pa_Over.SetActive(false);
		game.menuIngame.SetActive(false);
		soundbase.current.stopIngameMusic();
		game.Pa_main.SetActive(true);
		if (map != null) map.SetActive(true);
		// resetgame runs last, after the menu and any given map are already active.
		game.resetgame();
	}

	public static Scene Build()
	{
		var s = new Scene();
		// Make fills roots first. The engine then receives them in order: camera, Managers,
		// Canvas, CharPanel.
		s.Make();
		foreach (GameObject root in s.roots) Engine.AddRoot(root);
		return s;
	}

	void Make()
	{
		for (int c = 0; c < Characters; c++)
		{
			var skins = new Sprite[Tiers];
			// Each character gets one array of Tiers sprites under "skin_" + c. For example,
			// character 2's last tier is "skin_2/20".
			for (int t = 0; t < Tiers; t++) skins[t] = Art("skin_" + c + "/" + t);
			Resources.assets["skin_" + c] = skins;
		}
		var enemies = new Sprite[EnemyKinds];
		for (int i = 0; i < EnemyKinds; i++) enemies[i] = Art("enemy/" + i);
		Resources.assets["enemy"] = enemies;

		GameObject camera = Obj("Main Camera", null);
		camera.transform.localPosition = new Vector3(0, 0, -10);
		Add<Camera>(camera);
		GameObject managers = Obj("Managers", null);
		canvas = Obj("Canvas", null);
		// The canvas's own 0.01 scale is never printed by Show, because it has no parent.
		canvas.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		// The carousel panel is a root of its own outside the canvas, and it starts hidden.
		charPanel = Obj("CharPanel", null, false);
		roots.AddRange(new[] { camera, managers, canvas, charPanel });
		Transform ui = canvas.transform;

		// Managers: sound, analytics, ads, dev tools, tutorial, sale, push, skins data.
		sound = Add<soundbase>(managers);
		GameObject music = Audio("music", managers.transform);
		Audio("ingame", music.transform);
		Audio("super", music.transform);
		// Children 0 and 1 of music are the ingame and super tracks just added. All three music
		// sources loop.
		foreach (AudioSource track in new[] { music, music.transform.GetChild(0).gameObject, music.transform.GetChild(1).gameObject }.Select(o => o.GetComponent<AudioSource>()))
			track.loop = true;
		GameObject effects = Obj("effects", managers.transform);
		string[] clips = { "button", "charscream", "chardie", "items", "coins", "enemyscream", "enemydie", "getcoins", "opengate", "enemywhoosh", "cheer", "earncoins", "btn_disactive", "x2", "scoring", "tick", "charspine", "vs", "charwhoosh" };
		// Each effect clip gets its own AudioSource child of effects, named after the clip.
		foreach (string clip in clips) Audio(clip, effects.transform);
		Add<CC_Interface>(managers);
		Add<CC_Ad>(managers);
		dev = Add<CC_DevControl>(managers);
		Add<CC_FPS>(managers).enabled = false;
		game = Add<game_controller>(managers);
		tutorial = Add<Tutorial>(managers);
		Add<JalvarexSale>(managers);
		CC_Push push = Add<CC_Push>(managers);
		push.GameName = "Heroes";
		push.Messenger = "Your heroes are waiting for you!";
		push.Timedelay = 86400;
		skin_data skinData = Add<skin_data>(managers);
		skinData.skindata = new data[Tiers];
		// Tier t has power 10 * (t + 1) and price 1000 * t. Tier 0 is free with power 10, and tier
		// 20 costs 20000 with power 210.
		for (int t = 0; t < Tiers; t++) skinData.skindata[t] = new data { power = 10 * (t + 1), price = 1000 * t };
		ListPositionCtrl list = Add<ListPositionCtrl>(managers);

		// Backgrounds and the top bar.
		game.BG_menu = Obj("BG_menu", ui);
		Add<Image>(game.BG_menu).sprite = Art("bg_menu");
		game.BG_ingame = Obj("BG_ingame", ui, false);
		Add<Image>(game.BG_ingame).sprite = Art("bg_ingame");
		bar = Obj("TopBar", ui);
		Add<coins_numb>(Tmp("coins", bar.transform).gameObject);
		Add<coins_numb>(Tmp("bean", bar.transform).gameObject);
		GameObject fade = Obj("fade", ui, false);
		Add<fade>(fade);
		Add<Image>(fade).sprite = Art("fade");
		// The fade animation lasts one second and calls "faded" at its very end.
		Animator fadeAnim = Add<Animator>(fade);
		fadeAnim.length = 1;
		fadeAnim.events.Add(new AnimationEvent { time = 1, functionName = "faded" });

		// The order of these calls matters, because later builders read what earlier ones made.
		// BuildHud extends BuildMenus' char_img, BuildResults uses popupremove and FixUI, and
		// BuildSettings and BuildSocial use the Home object and LeaderboardPage from BuildMenus.
		BuildBattle(ui);
		BuildMenus(ui, list);
		BuildHud(ui);
		BuildResults(ui);
		BuildCarousel(list);
		BuildSettings(ui, managers);
		BuildSocial(ui);
		Tutorials(ui);

		game.map_ctr = mapNormal.GetComponent<map_controller>();
		// Five names: the four heroes plus the carousel's fifth slot.
		game.charname = new[] { "Hero 1", "Hero 2", "Hero 3", "Hero 4", "Coming soon" };
		game.comming_soon = new[] { Art("comming_soon") };
		game.PriceSkin = new int[Tiers];
		// These prices match the skin data's: 1000 * t.
		for (int t = 0; t < Tiers; t++) game.PriceSkin[t] = 1000 * t;
		game.EnemyBlood = new Vector2[EnemyKinds];
		// x = 100 + 50 * i, so kind 0 gets 100 and kind 23 gets 1250.
		for (int i = 0; i < EnemyKinds; i++) game.EnemyBlood[i] = new Vector2(100 + 50 * i, 0);

		// The listeners only the scene adds: the buttons of skills 4 and 5.
		GameObject skill4 = buttons["skill4"].button, skill5 = buttons["skill5"].button;
		game.special1Active.AddListener(() => skill4.SetActive(true));
		game.special2Active.AddListener(() => skill5.SetActive(true));
		game.specialDisable.AddListener(() => { skill4.SetActive(false); skill5.SetActive(false); });
	}

	void BuildBattle(Transform ui)
	{
		GameObject battle = Obj("Battle", ui);
		Transform b = battle.transform;
		GameObject move = Obj("ground", b);
		move.tag = "move";
		BoxCollider ground = Add<BoxCollider>(move);
		// The ground is a 3D box tagged "move", covering 1920 by 1080.
		ground.size = new Vector3(1920, 1080, 0);
		foreach (var (name, x, y) in new[] { ("border_left", -1100f, 0f), ("border_right", 1100f, 0f), ("border_top", 0f, 650f), ("border_bottom", 0f, -650f) })
		{
			GameObject border = Obj(name, b);
			border.transform.localPosition = new Vector3(x, y, 0);
			// A border with y == 0 is a side wall, 100 wide and 2400 tall. The top and bottom
			// walls at y ±650 are 2400 wide and 100 tall.
			Box(border, y == 0 ? 100 : 2400, y == 0 ? 2400 : 100, "border");
		}
		poolEnemy = Obj("poolEnemy", b);
		poolItems = Obj("pool_items", b);
		GameObject targetHit = Obj("target_hit", b);
		GameObject enemyShots = Obj("enemy_shots", b);
		enemyShots.tag = "enemy_hit_target";
		GameObject targetSkill = Obj("target_skill", b);

		// The hero: child 1 holds the model, child 2 is where it explodes, child 3 its effects.
		GameObject character = Obj("Character", b);
		hero = Add<PlayerController>(character);
		Box(character, 150, 250, "Player");
		// The shadow is made first so that it is child 0 and model is child 1, as the existing
		// hero comment requires.
		Obj("shadow", character.transform);
		GameObject model = Obj("model", character.transform);
		Obj("base", model.transform);
		Obj("explosion", character.transform);
		GameObject heroEffects = Obj("effects", character.transform);
		Add<Image>(Obj("shield", heroEffects.transform, false)).sprite = Art("shield");
		Add<Image>(Obj("recover", heroEffects.transform, false)).sprite = Art("recover");
		game.Character = character;
		game.poolEnemy = poolEnemy;
		game.pool_items = poolItems;
		hero.Poolenemy = poolEnemy;
		hero.target_hit = targetHit.transform;
		hero.target_skill = targetSkill.transform;
		hero.bold_damn_max = new Vector2[Tiers];
		// Tier t gets (100 + 20t, 100 + 10t): tier 0 is (100, 100) and tier 20 is (500, 300).
		for (int t = 0; t < Tiers; t++) hero.bold_damn_max[t] = new Vector2(100 + 20 * t, 100 + 10 * t);

		// This one explosion object is shared by the hero, every shot, every boss and all three
		// pools.
		GameObject explosion = Explosion("explosion");
		hero.prefab_exp = explosion;
		int n = Characters;
		hero.single_skill = new GameObject[n];
		hero.multi_skill = new GameObject[n];
		hero.special_skill = new GameObject[n];
		hero.special_skill2 = new GameObject[n];
		hero.special_skill3 = new GameObject[n];
		hero.char_anim = new GameObject[n];
		for (int c = 0; c < n; c++)
		{
			hero.single_skill[c] = Shot("single_" + c, 12, explosion);
			hero.multi_skill[c] = Shot("multi_" + c, 2, explosion);
			// Child 0 is the "sprite" child made by Shot. The trail and the scale pulse go on it,
			// not on the shot itself.
			GameObject trail = hero.multi_skill[c].transform.GetChild(0).gameObject;
			Add<TrailRenderer>(trail);
			Tween(trail, TweenKind.Scale, new Vector3(0.5f, 0.5f, 0), 0.3f);
			hero.special_skill[c] = Shot("beam_" + c, 15, explosion);
			hero.special_skill2[c] = Shot("special2_" + c, 12, explosion);
			hero.special_skill3[c] = Shot("special3_" + c, 15, explosion);
			hero.char_anim[c] = Model("hero_" + c);
		}
		// The base model under the hero's model holder: where skills start from.
		GameObject baseModel = Model("hero_base");
		baseModel.transform.SetParent(model.transform, false);

		// Bosses, each with its shots; items.
		var bosses = new GameObject[4];
		for (int k = 0; k < bosses.Length; k++) bosses[k] = Boss("boss_" + k, explosion);
		game.Enemy_prefabs = new GameObject[EnemyKinds];
		// Four bosses serve 24 kinds through i % 4. Kinds 0, 4, …, 20 get boss_0, and kind 23 gets
		// boss_3.
		for (int i = 0; i < EnemyKinds; i++) game.Enemy_prefabs[i] = bosses[i % bosses.Length];
		game.item_prefabs = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject item = Obj("item_" + i, null);
			Add<itemsScript>(item);
			Add<Image>(item).sprite = Art("item_" + i);
			// Each item's tag is its own name, item_0 to item_4.
			Box(item, 80, 80, "item_" + i);
			game.item_prefabs[i] = item;
		}

		// Prewarmed pools of explosions.
		pool p = Add<pool>(Obj("pool", b));
		// Each pool is prewarmed with three copies of the shared explosion. Only the big and small
		// pools get the battle as target.
		p.PooledPrefab = explosion;
		p.pooledAmount = 3;
		pool_exp_big big = Add<pool_exp_big>(Obj("pool_exp_big", b));
		big.PooledPrefab = explosion;
		big.pooledAmount = 3;
		big.target = b;
		pool_exp_small small = Add<pool_exp_small>(Obj("pool_exp_small", b));
		small.PooledPrefab = explosion;
		small.pooledAmount = 3;
		small.target = b;
	}

	static GameObject Explosion(string name)
	{
		GameObject go = Obj(name, null);
		Add<exp_obj>(go).lifetime = 0.5f;
		Add<Image>(go).sprite = Art(name);
		return go;
	}

	static GameObject Shot(string name, float speed, GameObject explosion)
	{
		GameObject go = Obj(name, null);
		skill_char shot = Add<skill_char>(go);
		shot.speed = speed;
		shot.Exp = explosion;
		Add<AudioSource>(go);
		// Every hero shot is tagged "char_hit". Its sprite is made as child 0, which BuildBattle
		// relies on for the multi shot's trail.
		Box(go, 60, 60, "char_hit");
		Add<Image>(Obj("sprite", go.transform)).sprite = Art(name);
		return go;
	}

	// A hero model: its Spine animations, hands, the ki ball and power effect, and six skill sounds
	// under child 1.
	static GameObject Model(string name)
	{
		GameObject go = Obj(name, null);
		char_anim anim = Add<char_anim>(go);
		Add<Image>(go).sprite = Art(name);
		SkeletonAnimation skeleton = Add<SkeletonAnimation>(go);
		skeleton.clips.Add(Clip("idle", 1));
		skeleton.clips.Add(Clip("skill_0", 1, ("to_idle", 0.8f)));
		skeleton.clips.Add(Clip("skill_1", 0.5f, ("to_idle", 0.4f)));
		skeleton.clips.Add(Clip("skill_2", 0.5f, ("to_idle", 0.4f)));
		skeleton.clips.Add(Clip("skill_3", 0.5f, ("to_idle", 0.4f)));
		skeleton.clips.Add(Clip("skill_4", 1, ("to_idle", 0.8f)));
		// The to_idle events fall before each clip's end: 0.8 of 1 s, or 0.4 of 0.5 s. up_power
		// ends with to_idle_p at 0.9 s.
		skeleton.clips.Add(Clip("up_power", 1, ("to_idle_p", 0.9f)));
		anim.Idle = "idle";
		anim.skill_0_tu = "skill_0_tu";
		anim.skill_0 = "skill_0";
		anim.skill_1 = "skill_1";
		anim.skill_2 = "skill_2";
		anim.skill_3 = "skill_3";
		anim.skill_4_tu = "skill_4_tu";
		anim.skill_4 = "skill_4";
		anim.Lose = "lose";
		anim.upPower = "up_power";
		Transform hands = Obj("hands", go.transform).transform;
		// The hands holder is made before the sounds so that sounds stays child 1.
		GameObject sounds = Obj("sounds", go.transform);
		for (int i = 0; i < 6; i++) Audio("skill_sound_" + i, sounds.transform);
		anim.Hand_R = Obj("hand_r", hands, false);
		anim.Hand_L = Obj("hand_l", hands, false);
		anim.genki = Obj("genki", go.transform, false);
		anim.genki.transform.localPosition = new Vector3(120, 0, 0);
		anim.effectPower = Obj("power", go.transform, false);
		Add<Image>(anim.effectPower).sprite = Art("power");
		return go;
	}

	static GameObject Boss(string name, GameObject explosion)
	{
		GameObject go = Obj(name, null);
		EnemyController boss = Add<EnemyController>(go);
		Add<Animator>(go);
		Add<Image>(go).sprite = Art(name);
		Box(go, 200, 300, "enemy");
		SkeletonAnimation skeleton = Add<SkeletonAnimation>(go);
		skeleton.clips.Add(Clip("idle", 1));
		for (int k = 1; k <= 3; k++)
			skeleton.clips.Add(Clip("skill_" + k, 1, ("s_attack" + k, 0.2f), ("attack_" + k, 0.5f), ("to_idle", 0.9f)));
		boss.Idle = "idle";
		boss.skill_1 = "skill_1";
		boss.skill_2 = "skill_2";
		boss.skill_3 = "skill_3";
		boss.speed_attack = 2;
		boss.speed_move = 3;
		boss.exp_prefab = explosion;
		boss.hand_l = Obj("hand_l", go.transform, false);
		boss.hand_l.transform.localPosition = new Vector3(-100, 20, 0);
		boss.hand_r = Obj("hand_r", go.transform, false);
		boss.hand_r.transform.localPosition = new Vector3(-100, -20, 0);
		// Damage rises 10, 15, 20 while speed falls 8, 7, 6 across the three boss shots.
		boss.pref_skill1 = EnemyShot(name + "_shot1", 10, 8, explosion);
		boss.pref_skill2 = EnemyShot(name + "_shot2", 15, 7, explosion);
		boss.pref_skill3 = EnemyShot(name + "_shot3", 20, 6, explosion);
		return go;
	}

	static GameObject EnemyShot(string name, float damage, float speed, GameObject explosion)
	{
		GameObject go = Obj(name, null);
		skill_enemy shot = Add<skill_enemy>(go);
		shot.damn = damage;
		shot.speed = speed;
		shot.Exp = explosion;
		Add<AudioSource>(go);
		Add<Image>(go).sprite = Art(name);
		// Enemy shots are tagged "enemy_hit", while the hero's shots are tagged "char_hit".
		Box(go, 60, 60, "enemy_hit");
		return go;
	}

	// Home, the two level maps, the level panels and the pages reached from the menu.
	void BuildMenus(Transform ui, ListPositionCtrl list)
	{
		GameObject main = Obj("Pa_main", ui);
		game.Pa_main = main;
		GameObject home = Obj("Home", main.transform);
		UI_controller homeUi = Add<UI_controller>(home);
		// Found by name among the canvas's children, so the fade made in Make must already exist.
		homeUi.fade = ui.Child("fade");
		changmap toMap = Add<changmap>(home);
		Button("map", home.transform, toMap.switch_page);
		Button("moregames", home.transform, game.openMoregame);
		Button("rate", home.transform, () => game.openrate(false));

		// The normal map gets 84 levels and the full one 100. Each grid goes straight into game
		// through out.
		mapNormal = Map("MapNormal", ui, 84, out game.grid_enemy_notfull);
		mapFull = Map("MapFull", ui, 100, out game.grid_enemy_full);
		toMap.nomal = mapNormal;
		toMap.full = mapFull;

		// Panel 1: the bottom bar of the map; panel 2: the chosen level against its enemies.
		panel1 = Obj("Panel_1", ui, false);
		panel2 = Obj("Panel_2", ui, false);
		game.Panel_1Full = panel1;
		game.Panel_2Full = panel2;
		// Both maps share the same two panels.
		foreach (GameObject map in new[] { mapNormal, mapFull })
		{
			map_controller m = map.GetComponent<map_controller>();
			m.Panel_1 = panel1;
			m.Panel_2 = panel2;
		}
		anim_fun vs = Add<anim_fun>(panel2);
		Animator vsAnim = Add<Animator>(panel2);
		vsAnim.length = 1.5f;
		vsAnim.events.Add(new AnimationEvent { time = 0.1f, functionName = "vssound" });
		vsAnim.events.Add(new AnimationEvent { time = 0.3f, functionName = "CharWhoosh" });
		for (int i = 0; i < 5; i++)
			vsAnim.events.Add(new AnimationEvent { time = 0.5f + 0.15f * i, functionName = "EnemyWhoosh", intParameter = i, withInt = true });
		vsAnim.events.Add(new AnimationEvent { time = 1.4f, functionName = "stopAnim" });
		game.enemy_map_notfull = Slots("enemy_map_notfull", panel2.transform);
		game.enemy_map_full = Slots("enemy_map_full", panel2.transform);
		// Starts with the level panel's picture only. BuildHud later appends the in-match one as
		// index 1.
		game.char_img = new[] { Picture("char_img", panel2.transform) };
		Button("play", panel2.transform, () =>
		{
			// Both maps and the level panel are hidden before PlayGame starts the match.
			mapNormal.SetActive(false);
			mapFull.SetActive(false);
			panel2.SetActive(false);
			game.PlayGame();
		});
		// Resets the controller of whichever map ShownMap picks at the time of the tap.
		Button("closelevel", panel2.transform, () => ShownMap().GetComponent<map_controller>().resetMap());
		Button("openshop", home.transform, game.openShop);

		GameObject remove = Popup("popupremove", ui, "Lost again? Boost and get your level back");
		game.popupremove = remove;
		// One removal popup serves both maps.
		mapNormal.GetComponent<map_controller>().popup_remove = remove;
		mapFull.GetComponent<map_controller>().popup_remove = remove;
		Button("closePopupremove", remove.transform, () =>
		{
			remove.SetActive(false);
			mapNormal.GetComponent<map_controller>().closePopupremove();
		});

		// Pages reached from home through a fade: free rewards, the shop, the leaderboard.
		GameObject free = Page("FreePage", ui, home);
		Button("free", home.transform, () => homeUi.switch_page(free));
		freescripts freeRewards = Add<freescripts>(Obj("rewards", free.transform));
		for (int i = 0; i < 3; i++)
		{
			// The loop variable is copied, because a for loop shares one variable across
			// iterations. Without the copy, every row's button would call click(3).
			int id = i;
			GameObject row = Obj("free" + i + "_row", freeRewards.transform);
			Label("title", row.transform, "Free " + i);
			Label("reward", row.transform, "500");
			Button("free" + i, row.transform, () => freeRewards.click(id));
			// Each row's children in order: title, reward, the button, and a hidden claimed label.
			Label("claimed", row.transform, "claimed").gameObject.SetActive(false);
		}
		freeRewards.pop = Popup("popupfree", ui, bodyFirst: true);
		Button("invite", free.transform, game.invitecoin);
		// The free page's video uses Enable_dis, while the map's video5 counts time left.
		Video("video6", free.transform, 6, false);
		game.TextEffectFree = Tmp("TextEffectFree", free.transform, "+200").gameObject;
		game.TextEffectFree.SetActive(false);
		Video("video5", mapNormal.transform, 5, true);
		game.TextEffectMap = Tmp("TextEffectMap", mapNormal.transform, "+200").gameObject;
		game.TextEffectMap.SetActive(false);

		GameObject shopPage = Page("ShopPage", ui, home);
		Button("shop", home.transform, () => homeUi.switch_page(shopPage));
		Shop shop = Add<Shop>(Obj("offers", shopPage.transform));
		Add<coins_numb>(Tmp("bank", shopPage.transform, "10000").gameObject);
		tabs_controller tabs = Add<tabs_controller>(shopPage);
		tabs.btn_group = Obj("tabs", shopPage.transform);
		tabs.PanelGroup = Obj("panels", shopPage.transform);
		for (int i = 0; i < 2; i++)
		{
			int id = i;
			GameObject tab = Button("tab" + i, tabs.btn_group.transform, () => tabs.changTab(id));
			Obj("selected", tab.transform);
			Obj("unselected", tab.transform);
		}
		GameObject coinsTab = Obj("coins_tab", tabs.PanelGroup.transform);
		GameObject offersTab = Obj("offers_tab", tabs.PanelGroup.transform);
		game.CoinsGird = Obj("CoinsGird", coinsTab.transform);
		int[] price = { 10000, 50000, 100000, 300000, 900000, 2700000, 6500000, 9000000 };
		for (int i = 0; i < 9; i++)
		{
			GameObject pack = Obj("pack" + i, game.CoinsGird.transform);
			Label("name", pack.transform, i == 0 ? "Beans" : "Coins " + i);
			GameObject prices = Obj("prices", pack.transform);
			// Pack 0 is beans with no price. Pack i takes price[i - 1], and the invariant "#,0"
			// format then gets dots: 50000 becomes "50,000" and then "50.000".
			Tmp("price", prices.transform, i == 0 ? "" : price[i - 1].ToString("#,0").Replace(",", "."));
			GameObject sale = Obj("sale", prices.transform, false);
			Tmp("old", sale.transform);
			Tmp("new", sale.transform);
		}
		game.sale1 = Badge("sale1", coinsTab.transform);
		game.sale2 = Badge("sale2", offersTab.transform);
		// Each chained assignment gives game and shop the same label object.
		game.RemoveAdW = shop.RemoveAdsW = Label("RemoveAdW", offersTab.transform, "Remove ads 7 days").gameObject;
		game.RemoveAdF = shop.RemoveAdsF = Label("RemoveAdF", offersTab.transform, "Remove ads forever").gameObject;
		game.X2Forever = shop.X2Coin = Label("X2Forever", offersTab.transform, "x2 coins forever").gameObject;
		game.X2Forever2 = shop.X2CoinB = Label("X2Forever2", coinsTab.transform, "x2 coins forever").gameObject;
		game.btn_restore = shop.btn_restore = Label("restore", offersTab.transform, "Restore").gameObject;

		GameObject board = Page("LeaderboardPage", ui, home);
		Button("leaderboard", home.transform, () => homeUi.switch_page(board));

		// Popups of the menu.
		game.popup = Popup("popup", ui, "Not enough coins");
		game.popupskin = Popup("popupskin", ui);
		game.popupRate = Popup("popupRate", ui, "Do you like the game? Rate it!");
		Button("resetRate", game.popupRate.transform, game.resetRate);
		game.PushPanel = Popup("PushPanel", ui, "Turn on notifications for free rewards");

		// FixUI gets its Endgame and btnPlayEndgame later, in BuildResults, which finds it by
		// name.
		FixUI fix = Add<FixUI>(Obj("FixUI", ui));
		fix.FreePanel = free.transform;
		fix.Shop = shopPage.transform;
		fix.leaderboard = board.transform;
		fix.minigame = Obj("minigame", ui, false).transform;
		fix.btnPlayHero = buttons["play"].button.transform;
		fix.GroupItems = bar.transform;
	}

	// The in-match HUD: the hero's and boss's bars, the wave, skills, power, bean, pause.
	void BuildHud(Transform ui)
	{
		GameObject hud = Obj("menuIngame", ui, false);
		game.menuIngame = hud;
		Transform h = hud.transform;
		GameObject charMenu = Obj("char_menu", h);
		hero.char_menu = charMenu;
		Label("tier", Obj("frame", Obj("level", charMenu.transform).transform).transform);
		GameObject bars = Obj("bars", charMenu.transform);
		Picture("fill", Obj("health", bars.transform).transform);
		Picture("fill", Obj("energy", bars.transform).transform);
		// The hero's picture in the match, after the two children the scripts read.
		game.char_img = new[] { game.char_img[0], Picture("char_img", charMenu.transform) };

		GameObject enemyMenu = Obj("enemy_menu", h);
		game.enemy_menu = enemyMenu.transform;
		Label("number", Obj("wave", enemyMenu.transform).transform);
		Picture("fill", Obj("frame", Obj("health", enemyMenu.transform).transform).transform);
		GameObject textObj = Obj("text_obj", Obj("boss", enemyMenu.transform).transform);
		Picture("face", Obj("single", textObj.transform).transform);
		GameObject pair = Obj("pair", textObj.transform);
		Picture("face0", pair.transform);
		Picture("face1", pair.transform);

		for (int i = 1; i <= 5; i++)
		{
			int id = i;
			// Buttons 4 and 5 are shown and hidden by the special listeners that Make adds.
			Button("skill" + i, h, () => hero.PlayHit(id));
		}
		game.btn_upPower = Button("power", h, game.upPower);
		// game.bean_ingame is the icon inside the bean button, not the button itself.
		game.bean_ingame = Picture("icon", Button("bean", h, hero.itembean).transform, Art("bean")).gameObject;
		game.pushPanel = Label("pushPanel", h, "Tap power!").gameObject;
		GameObject pause = Popup("pausePanel", ui, "Paused");
		Button("pause", h, () => { pause.SetActive(true); hero.pausegame(); });
		Button("resume", pause.transform, () => { pause.SetActive(false); hero.resumegame(); });
		// The hero is resumed before Stop and LeaveMatch.
		Button("stop", pause.transform, () =>
		{
			pause.SetActive(false);
			hero.resumegame();
			game.Stop();
			LeaveMatch();
			// ShownMap is read after LeaveMatch has run resetgame, so it reflects fullactive as
			// resetgame leaves it.
			ShownMap().SetActive(true);
		});
		hero.popup_outofmana = Label("popup_outofmana", h, "Out of mana!").gameObject;
		hero.popup_outofmana.SetActive(false);
		Tween(hero.popup_outofmana, TweenKind.Scale, new Vector3(0.2f, 0.2f, 0), 0.3f);
		// One popup object is held by both of the hero's bean popup fields.
		hero.popupBean = hero.popup_bean = Popup("popupBean", ui, "No beans: get some in the shop");
		Button("beanfree", hero.popup_bean.transform, hero.BeanFree);
		hero.pop_text = Label("pop_text", h, "-500").gameObject;
		hero.pop_text.SetActive(false);
		hero.Coins_effect = Picture("Coins_effect", h, Art("coins_effect")).gameObject;
		hero.Coins_effect.SetActive(false);
	}

	// The end of a match: the banner and the results panel.
	void BuildResults(Transform ui)
	{
		game.popup_endgame = Obj("popup_endgame", ui, false);
		foreach (string banner in new[] { "victory", "gameover" })
			Tween(Obj(banner, game.popup_endgame.transform), TweenKind.Scale, new Vector3(0.3f, 0.3f, 0), 0.5f);
		game.Title_endgame = Tmp("Title_endgame", game.popup_endgame.transform);

		GameObject over = Obj("Pa_Over", ui, false);
		game.Pa_Over = over;
		Picture("bg", over.transform, Art("results"));
		Obj("title", over.transform);
		GameObject result = Obj("result", over.transform);
		Label("label", result.transform, "Results");
		Obj("stars", result.transform);
		Tmp("total", result.transform);
		Tmp("value", Obj("bonus", result.transform).transform);
		Tmp("value", Obj("earned", result.transform).transform);
		GameObject endButtons = Obj("buttons", Obj("actions", result.transform).transform);
		// The x2 button starts hidden.
		game.Btn_X2 = Button("x2", result.transform, game.X2Coins, false);
		game.TextEffectX2 = Tmp("TextEffectX2", result.transform, "x2").gameObject;
		game.TextEffectX2.SetActive(false);
		Tween(game.TextEffectX2, TweenKind.Scale, new Vector3(0.5f, 0.5f, 0), 0.5f);
		Button("next", endButtons.transform, () => LeaveMatch(ShownMap()));
		// Home passes no map and then activates Pa_main's child 0, the Home object.
		Button("home", endButtons.transform, () => { LeaveMatch(); game.Pa_main.transform.GetChild(0).gameObject.SetActive(true); });
		Button("rateingame", endButtons.transform, () => game.openrate(true));
		// Goes on the removal popup made in BuildMenus, so this builder must run after it.
		Button("rewind", game.popupremove.transform, game.Rewind);
		FixUI fix = canvas.transform.Child("FixUI").GetComponent<FixUI>();
		fix.Endgame = over.transform;
		fix.btnPlayEndgame = endButtons.transform;
	}

	// The character carousel: five characters on a wheel turned 72 degrees a step, the front trigger,
	// and the skin list of the character in front.
	void BuildCarousel(ListPositionCtrl list)
	{
		game.CharPanel = charPanel;
		Transform p = charPanel.transform;
		// The carousel stands apart from the battle ground, so only its front trigger meets the characters.
		p.localPosition = new Vector3(0, 20, 0);
		Tween(charPanel, TweenKind.None, Vector3.zero, 0.3f);
		ListBank bank = Add<ListBank>(charPanel);
		GameObject wheel = Obj("wheel", p, true);
		wheel.transform.localPosition = new Vector3(0, 0, 6.5f);
		// Next turns the wheel +72 degrees around y and Prev turns it −72, each over 0.5 s.
		DOTweenAnimation next = Tween(charPanel, TweenKind.LocalRotate, new Vector3(0, 72, 0), 0.5f, "Next", wheel.transform);
		DOTweenAnimation prev = Tween(charPanel, TweenKind.LocalRotate, new Vector3(0, -72, 0), 0.5f, "Prev", wheel.transform);
		// Each turn is made anew when it ends, so the next tap turns on from where the wheel stands.
		foreach (DOTweenAnimation turn in new[] { next, prev })
		{
			// Listeners run in the order added, so bank.complete runs before the turn is rebuilt.
			turn.onComplete.AddListener(bank.complete);
			turn.onComplete.AddListener(turn.RecreateTween);
		}
		// The bank holds only the Next turn.
		bank.Char_panel = next;
		GameObject camera = roots[0];
		// Running to c <= Characters gives five slots, 0 to 4. Five 72-degree steps make one full
		// turn.
		for (int c = 0; c <= Characters; c++)
		{
			GameObject item = Obj("char" + c, wheel.transform);
			// Slot c sits at (0, 0, −6.5) turned −72c degrees about y. With the wheel at z 6.5,
			// slot 0 lands at the panel's origin.
			item.transform.localPosition = Quaternion.Euler(0, -72 * c, 0) * new Vector3(0, 0, -6.5f);
			lookattest look = Add<lookattest>(item);
			Add<SpriteRenderer>(item).sprite = Art("char_" + c);
			Add<BoxCollider>(item);
			look.char_ID = c;
			// Every slot looks at the camera, which is roots[0].
			look.target = camera.transform;
			look.avt = Add<SpriteRenderer>(Obj("avt", item.transform));
			look.avt.sprite = Art("avatar_" + c);
			Tween(look.avt.gameObject, TweenKind.Scale, new Vector3(0.1f, 0.1f, 0), 0.5f);
			look.Effect = Obj("effect", item.transform, false);
		}
		GameObject front = Obj("front", p);
		Add<BoxCollider>(front);
		DOTweenAnimation[] backgrounds = new DOTweenAnimation[3];
		for (int i = 0; i < 3; i++)
			backgrounds[i] = Tween(Obj("bg" + (i + 1), p), TweenKind.LocalMove, new Vector3(0, 10, 0), 2);
		bank.bg1 = backgrounds[0];
		bank.bg2 = backgrounds[1];
		bank.bg3 = backgrounds[2];

		GameObject skins = Obj("SkinList", p);
		list.content = skins.transform;
		for (int t = 0; t < Tiers; t++)
		{
			// The copy gives each box its own tier; the shared loop variable would otherwise leave
			// every action at 21.
			int tier = t;
			GameObject box = Button("box" + t, skins.transform, () => list.changeSkin(tier));
			Picture("skin", box.transform);
			// Only a locked tier offers its buy button.
			Button("buy" + t, Label("lock", box.transform, "locked").transform, () => game.activeSkin(tier));
			Label("selected", box.transform, "selected").gameObject.SetActive(false);
		}
		Button("nextchar", p, bank.nextChar);
		Button("prevchar", p, bank.prevChar);
		Button("closeshop", p, game.closeShop);
		game.Normal = Obj("Normal", p);
		game.CharName = Tmp("CharName", game.Normal.transform);
		game.comming = Label("comming", p, "Coming soon").gameObject;
		game.comming.SetActive(false);
	}

	// Sound and music switches, dev tools and the cheat.
	void BuildSettings(Transform ui, GameObject managers)
	{
		// Settings sit under Home, which is Pa_main's child 0.
		GameObject settings = Obj("Settings", game.Pa_main.transform.GetChild(0));
		sound.btnMusic = Obj("btnMusic", settings.transform);
		sound.btnSound = Obj("btnSound", settings.transform);
		foreach (var (holder, what) in new[] { (sound.btnMusic, "music"), (sound.btnSound, "sound") })
		{
			// Both are declared before either lambda, because each lambda shows the other button.
			// They are read only on a tap, after both have been assigned.
			GameObject on = null, off = null;
			// The "_off" button turns the setting off, hides itself and shows the "_on" button,
			// which does the reverse.
			on = Button(what + "_off", holder.transform, () =>
			{
				on.SetActive(false);
				off.SetActive(true);
				if (what == "music") sound.swichMusic(false); else sound.swichSound(false);
			});
			Picture("icon_on", on.transform, Art(what + "_on"));
			off = Button(what + "_on", holder.transform, () =>
			{
				off.SetActive(false);
				on.SetActive(true);
				if (what == "music") sound.swichMusic(true); else sound.swichSound(true);
			});
			Picture("icon_off", off.transform, Art(what + "_off"));
		}
		Button("dev", settings.transform, dev.GotoDevMode);
		Button("devclose", settings.transform, dev.changFlag);
		dev.reporter = Label("reporter", ui, "Reporter").gameObject;
		dev.reporter.SetActive(false);
		dev.Btn_cheat = Obj("cheatPanel", ui, false);
		Button("cheat", dev.Btn_cheat.transform, game.Cheat);
		// These are registered as inputs, so "type" can fill them before a tap on "cheat".
		inputs["cheatLevel"] = game.cheatLevel = Label("cheatLevel", dev.Btn_cheat.transform);
		inputs["cheatSSJ"] = game.cheatSSJ = Label("cheatSSJ", dev.Btn_cheat.transform);
		Button("cleanprefs", dev.Btn_cheat.transform, game.CleanPlayerPrefs);
	}

	// Sign-in, share and the leaderboard.
	void BuildSocial(Transform ui)
	{
		// Found by name, so BuildMenus must have made the page first.
		GameObject page = ui.Child("LeaderboardPage");
		// Goes on roots[1], the Managers object.
		FB_Controller fb = Add<FB_Controller>(roots[1]);
		// Sign-in is offered on the home page; the leaderboard fills in behind its closed page.
		fb.Panel_login = Obj("Panel_login", game.Pa_main.transform.GetChild(0));
		Button("login", fb.Panel_login.transform, fb.setInit);
		fb.Panel_Leaderboard = Obj("Panel_Leaderboard", page.transform);
		Leaderboard board = Add<Leaderboard>(fb.Panel_Leaderboard);
		fb.obj_LDB = board;
		Button("share", page.transform, fb.shareGame);
		Button("like", page.transform, fb.likepage);
		Transform b = fb.Panel_Leaderboard.transform;
		board.Logined = Obj("Logined", b, false);
		board.notLogin = Obj("notLogin", b, false);
		Label("message", board.notLogin.transform, "Log in to see the leaderboard");
		board.leaderboardGrid = Obj("leaderboardGrid", b);
		board.FLB_Gird = Obj("FLB_Gird", b);
		GameObject mine = Obj("mine", b);
		board.img_avt = Picture("avatar", mine.transform);
		board.userName = Label("userName", mine.transform);
		board.rank = Label("rank", mine.transform);
		board.Level = Label("level", mine.transform);
		board.SSJ = Label("ssj", mine.transform);
		board.score = Label("score", mine.transform);

		// The entry rows are parentless prefabs, held only by the board's fields.
		GameObject row = Obj("entry", null);
		LeaderboardEntry entry = Add<LeaderboardEntry>(row);
		entry.Rank = Label("rank", row.transform);
		entry.UserName = Label("name", row.transform);
		entry.Score = Label("score", row.transform);
		entry.SSJ = Label("ssj", row.transform);
		entry.Level = Label("level", row.transform);
		entry.ProfilePic = Picture("picture", row.transform);
		board.LB_Prefab = row;
		GameObject friend = Obj("friend", null);
		Entry_Friend f = Add<Entry_Friend>(friend);
		f.Rank = Label("rank", friend.transform);
		f.ProfilePic = Picture("picture", friend.transform);
		board.FLB_Prefab = friend;
	}

	void Tutorials(Transform ui)
	{
		tutorial.Ingame = Obj("TutorialIngame", ui, false);
		Label("hint", tutorial.Ingame.transform, "Out of energy? Tap power to refill it!");
		Button("closeTutorial", tutorial.Ingame.transform, () => { tutorial.Ingame.SetActive(false); tutorial.closeTutorial(); });
		tutorial.Outgame = Obj("TutorialOutgame", ui, false);
		Label("hint", tutorial.Outgame.transform, "Upgrade your hero in the shop!");
		Button("skintutorial", tutorial.Outgame.transform, () =>
		{
			// The skin tutorial is activated before the panel closes.
			game.activeSkinTutorial();
			tutorial.Outgame.SetActive(false);
			tutorial.closeTutorial2();
		});
		Button("closeTutorial2", tutorial.Outgame.transform, () => { tutorial.Outgame.SetActive(false); tutorial.closeTutorial2(); });
	}


	// A page with a back button that fades back home.
	GameObject Page(string name, Transform ui, GameObject home)
	{
		GameObject page = Obj(name, ui, false);
		UI_controller pageUi = Add<UI_controller>(page);
		// Looked up by name, like the Home page's fade.
		pageUi.fade = ui.Child("fade");
		Button(name + ".back", page.transform, () => pageUi.switch_page(home));
		return page;
	}

	static GameObject Badge(string name, Transform parent)
	{
		GameObject badge = Obj(name, parent, false);
		Label("percent", Obj("label", badge.transform).transform);
		return badge;
	}

	void Video(string name, Transform parent, int id, bool timeLeft)
	{
		GameObject holder = Obj(name + "_holder", parent);
		Rewardclick reward = Add<Rewardclick>(holder);
		reward.EnableTimeLeft = timeLeft;
		// The two flags are always opposite.
		reward.Enable_dis = !timeLeft;
		// The prefs key is the video's name plus "_time", for example "video5_time".
		reward.playerPrefs_name = name + "_time";
		reward.time_reset = 30;
		reward.btn_video = Button(name, holder.transform, () => reward.ShowRewardedAd(id));
		// The CanvasGroup lets Program refuse taps on this button while a script has turned its
		// interactable off.
		Add<CanvasGroup>(reward.btn_video);
		reward.time_text = Obj("time", holder.transform, false);
		Tmp("countdown", reward.time_text.transform);
	}

	static Transform Slots(string name, Transform parent)
	{
		GameObject slots = Obj(name, parent);
		// Five pictures, slot0 to slot4, in index order.
		for (int i = 0; i < 5; i++) Picture("slot" + i, slots.transform);
		return slots.transform;
	}

	GameObject Map(string name, Transform ui, int levels, out GameObject grid)
	{
		GameObject map = Obj(name, ui, false);
		map_controller m = Add<map_controller>(map);
		m.scroll = Obj("scroll", map.transform);
		grid = Obj("grid", m.scroll.transform);
		for (int i = 1; i <= levels; i++)
		{
			GameObject cell = Obj("Level(" + i + ")", grid.transform);
			// Levels stand 430 apart from 590 up. Level(1) is at 590, Level(84) at 36280 and
			// Level(100) at 43160.
			cell.transform.localPosition = new Vector3(0, 430 * (i - 1) + 590, 0);
			Level level = Add<Level>(cell);
			Slots("enemies", cell.transform);
			level.label = Label("label", cell.transform);
			// The normal map's cells are keyed "Level(i)" and the full map's "full/Level(i)".
			buttons[(name == "MapFull" ? "full/" : "") + cell.name] = (cell, level.Click);
		}
		m.GroupBtn = Obj("GroupBtn", map.transform, false);
		for (int i = 0; i < 3; i++) Label("end" + i, m.GroupBtn.transform, "End " + i);
		m.Char = Picture("char", map.transform);
		return map;
	}
}

public static class SceneExtensions
{
	/// <summary>
	/// Searches direct children only and returns the first one with that name, or null if there is
	/// none.
	/// </summary>
	public static GameObject Child(this Transform t, string name)
	{
		foreach (Transform c in t)
			if (c.name == name) return c.gameObject;
		return null;
	}
}
