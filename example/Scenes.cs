using Lorvevo;
using Lorvevo.Library;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The game's two scenes in build order, built in code as their scene files would hold them:
/// 0 the main menu, 1 the level.
/// </summary>
public static class Scenes
{
    public const int Ground = 8;
    public const int Obstacle = 9;
    public const int Cover = 10;
    public const int Player = 11;
    public const int Guards = 12;
    public const int Enemies = 13;

    public static void Menu()
    {
        Camera();
        new GameObject("Menu").AddComponent<cSceneManager>();
    }

    public static void Level()
    {
        // Made first, so that its clicks cast through the camera as the player last saw it.
        GameObject manager = new GameObject("GameManager");
        GameObject lore = Inactive("Lore");
        GameObject characterPanel = Inactive("CharacterPanel");
        GameObject winPanel = Inactive("WinPanel");
        GameObject losePanel = Inactive("LosePanel");
        winPanel.AddComponent<cDisableInputsWhileActive>();
        losePanel.AddComponent<cDisableInputsWhileActive>();
        GameObject moveCursor = Inactive("MoveCursor");
        GameObject selectCursor = Inactive("SelectCursor");

        Build.Box("Ground", null, new Vector3(0f, -0.5f, 0f), new Vector3(200f, 1f, 200f), Ground);
        BoxCollider wall = Build.Box("Wall", null, new Vector3(-8f, 1f, -6f), new Vector3(4f, 2f, 1f), Obstacle);
        Build.Object("Cover", wall.transform, new Vector3(-8f, 0.3f, -5.2f), Cover).AddComponent<cCover>();

        GameObject player = Build.Character("Player", null, Vector3.zero, Player);
        player.tag = "Player";
        player.GetComponent<NavMeshAgent>().stoppingDistance = 0.2f;
        cPlayerCtrl playerCtrl = player.AddComponent<cPlayerCtrl>();

        GameObject prefabs = Inactive("Prefabs");
        GameObject bullet = Build.Bullet(prefabs.transform, (1 << Player) | (1 << Guards) | (1 << Enemies) | (1 << Obstacle));
        GameObject enemy = Build.Character("Enemy", prefabs.transform, Vector3.zero, Enemies);
        Build.Senses(enemy, (1 << Player) | (1 << Guards), 1 << Obstacle, 1 << Cover, bullet);
        enemy.AddComponent<cEnemyCotroller>();

        foreach ((string name, float x) in new[] { ("Guard1", -2f), ("Guard2", 2f) })
        {
            GameObject guard = Build.Character(name, null, new Vector3(x, 0f, 2f), Guards);
            Build.Senses(guard, 1 << Enemies, 1 << Obstacle, 1 << Cover, bullet);
            guard.AddComponent<cGuardCtrl>();
        }

        GameObject spawner = Build.Object("EnemySpawner", null, new Vector3(25f, 0f, 25f));
        cEnemySpawner enemySpawner = spawner.AddComponent<cEnemySpawner>();
        Build.Set(enemySpawner, "enemyPrefab", enemy);
        Build.Set(enemySpawner, "maxCount", 3);
        spawner.SetActive(false);
        BoxCollider ambush = Build.Box("AmbushZone", null, new Vector3(15f, 1f, 0f), new Vector3(4f, 2f, 4f), 0, true);
        cTriggerOnPlayerReach trigger = ambush.gameObject.AddComponent<cTriggerOnPlayerReach>();
        Build.Set(trigger, "objectsToEnable", new[] { spawner });
        Build.Set(trigger, "objectsToDisable", new GameObject[0]);
        Build.Set(trigger, "delay", 1f);
        Build.Box("RepairTarget", null, new Vector3(0f, 1f, -12f), new Vector3(2f, 2f, 2f), 0, true).gameObject.AddComponent<cTargetDest>();

        GameObject cameraObject = Camera();
        cameraObject.AddComponent<cCamCtrl>();
        cameraObject.AddComponent<cCamCtrlTopDown>();

        cGameManager gameManager = manager.AddComponent<cGameManager>();
        Build.Set(gameManager, "player", playerCtrl);
        Build.Set(gameManager, "cam", cameraObject.GetComponent<Camera>());
        Build.Set(gameManager, "moveCursor", moveCursor);
        Build.Set(gameManager, "selectCursor", selectCursor);
        Build.Set(gameManager, "selectionLayer", (LayerMask)(1 << Guards));
        Build.Set(gameManager, "navigationLayer", (LayerMask)(1 << Ground));
        Build.Set(gameManager, "targetScore", 1);
        Build.Set(gameManager, "winPanel", winPanel);
        Build.Set(gameManager, "losePanel", losePanel);
        manager.AddComponent<cSceneManager>();
        cTutorialManager tutorial = manager.AddComponent<cTutorialManager>();
        Build.Set(tutorial, "lore", lore);
        Build.Set(tutorial, "characterPanel", characterPanel);
    }

    static GameObject Camera()
    {
        GameObject cameraObject = Build.Object("Main Camera", null, new Vector3(0f, 8f, 6f));
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        cameraObject.transform.LookAt(Vector3.zero);
        return cameraObject;
    }

    /// <summary>A panel or cursor: a plain object, its art a blank placeholder, hidden at start.</summary>
    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }
}
