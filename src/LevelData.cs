/*
 * Serializable per-level record: unlock state, stars and that level's own counts and score.
 */
using System;

[Serializable]
public class LevelData
{
    public string levelName;
    public bool isUnlocked;
    public int starsAwarded;

    // level specific stats
    public int collOneCount_level;
    public int collTwoCount_level;
    public int gameScore_level;
}
