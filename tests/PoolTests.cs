/*
 * Checks that shots, explosions and the battle pools reuse their objects rather than making new
 * ones.
 */
using UnityEngine;
using Xunit;

// J21: the pools.
public class PoolTests
{
	[Fact]
	public void AMatchReusesItsShotsAndExplosions()
	{
		var game = new Game();
		game.Play();
		Transform boss = game.scene.poolEnemy.transform.GetChild(0), shots = game.scene.hero.target_hit;
		boss.GetComponent<EnemyController>().stopBoss();
		// The boss is frozen in the shot's path so the skill2 shot hits it.
		boss.localPosition = new Vector3(330, 0, 0);
		game.Do("tap skill2");
		GameObject shot = shots.GetChild(0).gameObject;
		Assert.True(game.Until(() => !shot.activeSelf, 2));
		GameObject explosion = shots.GetChild(0).gameObject;
		Assert.Equal("explosion(Clone)", explosion.name);
		game.Wait(0.6f);
		// After 0.6 s the explosion has left the hit holder too.
		Assert.Equal(0, shots.childCount);
		game.Do("tap skill2");
		// The second cast hands back the very same shot, then the same explosion.
		Assert.Same(shot, shots.GetChild(0).gameObject);
		Assert.True(game.Until(() => !shot.activeSelf, 2));
		Assert.Same(explosion, shots.GetChild(0).gameObject);
	}

	[Fact]
	public void PoolsPrewarmTheirCopies()
	{
		var game = new Game();
		Transform battle = game.scene.canvas.transform.Child("Battle").transform;
		pool p = battle.Child("pool").GetComponent<pool>();
		Assert.Equal(3, p.transform.childCount);
		// Each pool holds three inactive copies before anything is requested.
		Assert.False(p.getObject().activeSelf);
		Assert.Equal(3, pool_exp_big.cur.transform.childCount);
		Assert.Same(pool_exp_small.cur.transform.GetChild(0).gameObject, pool_exp_small.cur.getObject());
	}
}
