/*
 * Drives a character's death through DealDamage messages sent to a body-part child. Three hits
 * leave the character alive but alert its cognition toward the sender's position for a limited
 * time. A fourth hit kills the character: its NavMeshAgent turns off and the Animator gets the
 * dead flag. Further hits no longer reach the cognition.
 */
using Lorvevo;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class HealthTests
{
    [Fact]
    public void HitsOnABodyPartKillTheCharacterAndAlertItTowardTheAttacker()
    {
        GameObject character = null;
        GameObject body = null;
        GameObject attacker = null;
        Scene.Load(() =>
        {
            character = Build.Character("Victim", null, Vector3.zero, 0);
            // The cognition's eye field is set by name to the Head child while the scene is built,
            // before the scene wakes.
            Build.Set(character.AddComponent<cAgentCognition>(), "eye", new Eye { transform = character.transform.Find("Head") });
            character.AddComponent<cCharCtrl>();
            body = Build.Object("Body", character.transform, Vector3.up);
            body.AddComponent<cBodyPartHealth>();
            attacker = Build.Object("Attacker", null, new Vector3(5f, 0f, 0f));
        });
        Host.Wait(0.1f);
        var cognition = character.GetComponent<cAgentCognition>();
        var hit = new HitInfo { sender = attacker.transform, receiver = body.transform, damageValue = 30f };

        // Three 30-point hits remove 90 health and the character lives. The fourth hit below,
        // reaching 120, kills it.
        for (int i = 0; i < 3; i++)
        {
            body.SendMessage("DealDamage", hit);
        }
        Assert.True(character.GetComponent<cCharCtrl>().IsAlive);
        Assert.True(cognition.IsAlerted);
        // The alert points at the sender's position, (5, 0, 0).
        Assert.Equal(attacker.transform.position, cognition.LastTargetPosition);
        // The alert lasts the cooldown of 10 s.
        Host.Wait(9.8f);
        Assert.True(cognition.IsAlerted);
        // The waits of 9.8 s and then 0.4 s straddle the 10 s mark, bounding the cooldown from
        // both sides.
        Host.Wait(0.4f);
        Assert.False(cognition.IsAlerted);

        body.SendMessage("DealDamage", hit);
        Assert.False(character.GetComponent<cCharCtrl>().IsAlive);
        Assert.False(character.GetComponent<NavMeshAgent>().enabled);
        Assert.True(character.GetComponent<Animator>().GetBool("dead"));

        // A hit after death changes nothing: the cognition is not alerted anew.
        attacker.transform.position = new Vector3(-5f, 0f, 0f);
        body.SendMessage("DealDamage", hit);
        // The attacker was moved first, so any fresh alert would show (-5, 0, 0). The old (5, 0,
        // 0) proves none came.
        Assert.Equal(new Vector3(5f, 0f, 0f), cognition.LastTargetPosition);
    }
}
