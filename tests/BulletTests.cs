/*
 * Checks bullets through the engine host: one test fires a gun at a character, then fires again
 * with a shield added to the shooter. The other test turns a single bullet off and on repeatedly
 * and bounds its speed each time. Each test builds its own scene with Scene.Load and advances time
 * with Host.Wait before asserting. Health is read as a private field by name through Build.Get.
 */
using Lorvevo;
using UnityEngine;
using Xunit;

public class BulletTests
{
    [Fact]
    public void AShotBulletDamagesWhatItHitsButNeverItsShooter()
    {
        GameObject shooter = null;
        GameObject target = null;
        GameObject shield = null;
        Scene.Load(() =>
        {
            shooter = Build.Character("Shooter", null, Vector3.zero, 12);
            Build.Senses(shooter, 0, 0, 0, Scene.BulletPrefab(1 << 12));
            target = Build.Character("Target", null, new Vector3(0f, 0f, 10f), 12);
            // The shield is a body-part box parented to the shooter, 3 units along z between it
            // and the target. It stays off until the second shot.
            shield = Build.Box("Shield", shooter.transform, new Vector3(0f, 1.5f, 3f), Vector3.one, 12).gameObject;
            shield.AddComponent<cBodyPartHealth>();
            shield.SetActive(false);
        });
        Host.Wait(0.5f);

        shooter.GetComponent<cGun>().Shoot();
        Host.Wait(1f);
        // One shot takes the target from 100 to 90, and the bullet object is gone afterwards.
        Assert.Equal(90f, Build.Get(target.GetComponent<cHealth>(), "health"));
        Assert.Empty(Object.FindObjectsOfType<cBullet>());

        shield.SetActive(true);
        shooter.GetComponent<cGun>().Shoot();
        Host.Wait(1f);
        Assert.Equal(100f, Build.Get(shooter.GetComponent<cHealth>(), "health"));
        // The target staying at 90 shows the second bullet never reached it. The shooter's own
        // health staying at 100 shows a hit on its own part costs it nothing.
        Assert.Equal(90f, Build.Get(target.GetComponent<cHealth>(), "health"));
        Assert.Empty(Object.FindObjectsOfType<cBullet>());
    }

    [Fact]
    public void APooledBulletKeepsItsSpeedWithinTheVariationOverReuse()
    {
        GameObject bullet = null;
        Scene.Load(() => bullet = Build.Bullet(null, 0));
        // Init runs once. Each later SetActive(true) must leave a speed within 18.9 to 21.1, so a
        // thousand reuses must not drift or compound it.
        bullet.GetComponent<cBullet>().Init(bullet.transform, 10f, true);

        for (int i = 0; i < 1000; i++)
        {
            bullet.SetActive(false);
            bullet.SetActive(true);
            float speed = bullet.GetComponent<Rigidbody>().velocity.magnitude;
            Assert.InRange(speed, 18.9f, 21.1f);
        }
    }
}
