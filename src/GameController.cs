using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;

public class GameController : MonoBehaviour
{
    public enum Item
    {
        CollectibleOne,
        CollectibleTwo,
        BigCoin,
        Enemy
    }

    public static GameController instance;
    public float restartDelay;
    public GameData gameData;

    // vanishing walls after boss
    public GameObject enemySpawner;
    public GameObject vanishingTile1;
    public GameObject vanishingTile2;
    public GameObject vanishingTile3;

    public UI ui;
    public GameObject bigCoin;
    public GameObject bigCoinBoss;

    public int CollOneValue;
    public int CollTwoValue;
    public int bigCoinValue;
    public int enemyValue;

    private string dataFilePath;
    private BinaryFormatter binaryFormatter;
    private bool isPaused;

    private void Awake()
    {
        // Only the first controller becomes instance and gets the save path; a later one keeps
        // running but never replaces it.
        if (instance == null)
        {
            instance = this;

            binaryFormatter = new BinaryFormatter();
            dataFilePath = Application.persistentDataPath + "/Dino_Game.dat";
        }
    }

    public void ActivateEnemySpawner()
    {
        enemySpawner.SetActive(true);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Data must be refreshed and copied before RefreshUI and the health update read it.
        DataController.instance.RefreshData();
        // load game data
        gameData = DataController.instance.data;

        RefreshUI();

        isPaused = false;

        // Runs before UpdateHealth so a new player starts with five full hearts shown.
        HandleFirstBoot();

        // update health in UI
        UpdateHealth();

        // Every load of this scene, including restarts after a death, wipes this level's progress
        // and takes its score back out of the totals.
        ResetLevelSpecificData();

        ui.panelPause.SetActive(false);


    }

    private void UpdateHealth()
    {
        // Hearts are only emptied, starting at health1; 5 lives refills all, while 0 or above 5
        // changes nothing. Example: 3 lives empties health1 and health2.
        if (gameData.lives == 5)
        {
            ui.health1.sprite = ui.fullHealth;
            ui.health2.sprite = ui.fullHealth;
            ui.health3.sprite = ui.fullHealth;
            ui.health4.sprite = ui.fullHealth;
            ui.health5.sprite = ui.fullHealth;
        }
        else if (gameData.lives == 4)
        {
            ui.health1.sprite = ui.emptyHealth;
        }
        else if (gameData.lives == 3)
        {
            ui.health1.sprite = ui.emptyHealth;
            ui.health2.sprite = ui.emptyHealth;
        }
        else if (gameData.lives == 2)
        {
            ui.health1.sprite = ui.emptyHealth;
            ui.health2.sprite = ui.emptyHealth;
            ui.health3.sprite = ui.emptyHealth;
        }
        else if (gameData.lives == 1)
        {
            ui.health1.sprite = ui.emptyHealth;
            ui.health2.sprite = ui.emptyHealth;
            ui.health3.sprite = ui.emptyHealth;
            ui.health4.sprite = ui.emptyHealth;
        }
    }

    // checks player lives
    private void CheckLives()
    {
        // Reaching 0 resets lives to 5 and saves first, so the game-over screen leaves a full
        // stock for the next run.
        gameData.lives--;

        if(gameData.lives == 0)
        {
            // no lives left
            // game over menu
            // reset lives to 5
            gameData.lives = 5;

            DataController.instance.SaveData(gameData);
            // Invoke looks methods up by name; renaming GameOver or RestartLevel breaks these
            // calls without a compile error.
            Invoke("GameOver", restartDelay);
        }
        else
        {
            // have lives left
            ResetLevelSpecificData();
            Invoke("RestartLevel", restartDelay);
        }
    }

