/*
 * Moves a player projectile in one of three modes kept in id_skill: moveSkill tweens it straight
 * to x 20 (mode 2), specialMove casts toward target and tweens to the first border hit (mode 1),
 * and multihit runs a curved coroutine path (mode 3). When it meets an enemy projectile the damn
 * values cancel out, so the weaker side explodes and the stronger keeps the difference. destroyObj
 * and RemoveSkill stop the motion in the way that suits the mode, and mode 1 also sets the game
 * back to Playing.
 */
using UnityEngine;
using System.Collections;

public class skill_char : MonoBehaviour {

    /// <summary>
    /// Strength traded against skill_enemy.damn on contact; it can shrink as this projectile
    /// survives hits.
    /// </summary>
    public float damn;
    public float speed;
    [HideInInspector]
    public Vector3 target;
    /// <summary>
    /// Border point found by kame, used as the tween destination.
    /// </summary>
    Vector2 endPoint;
    RaycastHit2D[] hit;
    /// <summary>
    /// Indexed by multihit's id, so id must be 0 to 4; the time picks where the extra y key goes,
    /// and negative times place it before the start key.
    /// </summary>
    float[] riseTimes = { 0, 0.02f, 0.03f, -0.02f, -0.03f };
    /// <summary>
    /// Mode flag: 1 special, 2 straight, 3 multihit, reset to 0 when a special ends; destroy and
    /// border removal branch on it.
    /// </summary>
    int id_skill;
    /// <summary>
    /// Effect prefab passed to ObjectPool.Spawn when this projectile is destroyed.
    /// </summary>
    public GameObject Exp;
    /// <summary>
    /// Kept as a field so destroySkill can set it past 1 and end the singleHit loop at its next
    /// check.
    /// </summary>
    float distCovered;

    void Start()
    {
    }

    public void moveSkill()
    {
        id_skill = 2;
        // Linear iTween move to x 20 at the given speed; destroySkill and RemoveSkill stop it by
        // removing the iTween component.
        iTween.MoveTo(gameObject, iTween.Hash("x", 20, "speed", speed, "easetype", iTween.EaseType.linear));
    }

    public void specialMove()
    {
        id_skill = 1;
        // The move starts in a coroutine because kame waits briefly before tweening.
        StartCoroutine(kame());
    }

    public void multihit(int id)
    {
        id_skill = 3;
        // Rewinding first makes the child's DOTween animation restart from its start on every hit
        // instead of resuming.
        transform.GetChild(0).GetComponent<DG.Tweening.DOTweenAnimation>().DORewind();
        transform.GetChild(0).GetComponent<DG.Tweening.DOTweenAnimation>().DOPlay();
        StartCoroutine(singleHit(id));        
    }

