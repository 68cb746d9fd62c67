/*
 * Runs the player character: taps on colliders tagged move glide it to the hit point, skill ids
 * fired through PlayHit spend cur_damn, enemy_hit triggers lower cur_bold, and item pickups, beans
 * or coins refill them. Both meters are capped per skin by bold_damn_max[cur_skin], x for cur_bold
 * and y for cur_damn, and every change redraws a fill image under char_menu. Nearly every step is
 * gated on game_controller.current.GameStatus, which skills 1 and 5 and updatePower switch away
 * from Playing. cur_char exists only after set_charanim, and skills and death call into its
 * char_anim component, while char_id picks the prefab from each skill array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// While true, enemy_hit triggers are still handed back through destroyObj but take nothing
    /// from cur_bold; only effect_defender sets it, for 15 s of scaled time.
    /// </summary>
    bool defender;
    /// <summary>
    /// Set by a tap on a move collider and cleared in character_move once the position equals
    /// endPoint.
    /// </summary>
    bool flag_move;
    public Transform target_hit;
    public Transform target_skill;
    /// <summary>
    /// Every skill projectile starts from this point, taken in OnEnable from the genki object of
    /// the char_anim component under child 1 of child 1.
    /// </summary>
    Transform position_skill;
    Vector3 endPoint;
    /// <summary>
    /// Divisor of the per-frame step in character_move: each frame covers deltaTime*60/speed_move
    /// units.
    /// </summary>
    float speed_move = 3f;
    public GameObject char_menu;
    public GameObject Coins_effect;
    public GameObject popupBean;
    public GameObject pop_text;
    public GameObject Poolenemy;
    public GameObject prefab_exp;

    /// <summary>
    /// Indexed by skin: x is the cap for cur_bold and y the cap for cur_damn, and each of the three
    /// special skills costs y/2.
    /// </summary>
    public Vector2[] bold_damn_max;
    public float cur_bold;
    public float cur_damn;
    float _curdam;

    /// <summary>
    /// single_skill, multi_skill and the special arrays are indexed by char_id, so each needs a
    /// prefab for every model set through set_charanim.
    /// </summary>
    [Header("Single Skills")]
    public GameObject[] single_skill;
    [Header("Multi Skills")]
    public GameObject[] multi_skill;
    [Header("Special Skills")]
    public GameObject[] special_skill;
   
    [Header("Special Skills 2")]
    public GameObject[] special_skill2;
    [Header("Special Skills 3")]
    public GameObject[] special_skill3;
    /// <summary>
    /// Model prefabs indexed by the Id passed to set_charanim.
    /// </summary>
    public GameObject[] char_anim;
    /// <summary>
    /// Refused skill taps since the last OnEnable; from the fourth on, each refusal also tries to
    /// open the in-game tutorial.
    /// </summary>
    int miss_tap;
    public GameObject popup_bean;
    public GameObject popup_outofmana;
    GameObject cur_char;
    int char_id;
    // Use this for initialization
    void Start()
    {
        // autorecover first runs after 1 s, then every 0.1 s; Invoke timing follows scaled time,
        // so no recovery happens while timeScale is 0.
        InvokeRepeating("autorecover", 1, 0.1f);
        flag_move = false;
    }
    private void OnEnable()
    {
        miss_tap = 0;
        position_skill = transform.GetChild(1).GetChild(1).GetComponent<char_anim>().genki.transform;
    }
    // Update is called once per frame
    void Update()
    {
        // Skipping character_move here freezes movement, including a glide already under way, for
        // as long as the Kamehameha state lasts.
        if (game_controller.current.GameStatus!=GameState.Kamehameha)
        {
            character_move();
        }
    }
    void Opentutorial()
    {
        if (game_controller.current.Tut_in)
        {
            Tutorial.current.opentTutorial(0);
            // Freezing time pauses autorecover and every WaitForSeconds in this class until
            // Tutorial.closeTutorial sets timeScale back to 1.
            Time.timeScale = 0;
        }
    }
    void autorecover()
    {
        // Each tick adds 0.15% of y: with y = 200 that is 0.3 per tick, 3 per second. The cap is
        // checked before adding, so cur_damn can end up one step above y, and recovery stops in
        // the Lose state.
        if (cur_damn < bold_damn_max[game_controller.current.cur_skin].y && game_controller.current.GameStatus!=GameState.Lose)
        {
            cur_damn += 0.15f * bold_damn_max[game_controller.current.cur_skin].y / 100;
            char_menu.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = cur_damn / bold_damn_max[game_controller.current.cur_skin].y;
        }
    }
    public void setBold_damn(int id)//set máu gồm máu,đạn
    {
        // Fills both meters to skin id's caps; the zero subtractions below only redraw the two
        // fill bars, and the label shows cur_skin even if it differs from id.
        cur_bold = bold_damn_max[id].x;
        cur_damn = bold_damn_max[id].y;
        subBold(0);
        subDamn(0);
        char_menu.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = game_controller.current.cur_skin.ToString();
    }
    void character_move()
    {
        if (game_controller.current.GameStatus!=GameState.Kamehameha && game_controller.current.GameStatus!=GameState.Lose)
        {
            // Only the first touch counts, and only in the frame it begins, so holding or dragging
            // does not steer.
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    RaycastHit _hit;
                    Ray _ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    // Physics.Raycast is the 3D query, so the move surface needs a 3D collider,
                    // unlike the 2D triggers used for hits and items; a new tap mid-glide simply
                    // retargets endPoint.
                    if (Physics.Raycast(_ray, out _hit))
                    {
                        if (_hit.collider.gameObject.tag == "move")
                        {
                            flag_move = true;
                            endPoint = _hit.point;
                        }
                    }
                }
            }
        }

        if (flag_move)
        {
            // Arrival means reaching the touched point.
            if (gameObject.transform.position != endPoint)
            {
                // The step is t*distance = deltaTime*60/speed_move, a steady 20 units per second
                // with speed_move 3 (1/3 unit per frame at 60 fps). Once the remaining distance
                // fits in one step, t reaches 1, Lerp clamps and the position lands on endPoint;
                // Unity's Vector3 != compares within a small tolerance.
                gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, endPoint, (Time.deltaTime * 60 / (speed_move * Vector3.Distance(gameObject.transform.position, endPoint))));
                return;
            }
        }
        // Reached only in a frame with no step taken, so flag_move clears the frame after arrival.
        if (flag_move)
        {
            if (gameObject.transform.position == endPoint)
            {
                flag_move = false;
            }
        }
    }
    public void PlayHit(int id)//hàm call skill
    {
        // Skills fire only in the Playing state. Every branch also needs at least one enemy, and it
        // aims at the first child's position.
        if (cur_damn >0 && game_controller.current.GameStatus == GameState.Playing)
        {
            //skill thường id 2
            if (id == 2 && Poolenemy.transform.childCount > 0)
            {
                // Cost grows with skin: 10 * 1.7^cur_skin, e.g. 10 at skin 0 and 28.9 at skin 2;
                // the projectile's damn gets the same value, which is then subtracted.
                if (cur_damn >= 10 * Mathf.Pow(1.7f, game_controller.current.cur_skin))
                {
                    cur_char.GetComponent<char_anim>().skill2();
                    GameObject _hit = ObjectPool.Spawn(single_skill[char_id], target_hit.transform);// spawn skill từ pool
                    _hit.GetComponent<skill_char>().damn = 10 * Mathf.Pow(1.7f, game_controller.current.cur_skin);//gán dam
                    _hit.transform.position = position_skill.position;//set vị trí bắn
                    // target is a copied Vector3, so the shot flies to where the first enemy stood
                    // at firing time, not where it moves later.
                    _hit.GetComponent<skill_char>().target = Poolenemy.transform.GetChild(0).position;
                    _hit.SetActive(true);
                    _hit.GetComponent<skill_char>().moveSkill();//đẩy skill bắn
                    // Skill sounds play only when soundbase.current.soundOn is 0.
                    if (soundbase.current.soundOn == 0)
                    {
                        _hit.GetComponent<AudioSource>().Play();
                    }
                    subDamn(_hit.GetComponent<skill_char>().damn); // trừ dam
                }
                else
                {
                    missingdamn();
                }
            }
            //multi skill id 3
            if (id == 3 && Poolenemy.transform.childCount > 0)
            {
                // The threshold equals the total the volley spends: five hits of 3 * 1.5^cur_skin,
                // e.g. at skin 2 a threshold of 33.75 and five hits of 6.75.
                if (cur_damn >= 15 * Mathf.Pow(1.5f, game_controller.current.cur_skin))
                {
                    cur_char.GetComponent<char_anim>().skill1();
                    StartCoroutine(multihit());
                }
                else
                {
                    missingdamn();
                }
            }
            // special skill 1 id 1
            if (id == 1 && Poolenemy.transform.childCount > 0)
            {
                if (cur_damn >= bold_damn_max[game_controller.current.cur_skin].y /2)
                {
                    cur_char.GetComponent<char_anim>().skill0();
                    // Kamehameha blocks new taps and movement, and PlayHit refuses further skills
                    // because it requires Playing.
                    game_controller.current.GameStatus = GameState.Kamehameha;
                    GameObject s_skill=ObjectPool.Spawn(special_skill[char_id], target_hit.transform);
                    // Kept inactive until special1 places and fires it after its delay.
                    s_skill.SetActive(false);
                    // StartCoroutine runs special1 up to its first yield at once, so the skill's
                    // damn is already y/2 when subDamn reads it on the next line.
                    StartCoroutine(special1(s_skill));//skill đặc biệt 
                    subDamn(s_skill.GetComponent<skill_char>().damn);//trừ dam
                }
                else
                {
                    missingdamn();
                }

            }
            //Skill đặc biệt 2,id 4
            if (id == 4&& cur_damn >= bold_damn_max[game_controller.current.cur_skin].y / 2&& Poolenemy.transform.childCount > 0)
            {
                // Ids 4 and 5 test cur_damn in their own if condition, so a shortfall does nothing
                // at all instead of calling missingdamn.
                cur_char.GetComponent<char_anim>().skill3();
                GameObject _s2 = ObjectPool.Spawn(special_skill2[char_id], target_hit.transform);
                // damn is assigned before subDamn reads it, so the cost equals y/2.
                _s2.GetComponent<skill_char>().damn = bold_damn_max[game_controller.current.cur_skin].y / 2;
                _s2.transform.position = position_skill.position;
                _s2.SetActive(true);
                subDamn(_s2.GetComponent<skill_char>().damn);
                _s2.GetComponent<skill_char>().moveSkill();
            }
            //Skill đặc biệt 3 id 5
            if (id == 5 && cur_damn >= bold_damn_max[game_controller.current.cur_skin].y / 2 && Poolenemy.transform.childCount > 0)
            {
                cur_char.GetComponent<char_anim>().skill4();
                GameObject _s3 = ObjectPool.Spawn(special_skill3[char_id], target_hit.transform);
                // Specials is not among the states OnTriggerEnter2D accepts, so the player takes
                // no damage and picks up no items until the state changes.
                game_controller.current.GameStatus = GameState.Specials;
                _s3.SetActive(false);
                StartCoroutine(special2(_s3));
                subDamn(_s3.GetComponent<skill_char>().damn);
            }
        }
    }
    void missingdamn()
    {
        miss_tap++;
        if (miss_tap > 3)
            Opentutorial();
        if (soundbase.current.soundOn == 0)
        {
            soundbase.current.btn_disactive();

        }
        popup_outofmana.SetActive(true);
        // Rewinding first restarts the popup's tween from its beginning on every refusal, even
        // while it is still playing.
        popup_outofmana.GetComponent<DOTweenAnimation>().DORewind();
        popup_outofmana.GetComponent<DOTweenAnimation>().DOPlay();
    }
    //Skill đặc biệt
    IEnumerator special1(GameObject obj)
    {
        obj.GetComponent<skill_char>().damn = bold_damn_max[game_controller.current.cur_skin].y / 2;
        // WaitForSeconds uses scaled time, so the shot waits longer while the game is paused. With
        // no enemy left by then, it fires toward its last target.
        yield return new WaitForSeconds(2.3f);
        obj.transform.position = position_skill.position;
        if (Poolenemy.transform.childCount > 0)
            obj.GetComponent<skill_char>().target = Poolenemy.transform.GetChild(0).position;
        obj.SetActive(true);
        if (soundbase.current.soundOn == 0)
        {
            obj.GetComponent<AudioSource>().Play();
        }
        obj.GetComponent<skill_char>().specialMove();

    }
    //Skill đặc biệt 2
    IEnumerator special2(GameObject obj)
    {
        // Same timing and aiming as special1; it differs only in the prefab PlayHit passes in for
        // id 5.
        obj.GetComponent<skill_char>().damn = bold_damn_max[game_controller.current.cur_skin].y / 2;
        yield return new WaitForSeconds(2.3f);
        obj.transform.position = position_skill.position;
        if (Poolenemy.transform.childCount > 0)
            obj.GetComponent<skill_char>().target = Poolenemy.transform.GetChild(0).position;
        obj.SetActive(true);
        if (soundbase.current.soundOn == 0)
        {
            obj.GetComponent<AudioSource>().Play();
        }
        obj.GetComponent<skill_char>().specialMove();

    }
    IEnumerator multihit()
    {

        // Five hits 0.01 s apart, which at usual frame rates means about one per frame; each takes
        // its own share from cur_damn in hit_3.
        for (int i = 0; i < 5; i++)
        {
            hit_3(i);
            yield return new WaitForSeconds(0.01f);

        }
    }
    void hit_3(int i)
    {
        GameObject _hit = ObjectPool.Spawn(multi_skill[char_id], target_hit.transform);
        // Pooled objects are reused, so the trail left from the previous flight is cleared before
        // the object is moved to the spawn point.
        _hit.transform.GetChild(0).GetComponent<TrailRenderer>().Clear();
        _hit.transform.position = position_skill.position;
        _hit.GetComponent<skill_char>().target = Poolenemy.transform.GetChild(0).position;
        _hit.GetComponent<skill_char>().multihit(i);
        _hit.GetComponent<skill_char>().damn = 3 *Mathf.Pow(1.5f, game_controller.current.cur_skin);

        // i % 3 == 0 holds for i = 0 and 3, so two of the five hits play their sound.
        if (i % 3 == 0 && soundbase.current.soundOn == 0)
        {
            _hit.GetComponent<AudioSource>().Play();
        }
        subDamn(_hit.GetComponent<skill_char>().damn);
    }
    //Item,Damaged
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Hits and pickups count only in the Playing, Kamehameha and PowerUP states.
        if (game_controller.current.GameStatus == GameState.Playing || game_controller.current.GameStatus == GameState.Kamehameha || game_controller.current.GameStatus == GameState.PowerUP)
        {
            // Contains matches any tag with enemy_hit in it, and the hit object is handed back
            // through destroyObj even when the shield blocks the damage.
            if (other.tag.Contains("enemy_hit"))//Damaged
            {
                if (!defender)//defender flag
                {
                    soundbase.current.charscream();
                    subBold(other.GetComponent<skill_enemy>().damn);// trừ máu
                }
                other.GetComponent<skill_enemy>().destroyObj();//pool
            }
            // Items are removed with Destroy rather than returned to the pool.
            if (other.tag == "item_0")//defender 
            {
                plusItem(0);
                Destroy(other.gameObject);
            }
            if (other.tag == "item_1")// đạn
            {
                plusItem(1);
                Destroy(other.gameObject);
            }

            if (other.tag == "item_2")//máu
            {
                plusItem(2);
                Destroy(other.gameObject);
            }

            if (other.tag == "item_3")// bean
            {
                plusItem(3);
                Destroy(other.gameObject);
            }
            if (other.tag == "item_4")// coins
            {
                plusItem(4);
                Destroy(other.gameObject);
            }
        }
    }
    void explosion()
    {
        // The explosion comes from the pool, parented under child 2 of this object.
        ObjectPool.Spawn(prefab_exp, transform.GetChild(2));
    }
    void plusItem(int idItem)
    {
        switch (idItem)
        {
            case 0://defender
                // Every item except coins also plays the bean flash through effect_bean.
                StartCoroutine(effect_bean());
                // A new shield replaces one still running, so its 15 s start again.
                if (shield != null)
                    StopCoroutine(shield);
                shield = StartCoroutine(effect_defender());
                break;
            case 1://damn
                StartCoroutine(effect_bean());
                cur_damn = bold_damn_max[game_controller.current.cur_skin].y;
                char_menu.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = cur_damn / bold_damn_max[game_controller.current.cur_skin].y;
                break;
            case 2://bold
                StartCoroutine(effect_bean());
                cur_bold = bold_damn_max[game_controller.current.cur_skin].x;
                char_menu.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = cur_bold / bold_damn_max[game_controller.current.cur_skin].x;
                break;
            case 3://bean
                StartCoroutine(effect_bean());
                cur_bold = bold_damn_max[game_controller.current.cur_skin].x;
                cur_damn = bold_damn_max[game_controller.current.cur_skin].y;
                char_menu.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = cur_bold / bold_damn_max[game_controller.current.cur_skin].x;
                char_menu.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = cur_damn / bold_damn_max[game_controller.current.cur_skin].y;
                break;
            case 4://coins
                StartCoroutine(effect_coins());
                game_controller.current.plusCoins();
                break;
        }
    }
    Coroutine shield;
    IEnumerator effect_defender()
    {
        soundbase.current.swichSuperM(true);
        soundbase.current.items();
        defender = true;
        transform.GetChild(3).GetChild(0).gameObject.SetActive(false);
        // Turning the shield child off and on across a frame end re-enables it even when an
        // earlier shield left it showing.
        yield return new WaitForEndOfFrame();
        transform.GetChild(3).GetChild(0).gameObject.SetActive(true);
        // Scaled time, so a pause stretches the shield's duration.
        yield return new WaitForSeconds(15);
        transform.GetChild(3).GetChild(0).gameObject.SetActive(false);
        defender = false;
        soundbase.current.swichSuperM(false);
    }
    IEnumerator effect_bean()
    {
        soundbase.current.items();
        transform.GetChild(3).GetChild(1).gameObject.SetActive(false);
        yield return new WaitForEndOfFrame();
        transform.GetChild(3).GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        transform.GetChild(3).GetChild(1).gameObject.SetActive(false);
    }
    IEnumerator effect_coins()
    {
        // Coin visuals last 2 s, with a second sound at the halfway point.
        soundbase.current.earncoins();
        Coins_effect.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        soundbase.current.coins();
        yield return new WaitForSeconds(1);
        Coins_effect.gameObject.SetActive(false);
    }
    void subDamn(float sub)
    {
        // cur_damn is not clamped here; Image.fillAmount itself clamps the drawn ratio to the 0–1
        // range.
        cur_damn -= sub;
        char_menu.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = cur_damn / bold_damn_max[game_controller.current.cur_skin].y;
    }

    bool subBold(float sub) // hàm trừ cho đối tượng 
    {
        cur_bold -= sub;
        char_menu.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = cur_bold / bold_damn_max[game_controller.current.cur_skin].x;
        // At zero or below: removes the first child of target_skill if any, plays the model's
        // death and the explosion, then calls game_controller.current.Over.
        if (cur_bold <= 0)
        {
            if (target_skill.childCount != 0)
            {
                Destroy(target_skill.GetChild(0).gameObject);
                Debug.Log("chua hieu");
            }
            cur_char.GetComponent<char_anim>().DestroyObj();
            explosion();
            soundbase.current.chardie();
            game_controller.current.Over();
            return true; // nếu die return true(có tác dụng chặn skill)
        }
        return false;// nếu còn máu return false(ko chặn skill)
    }

    public void updatePower()// hàm update và set ngoại hình(level) nhân vật
    {
        // Works only from Playing. It switches to PowerUP and refills to the current skin's caps.
        if (game_controller.current.GameStatus==GameState.Playing)
        {
            game_controller.current.GameStatus = GameState.PowerUP;
            cur_char.GetComponent<char_anim>().Power();
            char_menu.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = game_controller.current.cur_skin.ToString();
            setBold_damn(game_controller.current.cur_skin);
        }
       
    }
    public void stopPlayer()
    {
       
        defender = false;
        // StopAllCoroutines also cancels pending special shots, multihit volleys and item effect
        // timers, so their closing steps (hiding effect children, the swichSuperM(false) call)
        // never run; defender is cleared by hand for that reason.
        StopAllCoroutines();
    }
    //item Bean
    public void itembean()
    {
        // A saved bean is used first, then 500 coins; with neither, the bean popup opens and the
        // game pauses until BeanFree or resumegame.
        if (game_controller.current.bean > 0)
        {
            game_controller.current.bean--;
            // Writing the count to PlayerPrefs keeps the spent bean across sessions.
            PlayerPrefs.SetInt("bean", game_controller.current.bean);
            recover();
        }
        else if (game_controller.current.coins >= 500) //không đủ hạt,trừ 500 coins
        {
            pop_text.SetActive(true);
            game_controller.current.AddCoin(-500);
            soundbase.current.getcoins();
            recover();
        }
        else//mở popup xem shop
        {
            popupBean.SetActive(true);
            pausegame();
        }
    }
    public void BeanFree()// close popup bean + resumegame
    {
        // Refills both meters without taking a bean or coins.
        recover();
        popup_bean.SetActive(false);
        resumegame();
    }
    void recover()// hồi máu
    {
        StartCoroutine(effect_bean());
        // Refills to the current skin's caps, with no GameStatus check.
        cur_bold = bold_damn_max[game_controller.current.cur_skin].x;
        cur_damn = bold_damn_max[game_controller.current.cur_skin].y;
        char_menu.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = cur_bold / bold_damn_max[game_controller.current.cur_skin].x;
        char_menu.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Image>().fillAmount = cur_damn / bold_damn_max[game_controller.current.cur_skin].y;
    }
    //Hàm tool
    public void pausegame()
    {
        // timeScale 0 also makes Time.deltaTime 0, so character_move's step becomes 0 and any
        // glide halts.
        Time.timeScale = 0;
    }
    public void resumegame()
    {
        Time.timeScale = 1;
    }
    public void set_charanim(int Id)//Order model
    {
        char_id = Id;
        if (cur_char == null)
        {
            cur_char = Instantiate(char_anim[Id]);
        }
        else
        {
            // Destroy takes effect at the end of the frame, so the old model lingers next to the
            // new one for the rest of that frame.
            Destroy(cur_char);
            cur_char = Instantiate(char_anim[Id]);
        }
        // SetParent keeps the world transform by default, so local position and scale are reset
        // afterwards to seat the model at child 1's origin.
        cur_char.transform.SetParent(transform.GetChild(1));
        cur_char.transform.localPosition = Vector3.zero;
        cur_char.transform.localScale = Vector3.one;

    }

}