    /// <summary>
    /// Saves at once, so the cleared level stats persist even if the game is closed now.
    /// </summary>
    private void ResetLevelSpecificData()
    {
        // reset level specific stats
        foreach (LevelData data in gameData.levelData)
        {
            if (data.levelName == SceneManager.GetActiveScene().name)
            {
                data.collTwoCount_level = 0;
                data.starsAwarded = 0;

                // Totals must be reduced before the level fields are zeroed. Example: score 120
                // with 30 from this level becomes 90.
                gameData.gameScore -= data.gameScore_level;
                data.gameScore_level = 0;
                gameData.collOneCount -= data.collOneCount_level;
                data.collOneCount_level = 0;
                break;
            }
        }

        // update ui elements
        ui.txtCollOneCount.text = "x " + gameData.collOneCount;
        ui.txtScore.text = "Score: " + gameData.gameScore;
        ui.txtCollTwoCount.text = "x " + 0;

        DataController.instance.SaveData(gameData);
    }

    private void GameOver()
    {
        ui.panelGameOver.SetActive(true);
    }

    // activate pause panel to overlay everything
    public void ShowPausePanel()
    {
        // Opening only while the mobile UI is visible stops a second open while the panel is
        // already up.
        if (ui.panelMobileUi.activeInHierarchy == true)
        {
            ui.panelMobileUi.SetActive(false);

            ui.panelPause.SetActive(true);

            // move panel downward till it is visible, then pause time
            ui.panelPause.gameObject.GetComponent<RectTransform>().DOAnchorPosY(0, 0.7f);

            // The 0.7 s slide runs in scaled time, so time is frozen only after it has finished.
            Invoke("SetPause", 1.1f);
        }
    }

    private void SetPause()
    {
        isPaused = true;
    }

    public void HidePausePanel()
    {
        // un - pause time
        isPaused = false;
        // Hiding within 1.1 s must cancel the pending pause, or the game would freeze after the
        // panel closes.
        CancelInvoke("SetPause");

        if (ui.panelMobileUi.activeInHierarchy == false)
        {
            ui.panelMobileUi.SetActive(true);

            ui.panelPause.SetActive(false);

            // hide the panel again and deactivate
            ui.panelPause.gameObject.GetComponent<RectTransform>().DOAnchorPosY(-610, 0.7f);
        }
    }

    // initializes gamedata for new player
    private void HandleFirstBoot()
    {
        // Level1 keeps its stored unlock flag. The cleared flag reaches disk through the save in
        // ResetLevelSpecificData, which Start calls next.
        if (gameData.isFirstBoot)
        {
            // lives,scores
            gameData.lives = 5;
            gameData.collOneCount = 0;
            gameData.collTwoCount = 0;
            gameData.gameScore = 0;

            gameData.isFirstBoot = false;

            // initialize level data
            foreach(LevelData data in gameData.levelData)
            {
                data.starsAwarded = 0;

                // keep only the first level unlocked
                if(data.levelName != "Level1")
                {
                    data.isUnlocked = false;
                }
            }
        }
    }

