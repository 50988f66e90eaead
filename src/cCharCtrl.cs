/*
 * Shared base for characters moved by a NavMeshAgent. Awake fills any unassigned references from
 * the same object or the scene. Each frame a living character checks for arrival and drives
 * animator parameters from the agent's velocity. Subclasses hook in through the virtual methods,
 * chiefly onArrival. Death plays a death animation once and disables navigation.
 */
using UnityEngine;
using UnityEngine.AI;

public class cCharCtrl : MonoBehaviour
{
    public bool IsMoving
    {
        get
        {
            // The 0.1 units per second threshold treats tiny leftover agent drift as standing
            // still.
            return agent.velocity.magnitude > 0.1f;
        }
    }
    public bool IsAlive
    {
        get
        {
            // A missing health component counts as dead, which also stops Update.
            if (!health)
            {
                return false;
            }

            return health.IsAlive;
        }
    }

    [Header ("Globals")]
    [SerializeField]
    protected cGameManager gameManager;
    [SerializeField]
    protected Animator animator;
    [SerializeField]
    protected NavMeshAgent agent;
    [Header("Anim")]
    [SerializeField]
    protected bool strafe = true;
    [SerializeField] 
    protected bool crouch = true;
    [SerializeField]
    protected bool aim = true;
    [SerializeField]
    protected int weapon;
    [SerializeField]
    protected float angularSpeed = 120f;
    [Header("")]
    [SerializeField]
    protected Lorvevo.cHealth health;
    
    bool alreadyDead = false;
   



    protected virtual void Awake()
    {
        Debug.Log("here");
        if (agent == null)
        {
            agent = GetComponent<NavMeshAgent>();
        }

        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }

        if (gameManager == null)
        {
            gameManager = FindObjectOfType<cGameManager>();
        }
        if (health == null)
        {
            health = GetComponent<Lorvevo.cHealth>();
        }
    }

    protected virtual void Start()
    {
        
    }

    protected virtual void Update()
    {
        if (!IsAlive)
        {
            return;
        }
        UpdateAgent();
        UpdateAnimator();
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {   
    }

    protected virtual void UpdateAnimator()
    {
        // Converts the agent's world velocity into local space, so x is sideways and z is forward.
        // For example, at speed 3.5 moving straight ahead at full speed, velZ is 2 and Forward is
        // 1.
        Vector3 velocity = transform.worldToLocalMatrix * agent.velocity;
        animator.SetInteger("weapon", weapon);
        animator.SetBool("crouch", crouch);
        animator.SetBool("aim", aim);
        animator.SetFloat("velX", 2f * velocity.x / agent.speed);
        animator.SetFloat("velZ", 2f * velocity.z / agent.speed);
        // Atan2 gives the signed heading of the movement relative to facing, in radians.
        animator.SetFloat("Turn", Mathf.Atan2(velocity.x, velocity.z));
        animator.SetFloat("Forward", velocity.z / agent.speed);

        // While strafing, the agent does not rotate itself, and facing is left to subclass code.
        agent.angularSpeed = strafe ? 0f : angularSpeed;
    }

    protected virtual void UpdateAgent()
    {
        // hasPath keeps onArrival from firing when the agent has no path. It is called on every
        // frame in which both conditions hold.
        if (agent.remainingDistance <= agent.stoppingDistance && agent.hasPath)
        {
            onArrival();        
        }
    }

    protected virtual void onArrival()
    {
    }

    public virtual void Death()
    {
        // The flag makes repeated calls do nothing.
        if (!alreadyDead)
        {
            alreadyDead = true;
            // Integer Random.Range excludes the upper bound, so deathAnim is one of 0 to 5.
            animator.SetInteger("deathAnim", Random.Range(0, 6));
            animator.SetBool("dead", true);
            animator.SetTrigger("deathTrig");
            agent.enabled = false;
            GetComponent<CapsuleCollider>().radius = 0.25f;
            GetComponent<CapsuleCollider>().height = 0.1f;
            animator.applyRootMotion = true;
        }
    }

    
}
