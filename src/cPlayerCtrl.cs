/*
 * Player character driven by game manager clicks. Navigation clicks set the agent destination.
 * Repair stops the agent, plays the repair animation for the given time, then adds a point to the
 * score. While repairing, the base per-frame update and move commands are skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cPlayerCtrl : cCharCtrl
{
    bool isRepairing = false;

    protected override void OnEnable()
    {
        gameManager.onNavigationInput.AddListener(OnMoveCommand);
        gameManager.onSelectionInput.AddListener(OnSelectCommand);
    }

    protected override void OnDisable()
    {
        gameManager.onNavigationInput.RemoveListener(OnMoveCommand);
        gameManager.onSelectionInput.RemoveListener(OnSelectCommand);
    }

    protected override void Update()
    {
        if (!isRepairing)
        {
            base.Update();
        }
        
    }

    void OnMoveCommand( Vector3 dest)
    {
        if (IsAlive && !isRepairing) {
            agent.SetDestination(dest);
        }
    }

    void OnSelectCommand( GameObject obj)
    {
        
    }

    protected override void onArrival()
    {
        // Hides the move cursor once the destination is reached.
        gameManager.ToggleMoveCursur(false, this.agent.transform.position);
    }

    public void Repair(float t)
    {
        StartCoroutine(_Repair(t));
    }

    IEnumerator _Repair(float t)
    {
        isRepairing = true;
        // Setting the destination to the current position before stopping keeps the agent from
        // resuming its old path when isStopped is cleared.
        if (agent.isActiveAndEnabled)
        {
            agent.SetDestination(this.transform.position);

        }
        agent.isStopped = true;
        animator.SetBool("repairing", true);
        animator.SetTrigger("repairTrig");
        animator.applyRootMotion = true;

        yield return new WaitForSeconds(t);
        if (agent.isActiveAndEnabled)
        {
            agent.isStopped = false;
        }
        
        isRepairing = false;
        animator.SetBool("repairing", false);
        animator.applyRootMotion = false;

        gameManager.AddScore();


    }

}
