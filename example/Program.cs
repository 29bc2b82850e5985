// The start of Dino Game: Unity's part, on the stand-in in stubs/ (see README.md).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Load runs the first frame, so GameController.instance and its UI exist before the HUD is first
// printed.
Level1.Load();
Commands.PrintHud();
string line;
// Stops at end of input or at quit, with any surrounding spaces.
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
    Commands.Run(line);
// Sends OnDisable to each object still in the scene before exit.
Host.EndScene();

public static class Commands
{
    // one command; then frames of 0.1 s run and the HUD is printed
    public static void Run(string line)
    {
        // Three empty strings pad the words, so words[1] and words[2] always exist; a missing
        // number then fails to parse with a FormatException.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Concat(new[] { "", "", "" }).ToArray();
        GameController game = GameController.instance;
        // Every command that does not return early advances one 0.1 s frame, except wait, which
        // sets its own count.
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "": return;
                // Seconds become rounded 0.1 s frames: wait 1.5 gives 15 frames, and each frame
                // moves game time by 0.1 times Time.timeScale.
                case "wait": frames = (int)Math.Round(float.Parse(words[1]) * 10); break;
                case "coin": game.UpdateCollOneCount(); break;
                case "crate": game.UpdateCollTwoCount(); break;
                case "bigcoin": game.UpdateGameScore(GameController.Item.BigCoin); break;
                case "score": Console.WriteLine("score " + game.GetScore()); break;
                case "shoot": game.BulletHitEnemy(Find(words[1]).transform); break;
                case "boss": game.BulletKilledBoss(Find("Boss").transform); break;
                case "spawner": game.ActivateEnemySpawner(); break;
                // Calls OnTriggerEnter2D on each behaviour of the first object, passing the second
                // object's first Collider2D, which is null if it has none.
                case "touch": Find(words[1]).SendMessage("OnTriggerEnter2D", Find(words[2]).GetComponent<Collider2D>()); break;
                case "hit": game.PlayerDiedAnimation(Find("Player")); break;
                case "drown": game.PlayerDrowned(Find("Player")); break;
                case "pause": game.ShowPausePanel(); break;
                case "resume": game.HidePausePanel(); break;
                // Input.GetKeyDown sees the key in the frame this command runs, and Step clears it
                // at the end of that frame.
                case "esc": Host.pressed.Add(KeyCode.Escape); break;
                case "stars": game.SetStarsAwarded(SceneManager.GetActiveScene().name, int.Parse(words[1])); break;
                case "unlock": game.UnlockLevel(words[1]); break;
                case "list": PrintObjects(); break;
                case "levels": PrintLevels(game.gameData); break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    return;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException)
        {
            // Only unknown names and unparsable numbers land here; no frame runs and no HUD is
            // printed.
            Console.WriteLine(e.Message);
            return;
        }
        for (int i = 0; i < frames; i++)
            Host.Step(0.1f);
        PrintHud();
    }

    /// <summary>
    /// GameObject.Find sees only objects active in the hierarchy, so hidden or removed ones also
    /// give this error.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object named " + name);

    // the HUD as the player sees it
    public static void PrintHud()
    {
        UI ui = GameController.instance.ui;
        // A heart shows F only if its sprite is the very full-heart object, e.g. EFFFF when only
        // the first holds another sprite.
        var hearts = new[] { ui.health1, ui.health2, ui.health3, ui.health4, ui.health5 }.Select(h => h.sprite == ui.fullHealth ? "F" : "E");
        // Active panels in this fixed order; when none is active the line reads "panels  |".
        var panels = new[] { ui.panelMobileUi, ui.panelPause, ui.panelGameOver, ui.levelCompleteMenu }.Where(p => p.activeInHierarchy).Select(p => p.name);
        Console.WriteLine($"coins {ui.txtCollOneCount.text} | crates {ui.txtCollTwoCount.text} | {ui.txtScore.text} | hearts {string.Concat(hearts)}"
            + $" | panels {string.Join(" ", panels)} | timeScale {Time.timeScale}");
    }

    static void PrintObjects()
    {
        // Active objects in scene order; rotation, velocity and disabled behaviours are printed
        // only when present.
        foreach (GameObject g in Host.scene.Where(g => g.activeInHierarchy))
        {
            Rigidbody2D rb = g.GetComponent<Rigidbody2D>();
            var disabled = g.GetComponents<Behaviour>().Where(b => !b.enabled).Select(b => b.GetType().Name);
            Console.WriteLine($"{g.name} [{g.tag}] at {g.transform.position}"
                + (g.transform.eulerAngles.z != 0 ? $" turned {g.transform.eulerAngles.z}" : "")
                + (rb != null ? $" velocity {rb.velocity}" : "")
                + (disabled.Any() ? " disabled " + string.Join(" ", disabled) : ""));
        }
    }

    static void PrintLevels(GameData data)
    {
        Console.WriteLine("lives " + data.lives);
        foreach (LevelData level in data.levelData)
            Console.WriteLine($"{level.levelName}: unlocked {level.isUnlocked}, stars {level.starsAwarded}, coins {level.collOneCount_level},"
                + $" crates {level.collTwoCount_level}, score {level.gameScore_level}");
    }
}
