using UnityEngine;
using UnityEngine.AI;
public class cEnemyCotroller : cNpcCtrl
{
    [SerializeField]
    protected float attackDistance = 20f;

    float curentTime = 0f;

    protected override void Update()
    {
        if (!IsAlive)
        {
            return;
        }
        base.Update();
        // Strafe while the target is seen, so the agent keeps still and RotateTowardsTarget sets
        // the facing.
        strafe = cognition.TargetVisible;

        if (cognition.TargetVisible)
        {
            Move();
            AimAndShoot(cognition.Target.transform);
            RotateTowardsTarget(cognition.Target.transform);
        }
        else
        {
            AimAndShoot(null);
        }
    }

    void Move ( )
    {
        // The enemy re-paths at most once per second, not every frame.
        if (Time.time - curentTime > 1f)
        {
            curentTime = Time.time;
            agent.SetDestination(FindAttackPos());
        }
    }

    Vector3 FindAttackPos()
    {
        NavMeshHit result;
        // The offset is 0 to 1 on X and Z times attackDistance. For example, 0.5 and 0.3 with 20
        // give 10 and 6, then snap to the NavMesh within 4 units; with no NavMesh there the enemy
        // stays where it is.
        if (!NavMesh.SamplePosition(cognition.LastTargetPosition + new Vector3(Random.Range(0f, 1f), 0f, Random.Range(0f, 1f)) * attackDistance , out result, 4f, NavMesh.AllAreas))
        {
            return transform.position;
        }
        return result.position;
    }


}
