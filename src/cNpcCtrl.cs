/*
 * Adds perception, aiming and a gun to the character base. Subclasses call AimAndShoot every frame
 * to blend the aim pose in or out and fire once it is nearly complete. They turn the body with the
 * two rotate helpers.
 */
using UnityEngine;
using RootMotion.FinalIK;

public class cNpcCtrl : cCharCtrl
{
    [SerializeField]
    protected Lorvevo.cAgentCognition cognition;
    [SerializeField]
    protected cGun gun;
    [SerializeField]
    protected AimIK aimIK;

    public Lorvevo.cAgentCognition Cognition { get => cognition; }

    protected override void Awake()
    {
        base.Awake();
        if (cognition == null)
        {
            cognition = GetComponent<Lorvevo.cAgentCognition>();
        }
        if (aimIK == null)
        {
            aimIK = GetComponent<AimIK>();
        }
        if (gun == null)
        {
            gun = GetComponent<cGun>();
        }
    }

    protected override void Start()
    {
    }

    protected void AimAndShoot(Transform target)
    {
        // The weight moves at 2 per second, toward 1 with a target and toward 0 without. Starting
        // from 0, it takes about 0.43 seconds to pass 0.85 and start firing.
        aimIK.solver.IKPositionWeight = Mathf.Clamp01(aimIK.solver.IKPositionWeight + (target != null ? 2f : -2f) * Time.deltaTime);
        aimIK.solver.target = cognition.Target?.transform;
        if (aimIK.solver.IKPositionWeight > 0.85f)
        {
            gun.Shoot();
        }
    }

    protected void RotateTowardsTarget(Transform target)
    {
        Vector3 relativePos = target.position - transform.position;
        relativePos.y = 0f; // Target on the same level => angle = 0
        // Slerp clamps its factor to 1. With the default 120, the body snaps to face the target
        // whenever a frame takes longer than about 8 ms.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(relativePos, Vector3.up), Time.deltaTime * angularSpeed);

    }

    protected void RotateTowardsDir(Vector3 dir)
    {
        dir.y = 0f; // Target on the same level => angle = 0
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir, Vector3.up), Time.deltaTime * angularSpeed);
    }

    /// <summary>
    /// Also disables IK, perception and the gun, so a dead NPC stops aiming and firing.
    /// </summary>
    public override void Death()
    {
        base.Death();
        aimIK.enabled = false;
        cognition.enabled = false;
        gun.enabled = false;
    }
}
