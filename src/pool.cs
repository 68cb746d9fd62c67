/*
 * Keeps inactive copies of PooledPrefab as children of this object: Start creates pooledAmount of
 * them, getObject returns the first child or makes a new inactive child when none remain, and
 * removeObject deactivates an object and parents it here again.
 */
using UnityEngine;

public class pool : MonoBehaviour
{

    public GameObject PooledPrefab;
    public int pooledAmount;

    void Start()
    {
        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = Instantiate(PooledPrefab);
            obj.transform.SetParent(transform);
            obj.SetActive(false);
        }
    }

    public GameObject getObject()
    {
        // The child stays parented here, so a caller must move or reparent it; otherwise the next
        // call returns the same object again.
        if (transform.childCount != 0)
            return transform.GetChild(0).gameObject;
        else
        {
            GameObject obj = Instantiate(PooledPrefab);
            obj.transform.SetParent(transform);
            obj.SetActive(false);
            return obj;
        }
    }

    public void removeObject(GameObject obj)
    {
        // Deactivating before reparenting means the object never runs active under the pool.
        obj.SetActive(false);
        obj.transform.SetParent(transform);
    }
}
