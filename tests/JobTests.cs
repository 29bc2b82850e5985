/*
 * Drives Level1 through Commands and checks the printed HUD, the object list and the save file.
 * xUnit builds a new JobTests for each test, so each gets its own temporary save folder, a fresh
 * console capture and a rebuilt scene. Run clears the capture before each command, so assertions
 * see only the last command's output. Data reads GameController's live data, while Saved reloads
 * the file into DataController. Timing comes from wait, in frames of 0.1 s.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// the game's jobs and their rules, run through the start's commands on Level1
public class JobTests
{
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        // Set before Load, so DataController's Awake in the first frame builds its file path in
        // this test's own folder.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Console.SetOut(output);
        // Load ends the previous test's scene; destroyed controllers compare equal to null, so
        // each new one's Awake takes the static instance again.
        Level1.Load();
    }

    static GameData Data => GameController.instance.gameData;

    // what the last command printed
    string Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            output.GetStringBuilder().Clear();
            Commands.Run(command);
        }
        return output.ToString();
    }

    static GameData Saved()
    {
        DataController.instance.RefreshData();
        return DataController.instance.data;
    }

    [Fact]
    public void StartLevel_FirstBootThenSavedGame()
    {
        string text = Run("levels");
        Assert.Contains("lives 5\nLevel1: unlocked True, stars 0, coins 0, crates 0, score 0\nLevel2: unlocked False", text);
        Assert.Contains("coins x 0 | crates x 0 | Score: 0 | hearts FFFFF | panels MobileUI |", text);
        Data.collOneCount = 7;
        Data.gameScore = 300;
        Data.lives = 4;
        // Coin, crate and stars are expected to be lost on reload, while the values set on Data
        // stay: 7 coins, 300 points and four lives showing as EFFFF.
        Run("coin", "crate", "stars 2");
        Level1.Load();
        text = Run("levels");
        Assert.Contains("lives 4\nLevel1: unlocked True, stars 0, coins 0, crates 0, score 0", text);
        Assert.Contains("coins x 7 | crates x 0 | Score: 300 | hearts EFFFF", text);
    }

    [Fact]
    public void CollectCoin()
    {
        Assert.Contains("coins x 1 | crates x 0 | Score: 10 |", Run("coin"));
        Assert.Contains("coins 1, crates 0, score 10", Run("levels"));
    }

    [Fact]
    public void ThirdCrate_CompletesLevel()
    {
        // Three crates at 100 each give 300; the level-complete panel is expected within the next
        // 2 s, and timeScale 0 half a second later.
        Assert.Contains("crates x 3 | Score: 300 | hearts FFFFF | panels MobileUI |", Run("crate", "crate", "wait 1.5", "crate", "wait 0.8"));
        Assert.Contains("panels LevelCompletePanel | timeScale 1", Run("wait 2"));
        Assert.Contains("timeScale 0", Run("wait 0.5"));
    }

    [Fact]
    public void ScoreItem()
    {
        Assert.Contains("score 50", Run("bigcoin", "score"));
        Assert.Contains("coins 0, crates 0, score 50", Run("levels"));
    }

    [Fact]
    public void ShootEnemy()
    {
        Assert.StartsWith("sound ExplosionSound at (10, 1, 20)", Run("shoot Enemy1"));
        string scene = Run("list");
        Assert.Contains("Explosion [Untagged] at (10, 1, 20)\nBigCoin [BigCoin] at (10, 1, 20)\ncoins x 0 | crates x 0 | Score: 25", scene);
        Assert.DoesNotContain("Enemy1 ", scene);
    }

    [Fact]
    public void KillBoss_OpensGates()
    {
        Assert.Contains("EnemySpawner", Run("spawner", "list"));
        // After 4.8 s the boss and spawner are expected gone while a vanishing tile remains; one
        // frame later each tile is expected replaced by an explosion.
        string scene = Run("boss", "wait 4.8", "list");
        Assert.Contains("VanishingTile3", scene);
        Assert.Contains("BigCoinBoss [BigCoin] at (50, 2, 20)\ncoins x 0 | crates x 0 | Score: 25", scene);
        Assert.DoesNotContain("\nBoss [", scene);
        Assert.DoesNotContain("EnemySpawner", scene);
        scene = Run("wait 0.1", "list");
        Assert.Contains("(70, 1, 0)\nExplosion [Untagged] at (70, 2, 0)\nExplosion [Untagged] at (70, 3, 0)", scene);
        Assert.DoesNotContain("VanishingTile", scene);
    }

    [Fact]
    public void StompEnemy_OnlyWithFeet()
    {
        // The Player's own collider on the enemy's head leaves the enemy alive; only the
        // PlayerFeet child is expected to kill it, for 25 points.
        Assert.Contains("Enemy1 [Enemy]", Run("touch Enemy1Head Player", "list"));
        string scene = Run("touch Enemy1Head Feet", "list");
        Assert.DoesNotContain("Enemy1 [Enemy]", scene);
        Assert.Contains("Score: 25", scene);
    }

    [Fact]
    public void DiedAnimation_LoseLife_Restart_ThenGameOver()
    {
        // With two lives a hit is expected to cost a life and the level's coin, then respawn the
        // player; at one life, Garbage is expected to open GameOverPanel and reset lives to 5.
        Data.lives = 2;
        string scene = Run("coin", "hit", "wait 0.8", "list");
        Assert.Contains("disabled CameraControl", scene);
        Assert.Contains("Player [Player] at (0, 1, 0) turned 45 velocity (-3, 8) disabled Collider2D Collider2D PlayerController\nEnemy1 ", scene);
        string text = Run("wait 0.1", "levels");
        Assert.Contains("lives 1", text);
        Assert.Contains("coins x 0 | crates x 0 | Score: 0 | hearts FFFFF", text);
        Assert.Contains("Player [Player]", Run("wait 2", "list"));
        Assert.Contains("hearts EEEEF | panels MobileUI GameOverPanel", Run("touch Garbage Player", "wait 2.1"));
        Assert.Contains("lives 5", Run("levels"));
    }

    [Fact]
    public void Garbage_KeepsTaggedObjects()
    {
        // Objects with these tags are expected to survive Garbage, while the Bullet is removed.
        string[] kept = { "Coin", "Enemy1", "Boss", "Enemy1Head" };
        foreach (string name in kept.Append("Bullet"))
            Run("touch Garbage " + name);
        string scene = Run("list");
        Assert.DoesNotContain("Bullet [", scene);
        Assert.All(kept, name => Assert.Contains(name + " [", scene));
    }

    [Fact]
    public void Head_BreaksOnlyBreakableTiles()
    {
        // The head is expected to stop the upward velocity, ignore the coin and break the
        // Breakable crate into fragments at x 4.5 and 5.5 that vanish after 1.5 s.
        GameObject.Find("Player").GetComponent<Rigidbody2D>().velocity = new Vector2(1, 5);
        Assert.Contains("sound CrateBreaking at (4.5, 4, 0)\nsound CrateBreaking at (5.5, 4, 0)", Run("touch Head Coin", "touch Head Crate1Breakable"));
        string scene = Run("wait 0.1", "list");
        Assert.Contains("Player [Player] at (0, 1, 0) velocity (0, 0)", scene);
        Assert.Contains("Coin [Coin]", scene);
        Assert.Contains("Fragment1 [Untagged] at (4.5, 4, 0) velocity (-2, 6)", scene);
        Assert.DoesNotContain("Crate1", scene);
        Assert.DoesNotContain("Fragment", Run("wait 1.4", "list"));
    }

    [Fact]
    public void PauseAndResume_OnlyFromMobileUi()
    {
        RectTransform panel = GameController.instance.ui.panelPause.GetComponent<RectTransform>();
        // Pause plus 0.9 s makes ten frames: the panel has reached y 0, but timeScale drops to 0
        // only one frame later.
        Assert.Contains("panels PausePanel | timeScale 1", Run("pause", "wait 0.9"));
        Assert.Equal(0, panel.anchoredPosition.y);
        Assert.Contains("panels PausePanel | timeScale 0", Run("wait 0.1"));
        Assert.Contains("panels MobileUI | timeScale 1", Run("resume", "wait 0.7"));
        Assert.Equal(-610, panel.anchoredPosition.y);
        Assert.Contains("panels MobileUI | timeScale 1", Run("pause", "resume", "wait 1.2"));
        // With MobileUI hidden, pause is expected to show no panel.
        GameObject.Find("MobileUI").SetActive(false);
        Assert.Contains("panels  | timeScale 1", Run("pause", "wait 1.2"));
    }

    [Fact]
    public void Escape_ResetsSavedGame()
    {
        Data.lives = 2;
        Level1.Load();
        // Esc is expected to write new-player data to the file, undoing the lives, stars and
        // unlock set earlier.
        Assert.Contains("coins x 0 | crates x 0 | Score: 0 | hearts FFFFF", Run("coin", "crate", "unlock Level3", "stars 3", "esc"));
        GameData saved = Saved();
        Assert.Equal((5, 0, 0, false), (saved.lives, saved.gameScore, saved.levelData[0].starsAwarded, saved.levelData[2].isUnlocked));
    }

    [Fact]
    public void StarsAndUnlock_Kept()
    {
        Run("stars 3", "unlock Level3");
        // EndScene sends OnDisable to every object; the stars are expected in the file right after
        // it.
        Host.EndScene();
        Assert.Equal(3, Saved().levelData[0].starsAwarded);
        Level1.Load();
        Assert.Contains("Level3: unlocked True", Run("levels"));
    }
}
