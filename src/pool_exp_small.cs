/*
 * Prefab pool like pool, but it also publishes itself in the static cur so other scripts can reach
 * it without a reference.
 */
using UnityEngine;

public class pool_exp_small : MonoBehaviour {
    public static pool_exp_small cur;
    public Transform target;
    public GameObject PooledPrefab;
    public int pooledAmount;

    private void Awake()
    {
        // Set in Awake, before any Start, so other scripts can use cur from their own Start; with
        // several instances, the last one to wake wins.
        cur = this;
    }

    // Use this for initialization
    void Start () {
        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = Instantiate(PooledPrefab);
            obj.transform.SetParent(transform);
            obj.SetActive(false);
        }
    }

    public GameObject getObject()
    {
        // Children are the stored objects; the first one is handed out and is still parented here
        // until the caller moves it.
        if (transform.childCount != 0)
            return transform.GetChild(0).gameObject;
        else
        {
            // When the pool is empty, the new instance is neither parented here nor deactivated,
            // unlike the objects Start creates.
            GameObject obj = Instantiate(PooledPrefab);
            return obj;
        }
    }

    public void removeObject(GameObject obj)
    {
        // Returning an object deactivates it and puts it back under this transform, where the next
        // getObject can find it.
        obj.SetActive(false);
        obj.transform.SetParent(transform);
    }
}
