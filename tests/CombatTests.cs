/*
 * Runs two combat scenarios. In the first, a hand-built enemy whose bullets hit layer 12 finds,
 * faces, aims at and kills a target. In the second, the full level's guards kill a spawned enemy.
 * Time advances through Scene.Run commands. Afterwards the test reads positions, the AimIK weight
 * and the enabled flags of components.
 */
using Lorvevo;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class CombatTests
{
    [Fact]
    public void AnEnemyThatSeesACharacterMovesTurnsAimsAndShootsItDead()
    {
        GameObject enemy = null;
        GameObject target = null;
        Scene.Load(() =>
        {
            enemy = Build.Character("Enemy", null, Vector3.zero, 13);
            // The mask 1 << 12 covers the target, built with 12, but not the enemy, which is built
            // with 13.
            Build.Senses(enemy, 1 << 12, 0, 0, Scene.BulletPrefab(1 << 12));
            enemy.AddComponent<cEnemyCotroller>();
            target = Build.Character("Target", null, new Vector3(5f, 0f, 10f), 12);
            target.AddComponent<cCharCtrl>();
        });
        Scene.Run("wait 1.2");
        var cognition = enemy.GetComponent<cAgentCognition>();
        Vector3 toTarget = target.transform.position - enemy.transform.position;
        Assert.Equal(target, cognition.Target);
        // Within 1.2 s the enemy must have left the origin. It must also have turned to within 1
        // degree of the target on the horizontal plane, since the y of toTarget is dropped.
        Assert.NotEqual(Vector3.zero, enemy.transform.position);
        Assert.True(Vector3.Angle(enemy.transform.forward, new Vector3(toTarget.x, 0f, toTarget.z)) < 1f);
        Assert.True(enemy.GetComponent<AimIK>().solver.IKPositionWeight > 0.85f);

        Scene.Run("wait 2");
        Assert.False(target.GetComponent<cCharCtrl>().IsAlive);
        // Once the target is dead, the cognition drops it as its target.
        Assert.Null(cognition.Target);
    }

    [Fact]
    public void TheGuardsShootASpawnedEnemyDeadAndItsSensesAndWeaponGoOff()
    {
        Scene.Level();
        // Walking the player to (15, 0, 0) sets off the ambush. Ten seconds cover the spawner's
        // delay, one spawn and the guards' kill.
        Scene.Run("move 15 0", "wait 10");
        var enemy = Object.FindObjectOfType<cEnemyCotroller>();

        Assert.False(enemy.IsAlive);
        Assert.True(enemy.GetComponent<Animator>().GetBool("dead"));
        Assert.False(enemy.GetComponent<NavMeshAgent>().enabled);
        Assert.False(enemy.GetComponent<cAgentCognition>().enabled);
        Assert.False(enemy.GetComponent<cGun>().enabled);
        Assert.False(enemy.GetComponent<AimIK>().enabled);
    }
}
