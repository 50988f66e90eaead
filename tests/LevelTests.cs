/*
 * Plays the full game through the host's command strings: moves and clicks at ground points, keys
 * held for a duration, button methods pressed on named objects, and waits. Scene.Level starts from
 * the menu and dismisses the lore. The click-blocking test dismisses it itself instead. Checks
 * find objects by name, compare positions within a tolerance and read private fields by name
 * through Build.Get.
 */
using Lorvevo;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    [Fact]
    public void ARightClickWalksThePlayerThereUnderTheMoveCursor()
    {
        Scene.Level();
        Scene.Run("move 5 -5");
        // The move cursor appears at the clicked point at once, within the default 0.05 tolerance.
        // It is gone once the player has arrived.
        Scene.Near(new Vector3(5f, 0f, -5f), Scene.Find("MoveCursor").position);

        Scene.Run("wait 3");
        Scene.Near(new Vector3(5f, 0f, -5f), Scene.Find("Player").position, 0.25f);
        Assert.Null(Scene.Find("MoveCursor"));
    }

    [Fact]
    public void ALeftClickSelectsAGuardAndSendsOnlyItToTheNearestRing()
    {
        Scene.Level();
        // The left click at (-2, 0, 2) lands on Guard1, which then becomes the select cursor's
        // parent.
        Scene.Run("click -2 2");
        Transform guard = Scene.Find("Guard1");
        Assert.Equal(guard, Scene.Find("SelectCursor").parent);

        Scene.Run("click 0 -3", "wait 3");
        // Clicking (0, 0, -3) sends the guard to (0, 0, -4), a ring point rather than the clicked
        // one, and the cursor travels with it.
        Scene.Near(new Vector3(0f, 0f, -4f), guard.position);
        Scene.Near(new Vector3(0f, 0f, -4f), Scene.Find("SelectCursor").position);
        // Tolerance 0 demands that Guard2 did not move from (2, 0, 2) at all.
        Scene.Near(new Vector3(2f, 0f, 2f), Scene.Find("Guard2").position, 0f);
    }

    [Fact]
    public void TheGuardsFollowTheWalkingPlayerKeepingTheirOffsets()
    {
        Scene.Level();
        Scene.Run("move 0 -9", "wait 4");
        Vector3 player = Scene.Find("Player").position;
        // After 4 s of walking, each guard keeps its start offset from the player, (-2, 0, 2) and
        // (2, 0, 2), within 1.5 units.
        Scene.Near(player + new Vector3(-2f, 0f, 2f), Scene.Find("Guard1").position, 1.5f);
        Scene.Near(player + new Vector3(2f, 0f, 2f), Scene.Find("Guard2").position, 1.5f);
    }

    [Fact]
    public void TheCameraFollowsThePlayerFromAboveAndTurnsAroundItWhileAKeyIsHeld()
    {
        Scene.Level();
        Scene.Run("move 4 0", "wait 3");
        Transform camera = Scene.Find("Main Camera");
        // With the player at (4, 0, 0), the camera sits at offset (0, 8, 6), so at (4, 8, 6). It
        // looks at the player within 1 degree.
        Scene.Near(new Vector3(4f, 8f, 6f), camera.position, 0.3f);
        Assert.True(Vector3.Angle(camera.forward, Scene.Find("Player").position - camera.position) < 1f);

        Scene.Run("key Alpha1 0.2", "wait 2");
        // Holding Alpha1 for 0.2 s turns the offset (0, 8, 6) by 50 degrees about the vertical
        // through the player. Holding Alpha2 just as long brings the camera back to (4, 8, 6).
        Scene.Near(new Vector3(4f, 0f, 0f) + Quaternion.AngleAxis(50f, Vector3.up) * new Vector3(0f, 8f, 6f), camera.position, 0.3f);
        Scene.Run("key Alpha2 0.2", "wait 2");
        Scene.Near(new Vector3(4f, 8f, 6f), camera.position, 0.3f);
    }

    [Fact]
    public void TheLoreTheCharacterPanelAndTheEndPanelsBlockClicksWhileShown()
    {
        // This test starts from the menu without Scene.Level, so the lore is still shown when it
        // first moves.
        Host.Start();
        Scene.Run("press Menu GotoLevel1", "wait 0.1");
        Assert.NotNull(Scene.Find("Lore"));
        var tutorial = Scene.Find("GameManager").GetComponent<cTutorialManager>();
        GameObject winPanel = (GameObject)Build.Get(Scene.Find("GameManager").GetComponent<cGameManager>(), "winPanel");
        float x = 0f;
        // Each call moves to a point 2 further along x: 2, 4, 6 and so on. Every call therefore
        // asks for a real move, and it reports whether the player covered more than 1 unit in 1 s.
        bool Obeys()
        {
            Vector3 before = Scene.Find("Player").position;
            Scene.Run($"move {x += 2f} 0", "wait 1");
            return Vector3.Distance(before, Scene.Find("Player").position) > 1f;
        }

        Assert.False(Obeys());
        tutorial.DeactivateLore();
        Assert.True(Obeys());
        tutorial.ActivateCharPanel();
        Assert.False(Obeys());
        tutorial.DeactivateCharPanel();
        Assert.True(Obeys());
        // The win panel is shown by SetActive alone, so only its being active is what blocks the
        // click.
        winPanel.SetActive(true);
        Assert.False(Obeys());
        winPanel.SetActive(false);
        Assert.True(Obeys());
    }

    [Fact]
    public void TheAmbushWakesTheSpawnerAfterItsDelayAndItSpawnsMaxCount()
    {
        Scene.Level();
        Scene.Run("move 15 0", "wait 4");
        // The spawner is absent after 4 s and present after 5 s, which brackets the ambush delay.
        Assert.Null(Scene.Find("EnemySpawner"));
        Scene.Run("wait 1");
        var spawner = Scene.Find("EnemySpawner").GetComponent<cEnemySpawner>();

        Scene.Run("wait 20");
        // Twenty more seconds yield exactly 3 enemies, the max count. The spawnInterval field,
        // read by name, must be above 2.
        Assert.Equal(3, Object.FindObjectsOfType<cEnemyCotroller>().Length);
        Assert.True((float)Build.Get(spawner, "spawnInterval") > 2f);
    }

    [Fact]
    public void RepairingTheTargetStopsThePlayerThenScoresOnceAndWins()
    {
        Scene.Level();
        // Walking to (0, 0, -12) for 3.5 s reaches the repair target, and the player's Animator
        // turns on repairing.
        Scene.Run("move 0 -12", "wait 3.5");
        Transform player = Scene.Find("Player");
        Vector3 reached = player.position;
        Assert.True(player.GetComponent<Animator>().GetBool("repairing"));

        Scene.Run("wait 4");
        // The player holds its position while repairing. The win panel appears between 4 and 6 s
        // later, time stops, and a score of exactly 1 shows it scored once.
        Assert.Equal(reached, player.position);
        Assert.Null(Scene.Find("WinPanel"));
        Scene.Run("wait 2");
        Assert.NotNull(Scene.Find("WinPanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, Build.Get(Scene.Find("GameManager").GetComponent<cGameManager>(), "currentScore"));
    }

    [Fact]
    public void ThePlayersDeathShowsTheLosePanelAndStopsTime()
    {
        Scene.Level();
        Transform player = Scene.Find("Player");
        // The player sends itself 100 damage through the same DealDamage message that hits use,
        // and that is enough to kill it.
        player.gameObject.SendMessage("DealDamage", new HitInfo { sender = player, receiver = player, damageValue = 100f });
        Scene.Run("wait 0.1");

        Assert.NotNull(Scene.Find("LosePanel"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TheSceneButtonsLoadRestartPauseAndKeepTheSceneAtTheLastOne()
    {
        Scene.Level();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Scene.Run("move 5 0", "wait 1", "press GameManager PauseGame", "wait 1");
        Transform player = Scene.Find("Player");
        Vector3 paused = player.position;
        Scene.Run("wait 1");
        // While paused, the player keeps its position through a further second.
        Assert.Equal(paused, player.position);

        Scene.Run("press GameManager RestartLevel", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        // Restart reloads the scene: the old player compares false as destroyed, and the new one
        // stands at the origin with time running again.
        Assert.False(player);
        player = Scene.Find("Player");
        Assert.Equal(Vector3.zero, player.position);

        Scene.Run("press GameManager GotoNextLevel", "wait 0.1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // On the last scene, GotoNextLevel keeps build index 1 and does not reload, so the player
        // found after the restart still exists.
        Assert.True(player);
        Scene.Run("press GameManager UnpauseGame");
    }
}
