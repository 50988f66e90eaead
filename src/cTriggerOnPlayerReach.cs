/*
 * When the player enters this trigger, it waits for a delay, then switches one set of objects on
 * and another off, once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cTriggerOnPlayerReach : MonoBehaviour
{

    [SerializeField]
    cPlayerCtrl player;
    [SerializeField]
    GameObject[] objectsToEnable;
    [SerializeField]
    GameObject[] objectsToDisable;
    [SerializeField]
    float delay;
    bool used;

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
        // Each entering collider starts its own delayed check, and the player test runs after the
        // wait. The used flag makes a player who enters twice within the delay still apply the
        // change once.
        StartCoroutine(_Trigger(other));
        
    }

    IEnumerator _Trigger(Collider other)
    {
        yield return new WaitForSeconds(delay);

        if (other.gameObject == player.gameObject && !used)
        {
            foreach (GameObject go in objectsToEnable)
            {
                go.SetActive(true);
            }
            foreach (GameObject go in objectsToDisable)
            {
                go.SetActive(false);
            }
            used = true;
        }
    }
}
