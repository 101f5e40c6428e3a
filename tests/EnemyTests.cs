/*
 * Drives the two enemy types through patrol, chase and ranged attack in frames of 0.1 s, and
 * checks positions, agent speed, facing and projectiles against values worked out from the fields
 * each test sets. Enemy builds an Enemy-tagged object at x 5 with a NavMeshAgent, speed 5 and
 * followRange 3. Point gives bare transforms that serve as the player and the two patrol targets.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests : SceneTest
{
    private static Transform Point(float x, float y, float z)
    {
        var point = new GameObject("Point").transform;
        point.position = new Vector3(x, y, z);
        return point;
    }

    private static T Enemy<T>(Transform player, Transform pointToGo, Transform pointToReturn) where T : Enemy, new()
    {
        var enemy = new GameObject("Enemy") { tag = "Enemy" };
        enemy.transform.position = new Vector3(5, 0, 0);
        enemy.AddComponent<NavMeshAgent>();
        return enemy.AddComponent<T>().Set("speed", 5f).Set("player", player).Set("followRange", 3f)
            .Set("pointToGo", pointToGo).Set("pointToReturn", pointToReturn);
    }

    [Fact]
    public void MeleeEnemyPatrolsToPointToGoThenBackAndChasesANearPlayer()
    {
        var player = Point(100, 0, 0);
        var enemy = Enemy<EnemyMelee>(player, Point(10, 0, 0), Point(-10, 0, 0)).transform;

        // At speed 5, six frames carry the enemy 3 units from x 5 toward x 10, so it should stand
        // at x 8.
        Run(0.6f);
        Near(new Vector3(8, 0, 0), enemy.position);
        // Two seconds later it has reached x 10 and turned back toward x -10, so it should lie
        // somewhere between the two targets.
        Run(2);
        Assert.InRange(enemy.position.x, -10, 5);
        // Placing the player 2 units away, inside followRange 3, makes the enemy chase it: 0.2 s
        // at speed 5 closes 1 unit of the gap.
        player.position = enemy.position + new Vector3(0, 0, 2);
        Run(0.2f);
        Near(player.position - new Vector3(0, 0, 1), enemy.position);
    }

    [Fact]
    public void RangedEnemyStopsFacesThePlayerFiresOneProjectileACooldownAndMovesAgainWhenItLeaves()
    {
        var player = Point(15, 0, 0);
        var spot = Point(5, 0, 0);
        // The same point serves as both targets, so the enemy stays at x 5, 10 units from the
        // player, and only turns and fires.
        var enemy = Enemy<EnemyRanged>(player, spot, spot);
        var template = Host.Prefab(new GameObject("Projectile"));
        template.AddComponent<Rigidbody>();
        template.AddComponent<Projectile>().Set("projectileSpeed", 10f).Set("timeToDestroy", 1.5f);
        var source = enemy.gameObject.AddComponent<AudioSource>();
        var shot = new AudioClip();
        enemy.Set("projectilePrefab", template).Set("pivotShoot", Point(5, 1, 0)).Set("timeBetweenShoot", 1f).Set("shootSound", shot)
            .Set("soundEffect", enemy.gameObject.AddComponent<SoundEffect>().Set("source", source));
        // The template itself carries a Projectile component, so it is left out of the count.
        GameObject[] Projectiles() => Host.objects.Where(o => o != template && o.GetComponent<Projectile>() != null).ToArray();

        Run(0.1f);
        var first = Assert.Single(Projectiles());
        Assert.Same(shot, source.clip);
        Assert.True(source.isPlaying);
        Assert.Equal(0, enemy.GetComponent<NavMeshAgent>().speed);
        Near(new Vector3(1, 0, 0), enemy.transform.forward);
        Run(0.5f);
        Assert.Single(Projectiles());
        // pivotShoot has no rotation, so the shot flies along +z: five frames at projectileSpeed
        // 10 move it 5 units from (5, 1, 0).
        Near(new Vector3(5, 1, 5), first.transform.position);

        // By 1.3 s the one-second cooldown has passed and a second shot exists, while the first,
        // about 1.2 s old, is still under timeToDestroy 1.5; by 1.9 s the first is gone.
        Run(0.7f);
        Assert.Equal(2, Projectiles().Length);
        Run(0.6f);
        Assert.DoesNotContain(first, Host.objects);

        // Moving the player 25 units away should give the agent its speed of 5 back.
        player.position = new Vector3(30, 0, 0);
        Run(0.1f);
        Assert.Equal(5, enemy.GetComponent<NavMeshAgent>().speed);
    }
}