    private void Update()
    {
        // Set every frame; Update still runs at timeScale 0, which is what lets HidePausePanel
        // unfreeze the game.
        if(isPaused)
        {
            // pause game
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }

        // Escape wipes all progress and saves it immediately.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            ResetData();
        }
    }

    // update ui elements
    public void RefreshUI()
    {
        ui.txtCollOneCount.text = "x " + gameData.collOneCount;

        // Only the first entry matching the active scene is used; if none matches, the old text
        // stays.
        foreach (LevelData data in gameData.levelData)
        {
            if (data.levelName == SceneManager.GetActiveScene().name)
            {
                ui.txtCollTwoCount.text = "x " + data.collTwoCount_level;
                break;
            }
        }

        ui.txtScore.text = "Score: " + gameData.gameScore;
    }

    // dev mode
    private void ResetData()
    {
        
        gameData.collOneCount = 0;
        ui.txtCollOneCount.text = "x 0";

        gameData.collTwoCount = 0;
        ui.txtCollTwoCount.text = "x 0";

        gameData.gameScore = 0;
        ui.txtScore.text = "Score: 0";

        // loop through levels
        foreach (LevelData data in gameData.levelData)
        {
            data.starsAwarded = 0;
            data.collTwoCount_level = 0;
            data.gameScore_level = 0;
            data.collOneCount_level = 0;

            // lock all levels
            if (data.levelName != "Level1")
            {
                data.isUnlocked = false;
            }
        }

        // give lives
        gameData.lives = 5;
        // At 5 lives this refills every heart.
        UpdateHealth();

        DataController.instance.SaveData(gameData);
    }

    public void SetStarsAwarded(string levelName, int numOfStars)
    {
        // loop through levels
        foreach (LevelData data in gameData.levelData)
        {
            if (data.levelName == SceneManager.GetActiveScene().name)
            {
                data.starsAwarded = numOfStars;
                break;
            }
        }
    }

    public void UnlockLevel(string levelName)
    {
        // Unknown names change nothing; only the first match is unlocked.
        foreach(LevelData data in gameData.levelData)
        {
            if(data.levelName == levelName)
            {
                data.isUnlocked = true;
                break;
            }
        }
    }

    public int GetScore()
    {
        return gameData.gameScore;
    }

    // triggers when activated/scene loads
    private void OnEnable()
    {
        RefreshUI();
    }

    // triggers when exiting scene/game is closed
    private void OnDisable()
    {
        // quick save
        DataController.instance.SaveData(gameData);

        // when scene is exited, time is set to active
        Time.timeScale = 1;
    }

    // depending on player state: handle death etc.
    public void PlayerDied(GameObject player)
    {
        // dies from garbage: active item is just set to false

        // deactivate player
        player.SetActive(false);

        // check lives
        CheckLives();
    }

    public void PlayerDrowned(GameObject player)
    {
        // deactivate player
        player.SetActive(false);

        // check lives
        CheckLives();
    }

    public void PlayerDiedAnimation(GameObject player)
    {
        // get rigidbody
        Rigidbody2D rb = player.GetComponent<Rigidbody2D>();

        // apply upward force and rotation
        rb.AddForce(new Vector2(-150, 400));
        // Colliders are disabled below, so after this push and tilt the body falls out of the
        // level.
        player.transform.Rotate(new Vector3(0, 0, 45));

        // disable script
        player.GetComponent<PlayerController>().enabled = false;

        // deactivate colliders
        Collider2D[] cols = player.transform.GetComponents<Collider2D>();

        foreach(Collider2D col in cols)
        {
            col.enabled = false;
        }

        // disable visual effect from pickaxe head
        foreach(Transform child in player.transform)
        {
            // invisible
            child.gameObject.SetActive(false);
        }

        // deactivate camera tracking
        Camera.main.GetComponent<CameraControl>().enabled = false;

        // This clears current motion only; force added with AddForce is applied at the next
        // physics step, so the toss still happens.
        rb.velocity = Vector2.zero;

        // overwrite animation with collider effect
        StartCoroutine("PauseBeforeReload", player);

    }

    /// <summary>
    /// Waits one second of scaled time so the fall is seen before lives are checked.
    /// </summary>
    IEnumerator PauseBeforeReload(GameObject player)
    {
        yield return new WaitForSeconds(1f);
        PlayerDied(player);
    }
    private void RestartLevel()
    {
        // Reloading runs Start again, which clears this level's data once more.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    // method for updating UI and level specific stats(coins) and the game score
    public void UpdateCollOneCount()
    {
        // update count 

        // level specific stat
        foreach (LevelData data in gameData.levelData)
        {
            // Per-level stats change only if the active scene is listed in levelData; the total
            // always changes.
            if (data.levelName == SceneManager.GetActiveScene().name)
            {
                data.collOneCount_level++;
                break;
            }
        }

        // update BankData
        gameData.collOneCount++;
        ui.txtCollOneCount.text = "x " + gameData.collOneCount;

        UpdateGameScore(Item.CollectibleOne);
    }

    public void UpdateCollTwoCount()
    {

        // level specific stat
        int levelCount = 0;
        foreach (LevelData data in gameData.levelData)
        {
            if (data.levelName == SceneManager.GetActiveScene().name)
            {
                data.collTwoCount_level++;

                // update ui
                ui.txtCollTwoCount.text = "x " + data.collTwoCount_level;

                // Stays 0 when no entry matches the active scene, so the menu never opens then.
                levelCount = data.collTwoCount_level;
                break;
            }
        }

        // Score is added first; then only the pickup that brings the count to exactly 3 schedules
        // the menu, and later pickups do not.
        UpdateGameScore(Item.CollectibleTwo);

        // open level complete menu on collTwoCount == 3
        if (levelCount == 3)
        {
            // delay opening the menu to enjoy crate breaking animation for a second (call method after ## seconds)
            Invoke("ShowLevelCompleteMenu", 1f);
            
        }

    }

    // delay is only called here so that players can see the lignhtning bolt animation after defeating the boss
    public void ShowLevelCompleteMenu()
    {
        ui.panelMobileUi.SetActive(false);

        // open level complete menu
        ui.levelCompleteMenu.SetActive(true);

        // after lightning shows ** seconds pause the game
        Invoke("SetPause", 2.2f);
    }

    /// <summary>
    /// Items not listed add 0. The total and the level's share always get the same value, which
    /// ResetLevelSpecificData relies on to subtract it.
    /// </summary>
    public void UpdateGameScore(Item item)
    {
        int value = 0;
        switch (item)
        {
            case Item.BigCoin:
                value = bigCoinValue;
                break;
            case Item.CollectibleOne:
                value = CollOneValue;
                break;
            case Item.CollectibleTwo:
                value = CollTwoValue;
                break;
            case Item.Enemy:
                value = enemyValue;
                break;
            default:
                break;
        }

        // local count
        gameData.gameScore += value;

        // ui
        ui.txtScore.text = "Score: " + gameData.gameScore;

        // update level specific count as well
        foreach(LevelData data in this.gameData.levelData)
        {
            if(data.levelName == SceneManager.GetActiveScene().name)
            {
                data.gameScore_level += value;
                break;
            }
        }
    }

    // called from the BulletController script
    public void BulletHitEnemy(Transform enemy)
    {
        // add to score
        GameController.instance.UpdateGameScore(GameController.Item.Enemy);

        // effect + sound
        Vector3 pos = enemy.position;
        // The explosion and the dropped coin both use z = 20 instead of the enemy's depth.
        pos.z = 20;

        SFXController.instance.EnemyExplosion(pos);

        // drop big coin
        Instantiate(bigCoin, pos, Quaternion.identity);

        // destroy game object -> must not be part of folder
        Destroy(enemy.gameObject);
    }

    // specific for the boss level
    public void BulletKilledBoss(Transform enemy)
    {
        // deactivate enemy spawner so no regular enemies are spawned anymore
        enemySpawner.SetActive(false);

        // add to score
        GameController.instance.UpdateGameScore(GameController.Item.Enemy);

        // effect + sound
        Vector3 pos = enemy.position;
        // Same z = 20 placement as regular enemies; the gates open 5 s later through OpenGates.
        pos.z = 20;

        SFXController.instance.EnemyExplosion(pos);

        // drop big coin - booss specific 
        Instantiate(bigCoinBoss, pos, Quaternion.identity);

        // destroy game object -> must not be part of folder
        Destroy(enemy.gameObject);

        // activate tiles that vanish and allow access to the after game area
        Invoke("OpenGates", 5f);
    }

    // special method that unlocks access to the game destroying vanishing tiles
    private void OpenGates()
    {
        // destroy tile 1 + play effect
        SFXController.instance.EnemyExplosion(vanishingTile1.gameObject.transform.position);
        // Each effect position is read before its tile is destroyed.
        Destroy(vanishingTile1.gameObject);

        // destroy tile 2 + play effect
        SFXController.instance.EnemyExplosion(vanishingTile2.gameObject.transform.position);
        Destroy(vanishingTile2.gameObject);

        // destroy tile 3 + play effect
        SFXController.instance.EnemyExplosion(vanishingTile3.gameObject.transform.position);
        Destroy(vanishingTile3.gameObject);

        
    }

    /// <summary>
    /// Untagging first matters because Destroy takes effect only after the frame; until then tag
    /// checks such as GarbageController's see it as Untagged and leave it alone.
    /// </summary>
    public void StompEnemy(GameObject enemy)
    {
        // ignore this object later 
        enemy.tag = "Untagged";

        // destroy this object
        Destroy(enemy);

        // add to score
        GameController.instance.UpdateGameScore(GameController.Item.Enemy);

    }
}
