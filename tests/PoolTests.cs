using UnityEngine;
using Xunit;

// J21: the pools.
public class PoolTests
{
	[Fact]
	public void SpawnReusesARecycledCopy()
	{
		var game = new Game();
		GameObject prefab = game.scene.hero.prefab_exp;
		Transform parent = game.scene.poolItems.transform;
		GameObject first = ObjectPool.Spawn(prefab, parent, new Vector3(5, 0, 0));
		Assert.True(first.activeSelf);
		Assert.Same(parent, first.transform.parent);
		game.Wait(0.6f);
		Assert.False(first.activeSelf);
		GameObject second = ObjectPool.Spawn(prefab, parent);
		Assert.Same(first, second);
		Assert.NotSame(first, ObjectPool.Spawn(prefab, parent));
	}

	[Fact]
	public void PoolsPrewarmTheirCopies()
	{
		var game = new Game();
		Transform battle = game.scene.canvas.transform.Child("Battle").transform;
		pool p = battle.Child("pool").GetComponent<pool>();
		Assert.Equal(3, p.transform.childCount);
		Assert.False(p.getObject().activeSelf);
		Assert.Equal(3, pool_exp_big.cur.transform.childCount);
		Assert.Same(pool_exp_small.cur.transform.GetChild(0).gameObject, pool_exp_small.cur.getObject());
	}
}
