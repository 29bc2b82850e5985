// The Level1 scene as its Unity scene file holds it; art is blank placeholders.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Level1
{
    // loads the scene and runs its first frame
    public static void Load()
    {
        // LoadScene calls this builder, so it must be set before the call.
        SceneManager.builder = Build;
        // Ends the running scene first, removing every object and pending timer, so each load
        // starts from new objects.
        SceneManager.LoadScene("Level1");
        // Awake, OnEnable and Start run only inside a Host step, so this first 0.1 s frame sets
        // the controllers' static instances before any command runs.
        Host.Step(0.1f);
    }

    /// <summary>
    /// Each new GameObject joins Host.scene at once, in creation order, which is the order of Awake
    /// calls and of the list command.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null)
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y, 0);
        g.transform.parent = parent?.transform;
        return g;
    }

    // kept outside the running scene, as a prefab asset
    static GameObject Prefab(GameObject g)
    {
        // Taken out of Host.scene with every child but not destroyed, so Find, the frame loop and
        // EndScene skip it while Instantiate can still clone it.
        Host.scene.Remove(g);
        foreach (Transform child in g.transform)
            Prefab(child.gameObject);
        return g;
    }

    static GameObject Panel(string name, float y, bool active)
    {
        GameObject panel = Make(name);
        panel.AddComponent<RectTransform>().anchoredPosition.y = y;
        panel.SetActive(active);
        return panel;
    }

    static void Build(string sceneName)
    {
        // Tagged MainCamera so Camera.main finds it.
        Make("Main Camera", 0, 0, "MainCamera").AddComponent<Camera>().gameObject.AddComponent<CameraControl>();

        // Level1 unlocked, Level2 and Level3 locked, lives and counters 0; the entries go into
        // GameData's own list.
        Make("DataController").AddComponent<DataController>().data = new GameData
        {
            isFirstBoot = true,
            levelData = { new LevelData { levelName = "Level1", isUnlocked = true }, new LevelData { levelName = "Level2" }, new LevelData { levelName = "Level3" } }
        };

        Make("AudioController").AddComponent<AudioController>().sfxCrateBreaking = new AudioClip { name = "CrateBreaking" };
        SFXController sfx = Make("SFXController").AddComponent<SFXController>();
        sfx.sfxExplosion = Prefab(Make("Explosion"));
        sfx.sfxExplosionSound = new AudioClip { name = "ExplosionSound" };
        // Stays in the scene until the loop has parented the fragments to it, then becomes a
        // prefab.
        sfx.sfxTileBreaking = Make("TileBreaking");
        for (int i = 1; i <= 2; i++)
        {
            // Fragments sit at x -0.5 and 0.5 around a parent at 0, so a clone at x 5 places them
            // at 4.5 and 5.5.
            FragmentController fragment = Make("Fragment" + i, i - 1.5f, 0, "Untagged", sfx.sfxTileBreaking).AddComponent<FragmentController>();
            fragment.gameObject.AddComponent<Rigidbody2D>();
            // The forces are (-100, 300) and (100, 300); Rigidbody2D.AddForce here scales by 0.02,
            // turning (-100, 300) into the velocity (-2, 6) that a test checks.
            fragment.jumpForce = new Vector3((i - 1.5f) * 200, 300, 0);
            fragment.destroyDelay = 1.5f;
        }
        Prefab(sfx.sfxTileBreaking);

        // PrintHud tells full hearts by reference, so a heart counts as full only while it holds
        // this very object.
        Sprite fullHealth = new Sprite { name = "FullHeart" };
        Image Heart(int i)
        {
            Image heart = Make("Heart" + i).AddComponent<Image>();
            heart.sprite = fullHealth;
            return heart;
        }

        GameController game = Make("GameController").AddComponent<GameController>();
        game.restartDelay = 2;
        // With these values one coin scores 10, three crates 300, a big coin 50 and an enemy 25,
        // as the tests expect.
        game.CollOneValue = 10;
        game.CollTwoValue = 100;
        game.bigCoinValue = 50;
        game.enemyValue = 25;
        game.gameData = new GameData();
        game.bigCoin = Prefab(Make("BigCoin", 0, 0, "BigCoin"));
        game.bigCoinBoss = Prefab(Make("BigCoinBoss", 0, 0, "BigCoin"));
        game.enemySpawner = Make("EnemySpawner", 60, 2);
        game.enemySpawner.SetActive(false);
        game.vanishingTile1 = Make("VanishingTile1", 70, 1);
        game.vanishingTile2 = Make("VanishingTile2", 70, 2);
        game.vanishingTile3 = Make("VanishingTile3", 70, 3);
        game.ui = new UI
        {
            txtCollOneCount = Make("CoinText").AddComponent<Text>(),
            txtCollTwoCount = Make("CrateText").AddComponent<Text>(),
            txtScore = Make("ScoreText").AddComponent<Text>(),
            health1 = Heart(1), health2 = Heart(2), health3 = Heart(3), health4 = Heart(4), health5 = Heart(5),
            fullHealth = fullHealth,
            emptyHealth = new Sprite { name = "EmptyHeart" },
            panelMobileUi = Panel("MobileUI", 0, true),
            panelPause = Panel("PausePanel", -610, true),
            panelGameOver = Panel("GameOverPanel", 0, false),
            levelCompleteMenu = Panel("LevelCompletePanel", 0, false)
        };

        GameObject player = Make("Player", 0, 1, "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        player.AddComponent<Collider2D>();
        player.AddComponent<PlayerController>();
        // Tagged PlayerFeet; a test expects only this child, not the Player itself, to kill an
        // enemy through its head.
        Make("Feet", 0, 0.5f, "PlayerFeet", player).AddComponent<Collider2D>();
        Make("Head", 0, 1.5f, "Untagged", player).AddComponent<HeadController>().gameObject.AddComponent<Collider2D>();

        GameObject enemy = Make("Enemy1", 10, 1, "Enemy");
        enemy.AddComponent<Collider2D>();
        GameObject enemyHead = Make("Enemy1Head", 10, 1.5f, "Untagged", enemy);
        enemyHead.AddComponent<Collider2D>();
        // its [SerializeField] field
        typeof(EnemyHeadController).GetField("enemy", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(enemyHead.AddComponent<EnemyHeadController>(), enemy);
        // The Crate1 argument is made first, so the parent precedes its Breakable child in scene
        // order.
        Make("Crate1Breakable", 5, 4, "Breakable", Make("Crate1", 5, 4)).AddComponent<Collider2D>();
        Make("Boss", 50, 2, "Boss1").AddComponent<Collider2D>();

        Make("Garbage", 0, -20).AddComponent<GarbageController>().gameObject.AddComponent<Collider2D>();
        Make("Coin", 3, 1, "Coin").AddComponent<Collider2D>();
        Make("Bullet", 4, 1, "Bullet").AddComponent<Collider2D>();
    }
}
