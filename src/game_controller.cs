/*
 * Keeps player progress, currency and the battle flow of a level-based game in one persistent
 * MonoBehaviour, and writes each value to PlayerPrefs as it changes. Start keeps the first
 * instance, and init restores level, coins, beans, character and skins, picks one of two enemy
 * grids and draws every level's enemy icons. A match runs PlayGame, then resetgame, which calls
 * setEnemyMap to fill arr_enemy; each loadnextboss call spawns the first row that still holds
 * enemies, and a call that finds none calls Win. Win and Over both pass to outgame, which times
 * the end popup, the ad, the reward counters and the saving of the level. AddCoin animates
 * coins_text and changes coins only when the count ends, while Addbean steps bean itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.Events;

public class game_controller : MonoBehaviour {
    public static game_controller current;

    #region PlayerController
    /// <summary>
    /// old_level is where Rewind returns to, current_level is the level being played or previewed,
    /// and maxlevelactive is the highest level reached, saved as "level_max".
    /// </summary>
    [HideInInspector] public int old_level, maxlevelactive, current_level;
    [HideInInspector] public int char_id, num_active_skin, cur_skin, levelbonus, Ear_coins, TotalEarCoin;
    [HideInInspector] public int numRate;

    public GameObject Pa_Over, Pa_main, Character;
    public GameObject grid_enemy_notfull, grid_enemy_full, poolEnemy, btn_upPower, pool_items;
    public GameObject popupskin, popup, popupRate, PushPanel, popupremove;

    public Transform enemy_menu;
    public Image[] char_img;

    /// <summary>
    /// The stored coin balance; it is changed only through the coins property, so every change is
    /// also saved.
    /// </summary>
    int _coins;
    /// <summary>
    /// The coin figure being shown, which CoinPlus counts toward the new balance frame by frame; it
    /// can lag behind coins while an animation runs.
    /// </summary>
    public int coins_text;
    public map_controller map_ctr;

    GameObject grid_enemy;
    Transform enemy_map;
    public Transform enemy_map_notfull, enemy_map_full;

    [HideInInspector]
    public Sprite[] Skin, Skin_enemy;

    public Sprite[] comming_soon;

    [HideInInspector]
    public int[,] arr_enemy;
    [HideInInspector]
    public int[] slotEnemy = new int[] { -1, -1, -1, -1, -1 };

    public int[] PriceSkin;
    public GameObject[] Enemy_prefabs, item_prefabs;
    /// <summary>
    /// Base coin amounts of the eight coin packs, read as price[id - 1] by Iap_Coins and
    /// OnEnableSale.
    /// </summary>
    int[] price = new int[8] { 10000, 50000, 100000, 300000, 900000, 2700000, 6500000, 9000000 };

    [HideInInspector]
    public bool fullactive;

    public Text cheatLevel, cheatSSJ;
    public GameObject sale1, sale2, CoinsGird;
    public GameObject BG_ingame, BG_menu, menuIngame;

    /// <summary>
    /// Sale percentage added on top of each coin pack; it stays 0 until OnEnableSale sets it.
    /// </summary>
    int per_sale;

    [HideInInspector]
    public int MatchWinCount, Enemyinwave, NumbWave, MaxBloodEnemy, CurrentBloodEnemy;
    /// <summary>
    /// Per enemy index: x is the amount added to the wave's health bar totals, and the whole vector
    /// goes to the spawned enemy's bold_max.
    /// </summary>
    public Vector2[] EnemyBlood;

    /// <summary>
    /// Every assignment writes the value to the "coins" key, so a direct assignment is the quickest
    /// way to make a change persist.
    /// </summary>
    public int coins {
        get { return _coins; }
        set {
            _coins = value;
            PlayerPrefs.SetInt("coins", coins);
        }
    }

    GameState gameStatus;

    public UnityEvent special1Active = new UnityEvent();
    public UnityEvent special2Active = new UnityEvent();
    public UnityEvent specialDisable = new UnityEvent();
    public GameState GameStatus
    {
        get { return gameStatus; }
        set
        {
            gameStatus = value;
        }
    }
    #endregion
    
    //String
    public TextMeshProUGUI CharName;
    public string[] charname;

    public TextMeshProUGUI Title_endgame;
    public GameObject popup_endgame;

    public GameObject bean_ingame, pushPanel, btn_restore;
    
    [HideInInspector]
    public bool Tut_in, Tut_menu;

    public GameObject Panel_1Full, Panel_2Full;

    #region beans
    /// <summary>
    /// Backing value of bean; use the property, which also saves and updates the in-game indicator.
    /// </summary>
    int _bean;

    /// <summary>
    /// Each set saves "bean" and shows bean_ingame only while the count is above zero. This makes
    /// bean_ingame required before init first assigns bean.
    /// </summary>
    public int bean
    {
        get { return _bean; }
        set
        {
            this._bean = value;
            PlayerPrefs.SetInt("bean", bean);
            if (bean > 0)
            {
                bean_ingame.SetActive(true);
            }
            else
            {
                bean_ingame.SetActive(false);
            }
        }
    }
    #endregion


    /// <summary>
    /// Sets the tutorial state before Start runs. Once "Lauched" is set, the tutorial is forced to
    /// finished (2) and both tutorial flags stay false. Before that, a tutorial value of 0 starts
    /// the in-game tutorial, and 1 starts the menu tutorial.
    /// </summary>
    void Awake() {
        if (PlayerPrefs.GetInt("Lauched") != 0) {
            if (PlayerPrefs.GetInt("tutorial") != 2) {
                PlayerPrefs.SetInt("tutorial", 2);
            }
        } else if (PlayerPrefs.GetInt("tutorial") == 0) {
            Tut_in = true;
        } else {
            Tut_in = false;
            if (PlayerPrefs.GetInt("tutorial") == 1) {
                Tut_menu = true;
            }else {
                Tut_menu = false;
            }
        }
        IAPSuccess = PlayerPrefs.GetInt("IapCount");
        MatchWinCount = PlayerPrefs.GetInt("MatchWin");
    }
    /// <summary>
    /// Keeps a single instance across scene loads: any later copy destroys itself at once and never
    /// runs init.
    /// </summary>
    void Start() {
        if (current) {
            DestroyImmediate(this.gameObject);
            return;
        } else {
            current = this;

            DontDestroyOnLoad(this.gameObject);
        }
        init();
    }
    public void CleanPlayerPrefs() {
        PlayerPrefs.DeleteAll();
    }
    /// <summary>
    /// The order of steps matters. Coins and beans are loaded first, so the first-launch grant and
    /// the purchase check see real values. CheckFullActiveLevel must pick enemy_map and grid_enemy
    /// before loadEnemy and resetgame use them. resetgame comes last so arr_enemy ends up matching
    /// current_level.
    /// </summary>
    void init() {
        coins = PlayerPrefs.GetInt("coins");

        bean = PlayerPrefs.GetInt("bean");

        // On first launch (no "Lauched" key), the player starts with 500 coins and 1 bean, and the
        // flag is then set.
        if (PlayerPrefs.GetInt("Lauched") == 0) {
            coins = 500;
            bean = 1;
            PlayerPrefs.SetInt("Lauched", 1);
        }

        // The saved level is read only while fullactive is false.
        if (!fullactive)
            current_level = PlayerPrefs.GetInt("level");

        maxlevelactive = PlayerPrefs.GetInt("level_max");

        // Progress is reset to level 0 when the saved highest level is more than one above the
        // saved win count, since play starts at level 1 and each win raises it by one.
        if (maxlevelactive > MatchWinCount + 1) {
            maxlevelactive = 0;
            PlayerPrefs.SetInt("level_max", 0);
            current_level = 0;
            PlayerPrefs.SetInt("level", 0);
        }

        // With no purchase recorded in "IapCount", more than 100 beans or more than 100000 coins
        // resets both to zero. For example, 150 beans and 50 coins leave 0 and 0.
        if (IAPSuccess <1) {
            if (bean > 100 || coins > 100000) {
                coins = 0;
                PlayerPrefs.SetInt("coins", 0);
                bean = 0;
                PlayerPrefs.SetInt("bean", 0);
            }
        }
        coins_text = coins;
        
        // A saved level of 0, including the reset above, starts play at level 1. old_level is then
        // one below it, so level 1 gives 0.
        if (current_level == 0)
            current_level = 1;
        old_level = current_level - 1;

        GameStatus = GameState.Start;

        // Must run before loadEnemy, which iterates whatever grid_enemy this picks.
        CheckFullActiveLevel();

        numRate = PlayerPrefs.GetInt("rate");

        char_id = PlayerPrefs.GetInt("char");
        // Turns the character carousel 72 degrees per character. For example, char_id 2 gives 144
        // degrees.
        CharPanel.transform.GetChild(0).eulerAngles = new Vector3(0, 72 * char_id, 0);

        num_active_skin = PlayerPrefs.GetInt("char_skin_" + char_id);
        Skin = Resources.LoadAll<Sprite>("skin_" + char_id);

        loadEnemy();

        resetgame();
    }
    /// <summary>
    /// From a highest level of 85 on, maps and icons use the full grid; below that, the other grid.
    /// fullactive is only ever set here or in resetChar, never cleared.
    /// </summary>
    void CheckFullActiveLevel() {
        if (maxlevelactive >= 85) {
            fullactive = true;
            enemy_map = enemy_map_full;
            grid_enemy = grid_enemy_full;
        } else {
            enemy_map = enemy_map_notfull;
            grid_enemy = grid_enemy_notfull;
        }
    }

    /// <summary>
    /// Clears both specials, then re-enables them by power stage: 3 to 5 turns on special1, and 6
    /// or more turns on both. For example, cur_skin 4 fires specialDisable, then special1Active.
    /// </summary>
    void ActiveSkill(int Id)
    {
        specialDisable.Invoke();
        if (Id > 5)
        {
            special1Active.Invoke();
            special2Active.Invoke();
        } else if (Id > 2)
        {
            special1Active.Invoke();
        }
    }

    /// <summary>
    /// resetgame runs before loadnextboss so that arr_enemy holds current_level's layout when the
    /// first row spawns.
    /// </summary>
    public void PlayGame()
    {
        GameStatus = GameState.Playing;
        CC_Interface.Current.LogEventString(charname[char_id]);
        Character.GetComponent<PlayerController>().set_charanim(char_id);
        soundbase.current.PlayIngameMusic();
        resetgame();
        loadnextboss();
        Invoke("changeBG", 0.5f);
        // Item spawns repeat for the whole match: a random item pair every 20 s starting at 15 s,
        // and a coin item every 50 s starting at 20 s. CancelInvoke in Win, Over and Stop ends
        // them.
        InvokeRepeating("createdubleItem", 15, 20);
        InvokeRepeating("create_coinItem", 20, 50);
    }
    void changeBG()
    {
        BG_ingame.SetActive(true);
        menuIngame.SetActive(true);
        BG_menu.SetActive(false);
    }
    /// <summary>
    /// Draws the enemy icons on every cell of the active level grid, using each cell's index as its
    /// level index; index 84 is only logged. setEnemyMap overwrites arr_enemy for each cell, so
    /// arr_enemy holds the last cell's layout until resetgame sets it again.
    /// </summary>
    void loadEnemy() {
        Skin_enemy = Resources.LoadAll<Sprite>("enemy");
        for (int i = 0; i < grid_enemy.transform.childCount; i++) {
            // Index 84 skips setEnemyMap and only logs.
            if (i == 84)
            {
                Debug.Log(i);
            }
            else
            {
                setEnemyMap(grid_enemy.transform.GetChild(i).GetChild(0), i);
            }
        }
    }
    public void loadEnemyfull() {
        Skin_enemy = Resources.LoadAll<Sprite>("enemy");
        for (int i = 0; i < grid_enemy_full.transform.childCount; i++) {
            if (i == 84)
            {
                Debug.Log(i);
            }
            else
            {
                setEnemyMap(grid_enemy_full.transform.GetChild(i).GetChild(0), i);
            }
        }
    }
    #region Show Enemy Map
    /// <summary>
    /// Builds both the enemy layout of a level and its map icons, and sets arr_enemy as a side
    /// effect. Any map preview therefore also sets which enemies loadnextboss will spawn. level is
    /// zero-based (current_level - 1). Enemy indices grow with lv1, one step every five levels.
    /// </summary>
    public void setEnemyMap(Transform obj, int level) {
        int[,] arr;
        // For example, level 7 gives lv1 = 8 / 5 = 1, and (7 + 1) % 5 = 3 picks case 3: rows {3},
        // {1, 2}, {4} and slots {3, 1, 2, 4, -1}.
        int lv1 = (level + 1) / 5;
        if (level < 5) {
            arr = new int[3, 2] { { -1, -1 }, { level, -1 }, { -1, -1 } };
            slotEnemy = new int[5] { -1, -1, level, -1, -1 };
        } else {
            // Every case fills column 0 of a row before column 1. loadnextboss relies on this when
            // a row holds a single enemy. The remainder picks the shape: 0 one enemy, 1 two rows,
            // 2 three rows, 3 four enemies, and 4 (default) five enemies, as level 8 gives rows
            // {0, 1}, {4}, {2, 3}.
            switch ((level + 1) % 5) {
                case 0:
                    arr = new int[3, 2] { { -1, -1 }, { (lv1 + 3), -1 }, { -1, -1 } };
                    slotEnemy = new int[5] { -1, -1, (lv1 + 3), -1, -1 };
                    break;
                case 1:
                    arr = new int[3, 2] { { (lv1 + 2), -1 }, { -1, -1 }, { (lv1 + 3), -1 } };
                    slotEnemy = new int[5] { (lv1 + 2), -1, -1, -1, (lv1 + 3) };
                    break;
                case 2:
                    arr = new int[3, 2] { { (lv1 + 1), -1 }, { (lv1 + 3), -1 }, { (lv1 + 2), -1 } };
                    slotEnemy = new int[5] { (lv1 + 1), -1, (lv1 + 3), (lv1 + 2), -1 };
                    break;
                case 3:
                    arr = new int[3, 2] { { (lv1 + 2), -1 }, { lv1, (lv1 + 1) }, { (lv1 + 3), -1 } };
                    slotEnemy = new int[5] { (lv1 + 2), lv1, (lv1 + 1), (lv1 + 3), -1 };
                    break;
                default:
                    arr = new int[3, 2] { { (lv1 - 1), lv1 }, { (lv1 + 3), -1 }, { (lv1 + 1), (lv1 + 2) } };
                    slotEnemy = new int[5] { (lv1 - 1), lv1, (lv1 + 3), (lv1 + 1), (lv1 + 2) };
                    break;
            }
        }
        // Only arr_enemy is used by spawning. slotEnemy is a separate five-icon display order, not
        // a flattening of arr.
        arr_enemy = arr;
        for (int i = 0; i < 5; i++) {
            if (slotEnemy[i] != -1) {
                obj.GetChild(i).GetComponent<Image>().sprite = Skin_enemy[slotEnemy[i]];
                obj.GetChild(i).GetComponent<Image>().SetNativeSize();
                obj.GetChild(i).gameObject.SetActive(true);
            } else {
                obj.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    #endregion
    /// <summary>
    /// Starts the next wave: the first row of arr_enemy that still holds an enemy. A row with two
    /// enemies spawns them 2 s and 3 s later; a single enemy spawns at 2 s. Both health totals
    /// restart at 0, and delaynextboss adds to them at once.
    /// </summary>
    public void loadnextboss() {
        MaxBloodEnemy = 0;
        CurrentBloodEnemy = 0;
        // numbWave also refreshes NumbWave, which is shown as the remaining wave count. With no
        // rows left, the match is won.
        if (numbWave() == 0) {
            enemy_menu.GetChild(0).GetChild(0).GetComponent<Text>().text = NumbWave.ToString();
            Win();
            return;
        }

        for (int i = 0; i < 3; i++) {
            Enemyinwave = 0;
            // v holds two (row, column) pairs. Each enemy found in the row writes its column into
            // slot j + Enemyinwave. For a full row i this gives {i, 0, i, 1}; for a row with only
            // column 0 it stays {i, 0, i, 0}.
            int[] v = new int[4] { i, 0, i, 0 };
            for (int j = 0; j < 2; j++) {
                if (arr_enemy[i, j] != -1) {
                    Enemyinwave++;
                    v[j + Enemyinwave] = j;
                }
            }
            Transform text_obj = enemy_menu.GetChild(2).GetChild(0);
            // The wave preview shows either a two-icon or a one-icon layout, and the loop stops
            // after the first non-empty row.
            if (Enemyinwave == 2) {
                text_obj.GetChild(0).gameObject.SetActive(false);
                text_obj.GetChild(1).gameObject.SetActive(true);
                for (int j = 0; j < 2; j++) {
                    enemy_menu.GetChild(0).GetChild(0).GetComponent<Text>().text = NumbWave.ToString();
                    text_obj.GetChild(1).GetChild(j).GetComponent<Image>().sprite = Skin_enemy[arr_enemy[v[2 * j], v[2 * j + 1]]];
                    text_obj.GetChild(1).GetChild(j).GetComponent<Image>().SetNativeSize();
                    // The delay is 2 s plus the column, so the second enemy arrives 1 s after the
                    // first. Each coroutine is tracked so stopSpawning can cancel it.
                    spawning.Add(StartCoroutine(delaynextboss(v[2 * j], v[2 * j + 1], 2 + v[2 * j + 1])));
                }
                break;
            } else if (Enemyinwave == 1) {
                text_obj.GetChild(0).gameObject.SetActive(true);
                text_obj.GetChild(1).gameObject.SetActive(false);
                enemy_menu.GetChild(0).GetChild(0).GetComponent<Text>().text = NumbWave.ToString();
                text_obj.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Skin_enemy[arr_enemy[v[0], v[1]]];
                text_obj.GetChild(0).GetChild(0).GetComponent<Image>().SetNativeSize();
                spawning.Add(StartCoroutine(delaynextboss(v[0], v[1], 2 + v[1])));
                break;
            }
        }
    }
    // The enemy and item spawns still waiting, which Win, Over and Stop cancel.
    List<Coroutine> spawning = new List<Coroutine>();
    void stopSpawning() {
        foreach (Coroutine spawn in spawning)
            StopCoroutine(spawn);
        spawning.Clear();
    }
    /// <summary>
    /// The health totals grow before the wait, so the bar counts an enemy as soon as its spawn is
    /// scheduled.
    /// </summary>
    IEnumerator delaynextboss(int x, int y, float time) {
        MaxBloodEnemy += (int)EnemyBlood[arr_enemy[x, y]].x;
        CurrentBloodEnemy += (int)EnemyBlood[arr_enemy[x, y]].x;
        setEnemyBold();
        // The enemy appears 1000 units right of the pool origin, at a random height within ±200.
        yield return new WaitForSeconds(time);
        GameObject Ene = Instantiate(Enemy_prefabs[arr_enemy[x, y]]);
        Ene.transform.SetParent(poolEnemy.transform);
        Ene.transform.localScale = new Vector2(1f, 1f);
        Ene.transform.localPosition += new Vector3(1000, Random.Range(-200f, 200f), 0);
        Ene.GetComponent<EnemyController>().bold_max = EnemyBlood[arr_enemy[x, y]];
        // The cell is cleared only after the enemy exists. numbWave and later loadnextboss calls
        // skip this row only once its spawns have finished.
        arr_enemy[x, y] = -1;
    }
    /// <summary>
    /// Counts rows of arr_enemy that still hold at least one enemy, not the enemies themselves.
    /// Rows {0, 1}, {-1, -1}, {2, -1} give 2.
    /// </summary>
    int numbWave() {
        NumbWave = 0;
        for (int i = 0; i < 3; i++) {
            for (int j = 0; j < 2; j++) {
                if (arr_enemy[i, j] != -1) {
                    NumbWave++;
                    break;
                }
            }
        }
        return NumbWave;
    }

    /// <summary>
    /// Sets the health bar fill to CurrentBloodEnemy / MaxBloodEnemy. With no enemies scheduled the
    /// total is 0, and the bar is left as it was instead of dividing by zero.
    /// </summary>
    public void setEnemyBold() {
        if (MaxBloodEnemy != 0)
            enemy_menu.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = (float)CurrentBloodEnemy / MaxBloodEnemy;
    }

    /// <summary>
    /// Ids 0 to 3 select and save a character and load its skins and skin count. Any higher id only
    /// shows the coming-soon view and leaves char_id and the saved choice unchanged.
    /// </summary>
    public void loadskin1(int id) {
        if (id < 4) {
            char_id = id;
            PlayerPrefs.SetInt("char", char_id);
            num_active_skin = PlayerPrefs.GetInt("char_skin_" + char_id);
            CharPanel.transform.GetChild(0).eulerAngles = new Vector3(0, 72 * char_id, 0);
            Skin = Resources.LoadAll<Sprite>("skin_" + char_id);
            Normal.SetActive(true);
            comming.SetActive(false);
            resetChar();
        } else {
            Debug.Log("Comming Soon");
            CharPanel.transform.GetChild(0).eulerAngles = new Vector3(0, 72 * char_id, 0);
            CharName.text = charname[4];
            Normal.SetActive(false);
            comming.SetActive(true);
        }
    }

    /// <summary>
    /// Returns the character to power stage 0 and its start position, then redraws the map for
    /// current_level. From level 85 on, it switches to the full grid instead of calling
    /// setEnemyMap.
    /// </summary>
    void resetChar() {
        btn_upPower.SetActive(true);
        cur_skin = 0;
        setChar_sprite(0);
        Character.GetComponent<PlayerController>().setBold_damn(0);
        Character.transform.GetChild(1).gameObject.SetActive(true);
        for (int i = 0; i < 2; i++)
            Character.transform.GetChild(3).GetChild(i).gameObject.SetActive(false);
        Character.transform.localPosition = new Vector2(-400, 0);

        // From level 85 on, arr_enemy is not rebuilt here.
        if (current_level >= 85) {
            if (!fullactive)
                CheckFullActiveLevel();
            fullactive = true;
        } else
            setEnemyMap(enemy_map, current_level - 1);
    }


    /// <summary>
    /// Raises the power stage by one, only during play. The first use also ends the in-game
    /// tutorial and marks the menu tutorial as next.
    /// </summary>
    public void upPower() {
        if (GameStatus == GameState.Playing) {

            if (Tut_in)
            {
                Tut_in = false;
                Tut_menu = true;
                pushPanel.SetActive(false);
                PlayerPrefs.SetInt("tutorial",1);
            }
            cur_skin++;
            ActiveSkill(cur_skin);
            // The button hides once the stage passes the unlocked skin count. With 3 skins
            // unlocked, stages 1 to 3 keep it visible, and stage 4 hides it.
            if (cur_skin > num_active_skin)
                btn_upPower.SetActive(false);
            
            Character.GetComponent<PlayerController>().updatePower();
            StartCoroutine(delaysetChar());
        }
    }
    /// <summary>
    /// The new skin sprite appears 1 s after the power-up, using cur_skin as it is at that moment.
    /// </summary>
    IEnumerator delaysetChar() {
        yield return new WaitForSeconds(1);
        setChar_sprite(cur_skin);

    }
    /// <summary>
    /// Skin is indexed by stage, so cur_skin must stay below the number of sprites loaded from
    /// "skin_" + char_id.
    /// </summary>
    public void setChar_sprite(int cur_skin) {
        CharName.text = charname[char_id];
        
        for (int i = 0; i < char_img.Length; i++) {
            char_img[i].sprite = Skin[cur_skin];
            char_img[i].SetNativeSize();
        }
    }

    /// <summary>
    /// levelbonus comes from the level just beaten, before the increment. For example, winning
    /// level 7 gives 140 coins and moves to level 8. old_level keeps 7 for Rewind.
    /// </summary>
    public void Win() {
        levelbonus = current_level * 20;
        old_level = current_level;
        CancelInvoke();
        stopSpawning();
        current_level++;
        if (current_level > maxlevelactive)
            maxlevelactive = current_level;
        // Reaching level 85 redraws the full grid's icons. CheckFullActiveLevel runs later, from
        // resetChar.
        if (current_level >= 85 && !fullactive)
            loadEnemyfull();

        Character.transform.GetComponent<PlayerController>().stopPlayer();
        GameStatus = GameState.Win;

        // Only the win count is saved here. "level" and "level_max" are written near the end of
        // outgame.
        MatchWinCount ++;
        PlayerPrefs.SetInt("MatchWin", MatchWinCount);
        TextEffectX2.SetActive(false);
        if (PlayerPrefs.GetInt("X2F" )== 1)
            Btn_X2.SetActive(false);
        else
            Btn_X2.SetActive(true);
        StartCoroutine(outgame(GameStatus));
    }

    /// <summary>
    /// A loss moves the player back two levels, but never below 1, unless boost_game is on. For
    /// example, level 5 drops to 3, and level 2 drops to 1. old_level keeps the level lost, so
    /// Rewind can return to it. levelbonus is not set, so the reward is whatever resetgame left,
    /// which is 0.
    /// </summary>
    public void Over() {
        CancelInvoke();
        stopSpawning();
        old_level = current_level;
        if (CC_DevControl.Current.boost_game) {
            Debug.Log("Boost Game");
        } else
            if (current_level > 2)
                current_level -= 2;
            else
                current_level = 1;
        Character.transform.GetChild(1).gameObject.SetActive(false);
        GameStatus = GameState.Lose;
        Character.transform.GetComponent<PlayerController>().stopPlayer();
        foreach (EnemyController boss in poolEnemy.GetComponentsInChildren<EnemyController>())
            boss.stopBoss();
        TextEffectX2.SetActive(false);
        if (PlayerPrefs.GetInt("X2F") == 1)
            Btn_X2.SetActive(false);
        else
            Btn_X2.SetActive(true);
        StartCoroutine(outgame(GameStatus));
    }

    /// <summary>
    /// Returns to old_level, saves it, redraws that level's enemies, then moves the map marker.
    /// </summary>
    public void Rewind()
    {
        current_level = old_level;
        PlayerPrefs.SetInt("level", current_level);
        setEnemyMap(enemy_map, current_level - 1);
        popupremove.SetActive(false);
        map_ctr.moveRewindP();
    }

    /// <summary>
    /// Leaves a match back to the menu without a result. Pending spawns and items are cancelled,
    /// items are destroyed, and enemies are stopped but not destroyed.
    /// </summary>
    public void Stop() {
        CancelInvoke();
        stopSpawning();
        // Matches init, which also keeps old_level one below current_level.
        old_level = current_level - 1;
        for (int i = 0; i < pool_items.transform.childCount; i++) {
            Destroy(pool_items.transform.GetChild(i).gameObject);
        }
        GameStatus = GameState.Start;
        BG_ingame.SetActive(false);
        BG_menu.SetActive(true);
        Character.transform.GetChild(1).gameObject.SetActive(false);
        Character.transform.GetComponent<PlayerController>().stopPlayer();
        foreach (EnemyController boss in poolEnemy.GetComponentsInChildren<EnemyController>())
            boss.stopBoss();
    }

    /// <summary>
    /// Times the whole end-of-match sequence. The popup shows after 1.5 s, then an ad after 3 s.
    /// The result panel opens at 3.5 s, and its three amounts are revealed one by one. The level is
    /// saved and any permanent x2 is applied about 2.3 s later. Cancelling this coroutine before
    /// the end would leave the level change unsaved.
    /// </summary>
    IEnumerator outgame(GameState stt) {
        yield return new WaitForSeconds(1.5f);
        if (stt == GameState.Win) {
            Title_endgame.text = "victory";
            popup_endgame.transform.GetChild(0).gameObject.SetActive(true);
            popup_endgame.transform.GetChild(1).gameObject.SetActive(false);
            popup_endgame.SetActive(true);
            popup_endgame.transform.GetChild(0).GetComponent<DOTweenAnimation>().DOPlay();
        } else {
            Title_endgame.text = "game over";
            popup_endgame.transform.GetChild(0).gameObject.SetActive(false);
            popup_endgame.transform.GetChild(1).gameObject.SetActive(true);
            popup_endgame.SetActive(true);
            popup_endgame.transform.GetChild(1).GetComponent<DOTweenAnimation>().DOPlay();
        }
        soundbase.current.swichSuperM(false);

        yield return new WaitForSeconds(1.5f);
        // No interstitial plays while numRate is 9, or when ads have been removed.
        if (numRate != 9 && !CC_DevControl.Current.remove_ad) {
            CC_Ad.Current.ShowInterstitial();
        }
        yield return new WaitForSeconds(.5f);

        if (stt == GameState.Win) {
            popup_endgame.transform.GetChild(0).GetComponent<DOTweenAnimation>().DORewind();
        } else {
            popup_endgame.transform.GetChild(1).GetComponent<DOTweenAnimation>().DORewind();
        }
        popup_endgame.SetActive(false);
        Pa_Over.transform.GetChild(2).GetChild(3).GetChild(0).gameObject.SetActive(false);
        Pa_Over.transform.GetChild(2).GetChild(4).GetChild(0).gameObject.SetActive(false);
        Pa_Over.transform.GetChild(2).GetChild(2).gameObject.SetActive(false);
        Pa_Over.transform.GetChild(2).GetChild(5).GetChild(0).gameObject.SetActive(false);
        BG_ingame.SetActive(false);
        BG_menu.SetActive(true);
        Pa_Over.SetActive(true);
        Pa_main.SetActive(false);
        // The level bonus is credited here, when the result panel opens, and numRate counts one
        // more finished match.
        AddCoin(levelbonus);
        numRate++;
        PlayerPrefs.SetInt("rate", numRate);

        // When numRate reaches 10 but the rate popup can't show, it steps back to 9. This happens
        // while the push panel is up, or before level 5 has been reached. It stays at 9, and ads
        // stay off, until the popup appears. The menu tutorial, when pending, takes precedence and
        // leaves numRate at 10.
        if (current.Tut_menu)
            Tutorial.current.opentTutorial(1);
        else if (CC_Interface.Current.PushState) {
            PushPanel.SetActive(true);
            if (numRate == 10)
            {
                numRate -= 1;
            }
        } else if (numRate == 10) {
            if (maxlevelactive >= 5) {
                popupRate.SetActive(true);
            } else {
                numRate -= 1;
            }
        }
        

        yield return new WaitForSeconds(.4f);
        soundbase.current.earncoins();
        Pa_Over.transform.GetChild(2).GetChild(3).GetChild(0).GetComponent<TextMeshProUGUI>().text = levelbonus.ToString();
        Pa_Over.transform.GetChild(2).GetChild(3).GetChild(0).gameObject.SetActive(true);

        yield return new WaitForSeconds(.4f);
        soundbase.current.earncoins();
        Pa_Over.transform.GetChild(2).GetChild(4).GetChild(0).GetComponent<TextMeshProUGUI>().text = Ear_coins.ToString();
        Pa_Over.transform.GetChild(2).GetChild(4).GetChild(0).gameObject.SetActive(true);

        yield return new WaitForSeconds(.6f);
        soundbase.current.earncoins();
        TotalEarCoin = levelbonus + Ear_coins;
        Pa_Over.transform.GetChild(2).GetChild(2).GetComponent<TextMeshProUGUI>().text = TotalEarCoin.ToString();
        Pa_Over.transform.GetChild(2).GetChild(2).gameObject.SetActive(true);

        yield return new WaitForSeconds(.4f);
        soundbase.current.getcoins();
        Pa_Over.transform.GetChild(2).GetChild(5).GetChild(0).gameObject.SetActive(true);

        // Level progress from Win or Over is written only at this point.
        PlayerPrefs.SetInt("level", current_level);
        PlayerPrefs.SetInt("level_max", maxlevelactive);
        yield return new WaitForSeconds(.5f);
        // With permanent x2 bought, the total is doubled without the button.
        if (PlayerPrefs.GetInt("X2F") == 1)
            X2Coins();
    }
    public void resetRate() {
        numRate = 0;
        PlayerPrefs.SetInt("rate", 0);
    }
    #region resetgame
    /// <summary>
    /// Clears the match rewards, turns off both specials, and resets the character and the map
    /// through resetChar. It also destroys every enemy still in the pool.
    /// </summary>
    public void resetgame() {
        TotalEarCoin = 0;
        Ear_coins = 0;
        levelbonus = 0;
        ActiveSkill(0);
        resetChar();
        foreach (EnemyController boss in poolEnemy.GetComponentsInChildren<EnemyController>()) {
            boss.destroyBoss();
        }
    }
    #endregion
    /// <summary>
    /// Item index 4 is the coin item, dropped at x 700 and a random height from -300 to 299.
    /// </summary>
    void create_coinItem() {
        GameObject item = Instantiate(item_prefabs[4]);
        item.transform.SetParent(pool_items.transform);
        item.transform.localScale = new Vector2(1, 1);
        item.transform.localPosition = new Vector2(700f, Random.Range(-300, 300));
    }
    /// <summary>
    /// Tracked in spawning, so Win, Over or Stop can cancel the second item of a pending pair.
    /// </summary>
    void createdubleItem() {
        spawning.Add(StartCoroutine(createItem()));
    }
    /// <summary>
    /// Drops two random items from indices 0 to 3, 1.2 s apart; the upper bound of Random.Range is
    /// excluded here, so index 4 never appears.
    /// </summary>
    IEnumerator createItem() {
        GameObject item = Instantiate(item_prefabs[Random.Range(0, 4)]);
        item.transform.SetParent(pool_items.transform);
        item.transform.localScale = new Vector2(1, 1);
        item.transform.localPosition = new Vector2(700f, Random.Range(-300, 300));
        yield return new WaitForSeconds(1.2f);
        GameObject item2 = Instantiate(item_prefabs[Random.Range(0, 4)]);
        item2.transform.SetParent(pool_items.transform);
        item2.transform.localScale = new Vector2(1, 1);
        item2.transform.localPosition = new Vector2(700f, Random.Range(-300, 300));
    }
    /// <summary>
    /// Pays 200 coins per pickup at the highest level reached. On replayed levels, the pay drops 50
    /// per level below it, down to a floor of 20. For example, 2 levels below pays 100, and 4 or
    /// more below pays 20. Ear_coins keeps the match total for the result panel.
    /// </summary>
    public void plusCoins() {
        if (current_level >= maxlevelactive) {
            Ear_coins += 200;
            AddCoin(200);
        } else {
            Ear_coins += 200 - Mathf.Clamp((maxlevelactive - current_level) * 50, 0, 180);
            AddCoin(200 - Mathf.Clamp((maxlevelactive - current_level) * 50, 0, 180));
        }
    }
    /// <summary>
    /// Doubling credits TotalEarCoin once more, because the match coins were already credited. The
    /// total on the panel then counts up from the old figure to twice that amount.
    /// </summary>
    public void X2Coins() {
        Btn_X2.SetActive(false);
        TextEffectX2.SetActive(true);
        TextEffectX2.GetComponent<DOTweenAnimation>().DORewind();
        TextEffectX2.GetComponent<DOTweenAnimation>().DOPlay();
        AddCoin(TotalEarCoin);
        StartCoroutine(countnumber(Pa_Over.transform.GetChild(2).GetChild(2).GetComponent<TextMeshProUGUI>(), TotalEarCoin, 2 * TotalEarCoin));
        soundbase.current.X2();
        soundbase.current.getcoins();
    }
    /// <summary>
    /// Counts in about 20 frames. For example, 140 to 280 steps by 8, and the last value is forced
    /// to end.
    /// </summary>
    IEnumerator countnumber(TextMeshProUGUI text, int begin, int end) {
        // The added 1 keeps the step above 0 for small ranges, so the loop always ends.
        int step = 1 + (end - begin) / 20;
        while (begin < end) {
            text.text = begin.ToString();
            begin += step;
            soundbase.current.scoring();
            yield return new WaitForEndOfFrame();
        }
        text.text = end.ToString();
    }
    /// <summary>
    /// Ids other than 2 pay 500 coins once each, marked by storing -1 under "free" + id. Id 1 also
    /// opens an external page, and id 2 only opens the store rating page, with no coins.
    /// </summary>
    public void freecoins(int id) {
        if (id !=2 ) {
            if (PlayerPrefs.GetInt("free" + id) == 0) {
                PlayerPrefs.SetInt("free" + id, -1);
                AddCoin(500);
                soundbase.current.getcoins();
            }
        }
        
        switch (id) {
            case 0:
                break;
            case 1:
                Application.OpenURL("https://www.facebook.com/examplestudio");
                break;
            case 2:
                openrate(false);
                break;
        }
    }
    public void invitecoin() {
        AddCoin(500);
        soundbase.current.getcoins();
    }
    public GameObject TextEffectMap, TextEffectFree, TextEffectX2;
    public GameObject Btn_X2;
    /// <summary>
    /// Pays 200 coins. Ids 5 and 6 also show their text effects.
    /// </summary>
    public void AddcoinsAds(int id = 0) {
        if (id == 5) {
            TextEffectMap.SetActive(true);
        } 
        if (id == 6) {
            TextEffectFree.SetActive(true);
        }
        AddCoin(200);
        soundbase.current.getcoins();
    }
    /// <summary>
    /// idPrice is the skin level to buy, and num_active_skin grows by one per purchase. A level
    /// more than two above the count is refused with a message. Otherwise the price is checked
    /// against coins, and the shop popup opens if short.
    /// </summary>
    public void activeSkin(int idPrice) {
        
        if (idPrice > num_active_skin + 2) {
            popupskin.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Level " + idPrice + " is required to upgrade to previous level " + (idPrice - 1);
            popupskin.SetActive(true);
        } else if (coins >= PriceSkin[idPrice]) {
            AddCoin(-PriceSkin[idPrice]);
            soundbase.current.cheer();
            num_active_skin += 1;
            PlayerPrefs.SetInt("char_skin_" + char_id, num_active_skin);
            CC_Interface.Current.LogEventInt("Max_Skin", num_active_skin);
            popupskin.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Cool! You are Super Saiyan " + (idPrice);
            popupskin.SetActive(true);
            ListPositionCtrl.Instance.numbActiveSkin++;
            ListPositionCtrl.Instance.updateActive();
        } else {
            popup.SetActive(true);
        }
    }

    public void activeSkinTutorial()
    {
        soundbase.current.cheer();
        num_active_skin += 1;
        PlayerPrefs.SetInt("char_skin_" + char_id, num_active_skin);
        popupskin.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Cool! You are Super Saiyan 2";
        popupskin.SetActive(true);
        ListPositionCtrl.Instance.numbActiveSkin++;
        ListPositionCtrl.Instance.updateActive();
    }

    /// <summary>
    /// Shows the sale percentage on both banners and raises the prices of grid items 1 to 8, taken
    /// from price[0] to price[7]. For example, 20 percent on 10000 shows "12.000". Item 0 is
    /// skipped.
    /// </summary>
    public void OnEnableSale(int per) {
        per_sale = per;
        sale1.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = per.ToString();
        sale2.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = per.ToString();
        sale1.SetActive(true);
        sale2.SetActive(true);

        int i = 0;
        foreach (Transform item in CoinsGird.transform) {
            // i counts the grid's children, so item i shows price[i - 1].
            if (i > 0 && i < 9) {
                item.GetChild(1).GetChild(0).gameObject.SetActive(false);
                item.GetChild(1).GetChild(1).GetChild(1).GetComponent<TextMeshProUGUI>().text = convertnumber(string.Format("{0:0.#}", Mathf.Round(per * price[i - 1] / 100f + price[i - 1])));
                item.GetChild(1).GetChild(1).gameObject.SetActive(true);
            }
            i++;
        }
    }

    /// <summary>
    /// Saved count of completed purchases. init uses it to decide whether large coin or bean totals
    /// get reset.
    /// </summary>
    int IAPSuccess;
    /// <summary>
    /// Ids 1 to 8 are coin packs, 9 to 16 bean packs, boost and permanent x2, and negative ids are
    /// ad removal or boost plus Rewind. Each id adds one to the purchase count first, including id
    /// 0, which grants nothing.
    /// </summary>
    public void Iap_Coins(int id) {
        IAPSuccess ++;
        PlayerPrefs.SetInt("IapCount", IAPSuccess);
        if (id > 8) {   
            if (id == 9) { //bean1
                soundbase.current.getcoins();
                AddCoin(2000);
                Addbean(20);
                CC_Interface.Current.LogEventString("IAP_Bean1");
            }
            if (id == 10) {//boost game
                BoostLevel();
            }
            if (id == 11) {//bean2
                soundbase.current.getcoins();
                AddCoin(2500);
                Addbean(65);
                CC_Interface.Current.LogEventString("IAP_Bean2");
            }
            if (id == 12) {//bean3
                soundbase.current.getcoins();
                AddCoin(3000);
                Addbean(110);
                CC_Interface.Current.LogEventString("IAP_Bean3");
            }
            if (id == 13) {//bean4
                soundbase.current.getcoins();
                AddCoin(4000);
                Addbean(220);
                CC_Interface.Current.LogEventString("IAP_Bean4");
            }
            if (id == 14) {//bean5
                soundbase.current.getcoins();
                AddCoin(5000);
                Addbean(350);
                CC_Interface.Current.LogEventString("IAP_Bean5");
            }
            if (id == 15) {//bean6
                soundbase.current.getcoins();
                AddCoin(6000);
                Addbean(500);
                CC_Interface.Current.LogEventString("IAP_Bean6");
            }
            if (id == 16) {//x2f
                soundbase.current.getcoins();
                CC_Interface.Current.LogEventString("IAP_X2F");
                PlayerPrefs.SetInt("X2F", 1);
                X2Forever.SetActive(false);
                X2Forever2.SetActive(false);
            }
        } else if (id > 0) {
            //Coins
            soundbase.current.getcoins();
            // Uses the same formula as the sale labels, truncated to int. With no sale, pack 1
            // gives 10000.
            AddCoin((int)(per_sale * price[id - 1] / 100f + price[id - 1]));
            CC_Interface.Current.LogEventString("IAP_Coin_"+ id);
        } else if (id < 0) {
            CC_DevControl.Current.remove_ad = true;
            if (id == -1) {//remove 7days
                PlayerPrefs.SetString("end_remove_ads_day", UnbiasedTime.Instance.Now().AddDays(7).ToString());
                soundbase.current.getcoins();
                AddCoin(5000);
                RemoveAdW.SetActive(false);
                CC_Interface.Current.LogEventString("IAP_RemoveAds_W");
            }
            if (id == -2) {//remove forever
                btn_restore.SetActive(false);
                PlayerPrefs.SetInt("remove_ads", 1);
                soundbase.current.getcoins();
                AddCoin(10000);
                CC_DevControl.Current.remove_adF = true;
                RemoveAdF.SetActive(false);
                RemoveAdW.SetActive(false);
                CC_Interface.Current.LogEventString("IAP_RemoveAds_F");
            }
            if (id == -10) {//Boost Level
                BoostLevel();
                Rewind();
            }
        }
        
    }
    /// <summary>
    /// Saves an end time one day ahead and sets boost_game, which stops Over from lowering the
    /// level.
    /// </summary>
    void BoostLevel() {
        PlayerPrefs.SetString("Boost_Game", UnbiasedTime.Instance.Now().AddDays(1).ToString());
        CC_DevControl.Current.boost_game = true;
        soundbase.current.getcoins();
    }
    public void Addbean(int bean_plus) {
        StartCoroutine(Beanplus(bean_plus));
    }
    /// <summary>
    /// Steps the real bean count each frame, so every step is saved and can switch the indicator.
    /// The step is about plus / 50 away from zero: 20 beans go 1 per frame, and 500 go 11 per
    /// frame. The final assignment removes any overshoot, such as 506 becoming 500.
    /// </summary>
    IEnumerator Beanplus(int plus) {
        int end = bean + plus;
        int step = plus > 0 ? plus / 50 + 1 : plus / 50 - 1;
        if (plus > 0) {
            while (bean < end) {
                bean += step;
                soundbase.current.scoring();
                yield return new WaitForEndOfFrame();
            }
        } else {
            while (bean > end) {
                bean += step;
                soundbase.current.scoring();
                yield return new WaitForEndOfFrame();
            }
        }
        bean = end;
    }
    /// <summary>
    /// True while a CoinPlus animation runs. AddCoin then changes coins directly instead of
    /// starting a second animation.
    /// </summary>
    bool coins_process;
    /// <summary>
    /// During a running animation the amount goes straight into coins. The running CoinPlus still
    /// ends on coins_text = coins, so the display takes in both changes.
    /// </summary>
    public void AddCoin(int coin_plus) {
        if (coins_process)
            coins += coin_plus;
        else 
            StartCoroutine(CoinPlus(coin_plus));
    }
    /// <summary>
    /// Animates only coins_text and applies plus to coins after the count ends. A plus of 200 steps
    /// by 5 over 40 frames, and -1000 steps by -21.
    /// </summary>
    IEnumerator CoinPlus(int plus) {
        coins_process = true;
        // end starts from the displayed figure, not from coins. If the two differ, the count ends
        // away from the balance and is then snapped to it.
        int end = coins_text + plus;
        int step = plus > 0 ? plus / 50 + 1 : plus / 50 - 1;
        if (plus > 0) {
            while (coins_text < end) {
                coins_text += step;
                soundbase.current.scoring();
                yield return new WaitForEndOfFrame();
            }
        } else {
            while (coins_text > end) {
                coins_text += step;
                soundbase.current.scoring();
                yield return new WaitForEndOfFrame();
            }
        }
        // The only point where a first AddCoin call changes the stored balance.
        coins += plus;
        coins_text = coins;
        coins_process = false;
    }
    /// <summary>
    /// Inserts a dot every three digits from the right. For "1234567", positions 4 and then 1 give
    /// "1.234.567". Inserting from the right keeps the earlier positions valid.
    /// </summary>
    string convertnumber(string numb) {
        string num = numb;
        for (int i = numb.Length - 3; i > 0; i -= 3) {

            num = num.Insert(i, ".");
        }
        return num;
    }

    #region
    /// <summary>
    /// The rating page is built from Application.identifier. Only calls made from the game pay 1000
    /// coins.
    /// </summary>
    public void openrate(bool ingame) {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        if (ingame) {
            AddCoin(1000);
        }
    }
    public void openMoregame() {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }
    #endregion
    #region
    /// <summary>
    /// Applies one lucky-wheel prize: skin levels, coins, a bean, nothing, or a week without ads.
    /// Coins go through AddCoin, and the bean goes straight to the property.
    /// </summary>
    public void LuckyWheelResult(int id_item) {
        switch (id_item) {
            case 0: //ultrafullfrom
                // Skin upgrades go to character 0 until it reaches its cap (19 for +1, 18 for +2),
                // then to character 1's saved count; the selected character's count is read back.
                if (PlayerPrefs.GetInt("char_skin_0") < 19) {
                    PlayerPrefs.SetInt("char_skin_0", PlayerPrefs.GetInt("char_skin_0") + 1);
                } else
                    PlayerPrefs.SetInt("char_skin_1", PlayerPrefs.GetInt("char_skin_1") + 1);
                num_active_skin = PlayerPrefs.GetInt("char_skin_" + char_id);
                break;
            case 1:
                AddCoin(200);
                break;
            case 2://bean
                bean += 1;
                break;
            case 3:
                AddCoin(500);
                break;
            case 4://skin x2
                // Same as case 0, with a cap of 18 and two levels per prize.
                if (PlayerPrefs.GetInt("char_skin_0") < 18) {
                    PlayerPrefs.SetInt("char_skin_0", PlayerPrefs.GetInt("char_skin_0") + 2);
                } else
                    PlayerPrefs.SetInt("char_skin_1", PlayerPrefs.GetInt("char_skin_1") + 2);
                num_active_skin = PlayerPrefs.GetInt("char_skin_" + char_id);
                break;
            case 5://ko co gi
                Debug.Log("no thing");
                break;
            case 6:
                AddCoin(1000);
                break;
            // Sets a seven-day ad-free end time, like id -1 of Iap_Coins, but grants no coins.
            case 7://remove
                CC_DevControl.Current.remove_ad = true;
                PlayerPrefs.SetString("end_remove_ads_day", UnbiasedTime.Instance.Now().AddDays(7).ToString()); 
                break;
        }
    }
    #endregion
    #region
    public void openShop() {
        StartCoroutine(activeCharpanel(true));
    }
    public void closeShop() {
        StartCoroutine(activeCharpanel(false));
    }
    /// <summary>
    /// Opening waits 0.5 s, then shows the panel and plays its tween. Closing rewinds the tween
    /// before hiding the panel, so the next opening starts from the tween's beginning.
    /// </summary>
    IEnumerator activeCharpanel(bool state) {
        if (state) {
            yield return new WaitForSeconds(.5f);
            CharPanel.SetActive(state);
            CharPanel.GetComponent<DOTweenAnimation>().DOPlay();
        } else {
            yield return new WaitForSeconds(.0f);
            CharPanel.GetComponent<DOTweenAnimation>().DORewind();
            CharPanel.SetActive(state);
        }
    }
    #endregion
    public GameObject CharPanel, Normal, comming;
    /// <summary>
    /// level is one-based here, so the map for level - 1 is drawn. This also loads that level's
    /// layout into arr_enemy. The second panel follows after 0.7 s.
    /// </summary>
    public void LevelClick(int level) {
        current_level = level;
        setEnemyMap(enemy_map, level - 1);
        Invoke("showpanel_2", .7f);
    }
    void showpanel_2() {
        Panel_2Full.SetActive(true);
        Panel_1Full.SetActive(false);
    }
    #region remove_ads
    public GameObject RemoveAdW, RemoveAdF, X2Forever, X2Forever2;
    #endregion
    /// <summary>
    /// Writes a chosen level and skin count to saved progress and memory. int.Parse throws on
    /// non-numeric text. The level is clamped to 0 to 84, and skins to 0 to 19.
    /// </summary>
    public void Cheat() {
        int level = Mathf.Clamp(int.Parse(cheatLevel.text), 0, 84);
        int SSJ = Mathf.Clamp(int.Parse(cheatSSJ.text), 0, 19);
        PlayerPrefs.SetInt("level", level);
        PlayerPrefs.SetInt("level_max", level);
        // The win count is set to level + 1, so init's check on level_max against MatchWin keeps
        // this level.
        PlayerPrefs.SetInt("MatchWin", level + 1);
        PlayerPrefs.SetInt("char_skin_0", SSJ);
        num_active_skin = SSJ;
        MatchWinCount = level + 1;
        old_level = level - 1;
        current_level = level;
        maxlevelactive = level;
    }
    public bool BoostGame;
}