    IEnumerator singleHit(int id)
    {
        // x rises by 20 between curve times 0 and 0.5 and then holds at its last key, so the
        // sideways travel ends halfway through the loop.
        AnimationCurve curveX = new AnimationCurve(new Keyframe(0, transform.position.x), new Keyframe(0.5f, transform.position.x + 20));
        // Two equal y keys keep the path level except where the added rise key bends it.
        AnimationCurve curveY = new AnimationCurve(new Keyframe(0, transform.position.y), new Keyframe(0.35f, transform.position.y));
        // Random rise of 0 to 2 units in y at time riseTimes[id] bends the path.
        curveY.AddKey(riseTimes[id], transform.position.y + 2 * Random.value);
        float startTime = Time.time;
        distCovered = 0;
        
        while (distCovered < 1)
        {
            // Curve time is elapsed seconds times speed; for example, with speed 2 the loop ends
            // after 0.5 s and x reaches +20 at 0.25 s.
            distCovered = (Time.time - startTime) * speed;

            // The step toward the next curve point gives the heading for the child sprite.
            Vector3 velocity = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), 0) - transform.position;
            // Vector3.Angle has no sign, so the sign of the y step picks between tilting up and
            // down; for example, a step of (1, -1) gives -45 degrees.
            if (velocity.y >= 0)
            {
                transform.GetChild(0).localEulerAngles = new Vector3(0, 0, Vector3.Angle(velocity, Vector3.right));
            }
            else
            {
                transform.GetChild(0).localEulerAngles = new Vector3(0, 0, -Vector3.Angle(velocity, Vector3.right));
            }
            transform.position = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), 0);
            // After each yield the loop test reads distCovered again, so a value of 2 set by
            // destroySkill ends the path.
            yield return new WaitForEndOfFrame();
        }        
        
    }

    IEnumerator kame()
    {
        // Casts 30 units from the current position toward target; this local array hides the hit
        // field.
        RaycastHit2D[] hit = Physics2D.LinecastAll(transform.position, (Vector2)transform.position + ((Vector2)target - (Vector2)transform.position).normalized *30);
        yield return new WaitForSeconds(0.01f);
        foreach (RaycastHit2D k in hit)
        {
            // Only the first border in the returned array is used; if none is hit, no tween starts
            // and the projectile stays put.
            if (k.collider.gameObject.tag == "border")
            {
                endPoint = k.point;
                iTween.MoveTo(gameObject, iTween.Hash("x", endPoint.x, "y", endPoint.y, "speed", speed, "easetype", iTween.EaseType.linear));
                break;
            }
        }
    }

    /// <summary>
    /// Both checks run, so a single contact can trade damage and also remove the projectile at a
    /// border.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "enemy_hit")
        {
            // Example: with 5 here and 3 on the enemy, the enemy is destroyed and 2 is left here;
            // with 3 against 5, the enemy keeps 2 and this one is destroyed.
            if (damn == other.GetComponent<skill_enemy>().damn)
            {
                destroyObj();
                other.GetComponent<skill_enemy>().destroyObj();
            }
            else if (damn < other.GetComponent<skill_enemy>().damn)
            {
                other.GetComponent<skill_enemy>().damn -= damn;
                destroyObj();
            }
            else
            {
                damn -= other.GetComponent<skill_enemy>().damn;
                other.GetComponent<skill_enemy>().destroyObj();
            }
        }

        if (other.tag == "border")
        {
            RemoveSkill();
        }
    }

    public void destroyObj()
    {
        // Passes Exp, the parent and the local position to ObjectPool.Spawn before this projectile
        // is torn down.
        ObjectPool.Spawn(Exp, transform.parent, transform.localPosition);
        // The special mode needs the delayed coroutine; the other modes tear down at once.
        if (id_skill == 1)
        {
           StartCoroutine(destroySkill_1());
        }
        else
        {
            destroySkill();
        }
    }

    IEnumerator destroySkill_1()
    {
        // Removing the iTween component stops the special tween before the game state is reset.
        Destroy(GetComponent<iTween>());
        game_controller.current.GameStatus = GameState.Playing;
        id_skill = 0;
        // The child is hidden for 0.8 s, then shown again before Recycle, so a reused instance
        // starts with its child visible.
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        yield return new WaitForSeconds(0.8f);
        gameObject.transform.GetChild(0).gameObject.SetActive(true);
        gameObject.Recycle();
    }

    void destroySkill()
    {
        // Mode 3 moves by coroutine rather than iTween, so it is stopped through distCovered.
        if (id_skill == 3)
        {
            distCovered = 2;
        }
        else
        {
            Destroy(GetComponent<iTween>());
        }
        gameObject.Recycle();
    }

    /// <summary>
    /// Called on border contact; only the tweened modes (1 and 2) have an iTween to remove.
    /// </summary>
    void RemoveSkill()
    {
        if (id_skill != 3)
        {
            Destroy(GetComponent<iTween>());
            if (id_skill == 1)
            {
                game_controller.current.GameStatus = GameState.Playing;
                id_skill = 0;
            }
        }
        
        gameObject.Recycle();
    }

}
