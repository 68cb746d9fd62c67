// Stand-in for the third-party ObjectPool script: Spawn reuses a recycled copy of the prefab or makes
// one, parents it and returns it active; Recycle deactivates a spawned copy and keeps it under the
// pool's own object until the next Spawn of that prefab.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
	static readonly Dictionary<GameObject, List<GameObject>> recycled = new Dictionary<GameObject, List<GameObject>>();
	static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
	static GameObject holder;

	public static GameObject Spawn(GameObject prefab, Transform parent)
	{
		return Spawn(prefab, parent, Vector3.zero);
	}

	public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 localPosition)
	{
		if (!recycled.TryGetValue(prefab, out List<GameObject> free)) recycled[prefab] = free = new List<GameObject>();
		free.RemoveAll(o => !o);
		GameObject obj;
		if (free.Count > 0)
		{
			obj = free[0];
			free.RemoveAt(0);
		}
		else
		{
			obj = Object.Instantiate(prefab);
			prefabOf[obj] = prefab;
		}
		obj.transform.SetParent(parent, false);
		obj.transform.localPosition = localPosition;
		obj.SetActive(true);
		return obj;
	}

	public static void Recycle(this GameObject obj)
	{
		if (!prefabOf.TryGetValue(obj, out GameObject prefab))
		{
			Object.Destroy(obj);
			return;
		}
		obj.SetActive(false);
		if (!holder)
		{
			holder = new GameObject("ObjectPool", false);
			Engine.AddRoot(holder);
		}
		obj.transform.SetParent(holder.transform, false);
		if (!recycled[prefab].Contains(obj)) recycled[prefab].Add(obj);
	}
}
