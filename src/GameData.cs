/*
 * Serializable save record; levelData starts empty, so Level1's collection initializer adds into
 * it.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GameData
{
    public int lives;
    public int collOneCount;
    public int collTwoCount;
    public int gameScore;
    public bool isFirstBoot;

    public List<LevelData> levelData = new List<LevelData>();
}
