/*
 * Guard companion that keeps a set offset from the leading player, shoots at targets its cognition
 * sees and faces away from the leader. Clicks published by the game manager select a guard. Once
 * selected, a guard is moved onto one of three rings around the leader. After it arrives, its new
 * position becomes the offset it keeps while following.
 */
using UnityEngine;
using UnityEngine.AI;
public class cGuardCtrl : cNpcCtrl
{
    [SerializeField]
    protected float followDistance = 5f;
    [SerializeField]
    protected cPlayerCtrl leader;
    [SerializeField]
    float guardDistance = 3f;
    Vector3 guardPos = Vector3.zero;
    Vector3 offset = Vector3.zero;
    bool isSelected = false;

    protected override void Awake()
    {
        base.Awake();
        if (leader == null)
        {
            leader = GameObject.FindGameObjectWithTag("Player")?.GetComponent<cPlayerCtrl>();
        }
    }

    protected override void Start()
    {
        // The starting offset is the guard's placement relative to the leader in the scene.
        offset = (transform.position - leader.transform.position);

    }

    protected override void OnEnable()
    {
        gameManager.onSelectionInput.AddListener(OnSelectCommand);
        gameManager.onMoveSelectedInput.AddListener(OnMoveCommand);
    }

    protected override void OnDisable()
    {
        gameManager.onSelectionInput.RemoveListener(OnSelectCommand);
        gameManager.onMoveSelectedInput.RemoveListener(OnMoveCommand);
    }

    protected override void Update()
    {
        if (!IsAlive)
        {
            return;
        }
        base.Update();
        strafe = cognition.TargetVisible;


        //Cognition

        if (cognition.TargetVisible)
        {
            AimAndShoot(cognition.Target.transform);
        }
        else
        {
            AimAndShoot(null);
        }

        // Points from the leader to the guard, so the guard looks outward.
        RotateTowardsDir(transform.position - (leader.transform.position));

        // A follow destination is set only while the guard is still, so it does not re-path every
        // frame while the leader walks.
        if (leader.IsMoving && !IsMoving)
        {
            agent.SetDestination((leader.transform.position + offset));
        }

    }

    void OnMoveCommand( Vector3 dest)
    {
        Vector3 sub = (dest - leader.transform.position);
        float distance = sub.magnitude;
        // Picks the smallest ring that covers the clicked distance. With rings of 2, 4 and 6, a
        // click 3 units from the leader lands on ring 4, and one 10 units away lands on ring 6.
        float ring = gameManager.guardRing1;
        if (distance <= gameManager.guardRing1)
        {
            ring = gameManager.guardRing1;
        }
        else if (distance <= gameManager.guardRing2)
        {
            ring = gameManager.guardRing2;
        }
        else
        {
            ring = gameManager.guardRing3;
        }

        dest = leader.transform.position + ring *sub.normalized;
        // Every guard receives the event, but only the selected one moves.
        if (isSelected)
        {
            agent.SetDestination(dest);
        }
    }

    void OnSelectCommand( GameObject obj)
    {
        // Selecting any other object deselects this guard.
        isSelected = (obj == this.gameObject);
    }

    protected override void onArrival()
    {
        offset = (transform.position - leader.transform.position);
        Debug.Log(offset); 
    }

    void UpdateGuardingPosition()
    {
        Vector3 offsetRotated = Quaternion.Euler(0f, 360f * Random.Range(0f, 1f), 0f) * (Vector3.forward * guardDistance);
        guardPos = leader.transform.position + offsetRotated;
        agent.SetDestination(guardPos);
    }
}
