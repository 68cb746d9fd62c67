using UnityEngine;

/// <summary>
/// Enemy projectile that tweens toward x -1000 at speed each time it is enabled. At a border it
/// removes its tween and recycles itself, while destroyObj, which skill_char calls on contact,
/// first spawns the Exp effect.
/// </summary>
public class skill_enemy : MonoBehaviour {


    /// <summary>
    /// Strength that skill_char compares against and may reduce.
    /// </summary>
    public float damn;
    public float speed;
    public GameObject Exp;

    void Start()
    {
    }

    void Update()
    {
    }

    void OnEnable()
    {
        // The tween starts in OnEnable, so each reuse from the pool sets off a new move.
        move();
    }

    void move()
    {
        iTween.MoveTo(gameObject, iTween.Hash("x", -1000, "speed", speed));
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "border")
        {
            removeobj();
        }
    }

    void removeobj()
    {
        // Removing iTween before Recycle keeps an old tween from driving the object after reuse.
        Destroy(GetComponent<iTween>());
        gameObject.Recycle();
    }

    public void destroyObj()
    {
        // Passes Exp, the parent and the local position to ObjectPool.Spawn before the object is
        // recycled.
        ObjectPool.Spawn(Exp, transform.parent, transform.localPosition);
        Destroy(GetComponent<iTween>());
        gameObject.Recycle();
    }
}
