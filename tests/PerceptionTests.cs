/*
 * Checks what an agent's cognition perceives: sight of characters on the watched layer with walls
 * on the obstacle layer, targeting through a child collider, hearing of a playing AudioSource, and
 * covers settling. Watcher builds an agent whose senses take masks of those two layers. Each case
 * builds its scene with Scene.Load, waits briefly, then reads the cognition's properties.
 */
using System.Linq;
using Lorvevo;
using UnityEngine;
using Xunit;

public class PerceptionTests
{
    /// <summary>
    /// Layer numbers; the senses take them as masks, 1 &lt;&lt; layer.
    /// </summary>
    const int Watched = 12;
    const int Obstacle = 9;

    static cAgentCognition Watcher()
    {
        GameObject watcher = Build.Character("Watcher", null, Vector3.zero, 0);
        Build.Senses(watcher, 1 << Watched, 1 << Obstacle, 0, null);
        return watcher.GetComponent<cAgentCognition>();
    }

    /// <summary>
    /// A target 10 ahead is seen. A wall hides it. A target at -10, behind the watcher, is not
    /// seen. A dead target with health 0 is not seen.
    /// </summary>
    [Theory]
    [InlineData(10f, false, false, true)]
    [InlineData(10f, true, false, false)]
    [InlineData(-10f, false, false, false)]
    [InlineData(10f, false, true, false)]
    public void AnAgentSeesALivingCharacterInFrontUnlessAWallHidesIt(float z, bool wall, bool dead, bool seen)
    {
        cAgentCognition cognition = null;
        GameObject target = null;
        Scene.Load(() =>
        {
            cognition = Watcher();
            target = Build.Character("Target", null, new Vector3(0f, 0f, z), Watched);
            Build.Set(target.GetComponent<cHealth>(), "health", dead ? 0f : 100f);
            // The wall is 4 by 4 by 0.5 at z 5 and is built in every case, but it is active only
            // when wall is true.
            Build.Box("Wall", null, new Vector3(0f, 1f, 5f), new Vector3(4f, 4f, 0.5f), Obstacle).gameObject.SetActive(wall);
        });
        Host.Wait(0.3f);

        Assert.Equal(seen, cognition.TargetVisible);
        Assert.Equal(seen ? target : null, cognition.Target);
        // When the target is seen, the aim target is its Chest child.
        Assert.Equal(seen ? target.transform.Find("Chest").gameObject : null, cognition.AimTarget);
    }

    [Fact]
    public void AnAgentTargetsTheCharacterOfAChildColliderWithoutAChestBoneAndTellsWhetherItFacesTheAgent()
    {
        cAgentCognition cognition = null;
        GameObject target = null;
        Scene.Load(() =>
        {
            cognition = Watcher();
            // The target is a plain object without a Chest child. Only its Body box is on the
            // watched layer, so the agent must find the character from that child.
            target = Build.Object("Target", null, new Vector3(0f, 0f, 10f), Watched);
            target.AddComponent<Animator>();
            target.AddComponent<cHealth>();
            target.AddComponent<CharExposedInfo>();
            Build.Object("Head", target.transform, new Vector3(0f, 1.7f, 10f));
            Build.Box("Body", target.transform, new Vector3(0f, 1f, 10f), new Vector3(0.8f, 2f, 0.8f), Watched);
        });
        Host.Wait(0.3f);

        Assert.Equal(target, cognition.Target);
        // With no chest bone there is no aim target, yet the target, its position and the alert
        // are all set.
        Assert.Null(cognition.AimTarget);
        Assert.Equal(target.transform.position, cognition.LastTargetPosition);
        Assert.True(cognition.IsAlerted);
        // Unrotated, the target looks along +z, away from the agent. Turned 180 degrees, it faces
        // the agent. The property is read live, with no wait between.
        Assert.False(cognition.CanTargetSeeMe);
        target.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        Assert.True(cognition.CanTargetSeeMe);
    }

    /// <summary>
    /// A loud sound behind the agent alerts it without targeting. A 0.1 sound behind it goes
    /// unheard. A loud sound in front both alerts and targets.
    /// </summary>
    [Theory]
    [InlineData(1f, -2f, true, false)]
    [InlineData(0.1f, -2f, false, false)]
    [InlineData(1f, 2f, true, true)]
    public void ALoudCharacterAlertsAListeningAgentAndIsItsTargetOnlyInView(float amplitude, float z, bool alerted, bool targeted)
    {
        cAgentCognition cognition = null;
        GameObject noisy = null;
        Scene.Load(() =>
        {
            cognition = Watcher();
            noisy = Build.Character("Noisy", null, new Vector3(0f, 0f, z), Watched);
            // The clip is one second long, mono, with 44100 samples all at the given amplitude,
            // and it plays from a child of the noisy character.
            AudioClip clip = AudioClip.Create("steps", 44100, 1, 44100, false);
            clip.SetData(Enumerable.Repeat(amplitude, 44100).ToArray(), 0);
            AudioSource voice = Build.Object("Voice", noisy.transform, Vector3.zero).AddComponent<AudioSource>();
            voice.clip = clip;
            voice.Play();
        });
        Host.Wait(0.3f);

        Assert.Equal(alerted, cognition.IsAlerted);
        // An alert records the noise's position. Without one, the last position stays at
        // Vector3.zero.
        Assert.Equal(alerted ? new Vector3(0f, 0f, z) : Vector3.zero, cognition.LastTargetPosition);
        Assert.Equal(targeted ? noisy : null, cognition.Target);
    }

    [Theory]
    [InlineData(0.3f, 0f)]
    [InlineData(2f, 2f)]
    public void ACoverSnapsOntoTheGroundOnlyWhenItIsNear(float height, float settled)
    {
        cCover cover = null;
        Scene.Load(() => cover = Build.Object("Cover", null, new Vector3(1f, height, 1f)).AddComponent<cCover>());
        Host.Wait(0.02f);

        Assert.Equal(new Vector3(1f, settled, 1f), cover.transform.position);
    }
}
