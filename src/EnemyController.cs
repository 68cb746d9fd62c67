/*
 * Drives a boss enemy animated by a Spine skeleton. After a 1.5 s delay it starts moving to one of
 * six fixed local positions every speed_move seconds and begins a loop of random skill animations.
 * Spine events pace that loop: start events show the hands, hit events spawn a pooled effect and
 * hide the hands 0.3 s later, and "to_idle" returns to Idle and schedules the next skill. Triggers
 * from "char_hit" colliders subtract damage from bold_max.x and from the enemy blood on the
 * game_controller.current singleton. When bold_max.x reaches zero, the boss updates the wave
 * counters and explodes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using DG.Tweening;

public class EnemyController : MonoBehaviour {

	/// <summary>
	/// Found by tag in Start and used as the parent of every spawned skill effect.
	/// </summary>
	GameObject target_hit;
	public GameObject pref_skill1;
	public GameObject pref_skill2;
	public GameObject pref_skill3;
	public GameObject exp_prefab;
	public GameObject hand_l;
	public GameObject hand_r;
	public float speed_attack;
	public float speed_move;
	/// <summary>
	/// Only x is used, as remaining health; hits subtract from it and it can go below zero.
	/// </summary>
	public Vector2 bold_max;
	/// <summary>
	/// Makes the death branch run once even if more triggers arrive before the object is destroyed.
	/// </summary>
	bool died;

	[SpineAnimation]
	public string Idle;
	[SpineAnimation]
	public string skill_1;
	[SpineAnimation]
	public string skill_2;
	[SpineAnimation]
	public string skill_3;

	Spine.Unity.SkeletonAnimation anim;
	Spine.AnimationState state;
	// Use this for initialization
	void Start () {
		anim = GetComponent<SkeletonAnimation>();
		state = anim.state;
		// evenSkeleton receives every event from every animation on this skeleton, including the
		// ones that keep the attack loop going.
		state.Event += evenSkeleton;
		transform.GetComponent<Animator> ().enabled = true;
		target_hit = GameObject.FindGameObjectWithTag ("enemy_hit_target");
		Invoke ("delayBoss",1.5f);
	}

	public void delayBoss(){
		// The first move runs at once and then repeats every speed_move seconds; each call starts
		// its own move coroutine.
		InvokeRepeating ("autoPosi", 0, speed_move);
		attack ();
	}

	void autoPosi(){
		Vector3 endPoint = new Vector3 ();
		// Random.Range with ints excludes the upper bound, so this yields 1 to 6, one case each.
		switch (Random.Range (1, 7)) {
		case 1:
			endPoint = new Vector3 (330f, 180f,0f);
			break;
		case 2:
			endPoint = new Vector3 (330f, 0f,0f);
			break;
		case 3:
			endPoint = new Vector3 (330f, -250f,0f);
			break;
		case 4:
			endPoint = new Vector3 (530f, 180f,0f);
			break;
		case 5:
			endPoint = new Vector3 (530f, 0f,0f);
			break;
		case 6:
			endPoint = new Vector3 (430f, 0f,0f);
			break;
		}
		StartCoroutine(move(endPoint));
	}

	IEnumerator move(Vector3 endPoint){
		// Both curves use flat default tangents, so motion eases in and out over 0.5 s; from
		// (330,180) to (530,0) the position at 0.25 s is (430,90).
		var curveX = new AnimationCurve(new Keyframe(0f, transform.localPosition.x), new Keyframe(0.5f, endPoint.x));
		var curveY = new AnimationCurve(new Keyframe(0f, transform.localPosition.y), new Keyframe(0.5f, endPoint.y));
		var speed = 1f;
		var startTime = Time.time;
		var distCovered = 0f;
		while(distCovered < 1f){
			distCovered = (Time.time - startTime) * speed;
			transform.localPosition = new Vector3(curveX.Evaluate(distCovered),curveY.Evaluate(distCovered),0f);
			// Past the last key the curve returns endPoint exactly, so this ends the loop shortly
			// after 0.5 s, before distCovered reaches 1.
			if(Vector3.Distance(transform.localPosition,endPoint) == 0){
				break;
			}
			yield return new WaitForEndOfFrame ();
		}
	}

	void evenSkeleton (TrackEntry entry, Spine.Event e) {
		// Start and hit events are ignored once the game is won or lost, but to_idle below is
		// always handled.
		if (game_controller.current.GameStatus != GameState.Lose && game_controller.current.GameStatus != GameState.Win) {
			if (e.Data.Name == "s_attack1") {
				before_attack (0);
			}
			// before_attack(0) takes its else branch, so both start events show both hands.
			if(e.Data.Name == "s_attack2" || e.Data.Name == "s_attack3"){
				before_attack (0);
			}
			if (e.Data.Name == "attack_1") {
				exp_hit1 ();
				StartCoroutine (affter_attack ());
			}
			if(e.Data.Name == "attack_2"){
				exp_hit2 ();
				StartCoroutine (affter_attack ());

			}
			if(e.Data.Name == "attack_3"){
				exp_hit3 ();
				StartCoroutine (affter_attack ());
			}
		}
		// Any event name containing to_idle restarts the cycle, so each skill animation must fire
		// one or attacks stop.
		if (e.Data.Name.Contains ("to_idle")) {
			state.SetAnimation (0, Idle, true);
			attack ();
		}
	}

	void attack(){
		// Started by name, so StopAllCoroutines in stopBoss also cancels a pending attack.
		StartCoroutine ("delayAttack");
	}

	IEnumerator delayAttack(){
		// The float overload includes both ends; with speed_attack 2 the wait falls between 2 and
		// 3 s.
		float time = Random.Range (speed_attack, speed_attack + 1);
		yield return new WaitForSeconds (time);
		if (game_controller.current.GameStatus != GameState.Lose && game_controller.current.GameStatus != GameState.Win) {
			// The int overload excludes 3, giving 0, 1 or 2, one per skill.
			switch (Random.Range (0, 3)) {
			case 0:
				state.SetAnimation (0, skill_1, false);
				break;
			case 1:
				state.SetAnimation (0, skill_2, false);
				break;
			case 2:
				state.SetAnimation (0, skill_3, false);
				break;
			}
		}
	}
	void before_attack(int id){
		// Id 1 shows only the right hand; any other id shows both.
		if (id == 1) {
			hand_r.SetActive (true);
		} else {
			hand_l.SetActive (true);
			hand_r.SetActive (true);
		}
	}

	IEnumerator affter_attack(){
		yield return new WaitForSeconds (0.3f);
			hand_l.SetActive (false);
			hand_r.SetActive (false);
	}

	void exp_hit1(){
		if (game_controller.current.GameStatus != GameState.Lose && game_controller.current.GameStatus != GameState.Win) {
			// Spawned under target_hit, then moved to the right hand's world position.
			GameObject effect = ObjectPool.Spawn (pref_skill1,target_hit.transform );
			effect.transform.position = hand_r.transform.position;
			if (soundbase.current.soundOn == 0) {
				effect.transform.GetComponent<AudioSource> ().Play ();
			}
		}
	}

	void exp_hit2(){
		if (game_controller.current.GameStatus != GameState.Lose && game_controller.current.GameStatus != GameState.Win) {
			GameObject effect = ObjectPool.Spawn (pref_skill2,target_hit.transform);
			// Placed at the midpoint between both hands.
			effect.transform.position = (hand_r.transform.position + hand_l.transform.position) / 2;
			if (soundbase.current.soundOn == 0) {
				effect.transform.GetComponent<AudioSource> ().Play ();
			}
		}
	}

	void exp_hit3(){
		if (game_controller.current.GameStatus != GameState.Lose && game_controller.current.GameStatus != GameState.Win) {
			GameObject effect = ObjectPool.Spawn (pref_skill3,target_hit.transform);
			effect.transform.position = (hand_r.transform.position + hand_l.transform.position) / 2;
			if (soundbase.current.soundOn == 0) {
				effect.transform.GetComponent<AudioSource> ().Play ();
			}
		}
	}



	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "char_hit") {
			soundbase.current.enemyscream ();
			// Damage is capped at the remaining health: with bold_max.x 30 and damn 50, blood
			// drops by 30 and bold_max.x becomes -20, which triggers death.
			if (bold_max.x <= other.GetComponent<skill_char> ().damn) {
				game_controller.current.CurrentBloodEnemy -= (int)bold_max.x;
			} else {
				game_controller.current.CurrentBloodEnemy -= (int)other.GetComponent<skill_char> ().damn;
			}
			bold_max.x -= other.GetComponent<skill_char> ().damn;
			game_controller.current.setEnemyBold ();
			other.GetComponent<skill_char> ().destroyObj ();
			if (bold_max.x <= 0 && !died) {
				died = true;
				soundbase.current.enemydie ();
				// Removing the collider stops further hits while the explosion runs.
				Destroy (GetComponent<BoxCollider2D> ());
				// For the last enemy in a wave, the counter reaches 0, the next boss loads and
				// NumbWave drops by one.
				if (game_controller.current.Enemyinwave > 1) {
					game_controller.current.Enemyinwave--;
				} else {
					game_controller.current.Enemyinwave--;
					game_controller.current.loadnextboss ();
					game_controller.current.NumbWave--;
				}
				explosion ();
			}
		}
	}

	void explosion(){
		// The explosion is spawned in the same parent at this local position before the boss is
		// destroyed.
		ObjectPool.Spawn (exp_prefab, transform.parent,transform.localPosition);
		Destroy (gameObject);
	}

	public void destroyBoss(){
		Destroy (gameObject);
	}

	public void stopBoss(){
		// Stops movement and pending attack and hand coroutines, but leaves the object and its
		// Spine listener in place.
		CancelInvoke ();
		StopAllCoroutines ();
	}
}
