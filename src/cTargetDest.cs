using UnityEngine;

public class cTargetDest : MonoBehaviour
{
    [SerializeField]
    float TimeToRepair = 5f;
    [SerializeField]
    cPlayerCtrl player;

    bool reached = false;
    private void Awake()
    {
        if (player == null)
        {
            player = FindObjectOfType<cPlayerCtrl>();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // Each target starts only one repair, and only for the player.
        if (!reached)
        {
            if (other.gameObject == player.gameObject)
            {
                reached = true;
                player.Repair(TimeToRepair);
            }
        }
        
    }


}
