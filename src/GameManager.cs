/*
 * Static game state: the selected mode, pack and level, editor settings, the active board, and two
 * catalogs built from JSON text assets under Resources. InitLevel and InitHint each build a mode →
 * pack → level tree (ModeData.packDic, PackData.levelDic) keyed by the ids in each asset's
 * levelInfo. Hint lookups read the hint tree, while mode queries, star totals and next-level
 * navigation read only the level tree. InitLevel must run before those queries, or they see an
 * empty catalog and return null or 0.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class GameManager
{
    public static Constant.GameMode gameMode = Constant.GameMode.CLASSIC;

    public static PackData selectingPack = new PackData();
    public static LevelData selectingLevel = new LevelData();

    static Dictionary<int, ModeData> allLevel = new Dictionary<int, ModeData>();
    static Dictionary<int, ModeData> allHint = new Dictionary<int, ModeData>();
    public static EditorMode editorMode = new EditorMode();
    /// <summary>
    /// StarInBoard.Start reparents itself under this board whenever it is not null.
    /// </summary>
    public static MachineBoard board;

    /// <summary>
    /// Rebuilds the level catalog from every TextAsset under Resources/Datas. Clearing first lets a
    /// repeat call start from empty instead of throwing on keys that are already present.
    /// </summary>
    public static void InitLevel()
    {
        allLevel.Clear();
        string directoryPath = "Datas";

        Object[] assets = Resources.LoadAll(directoryPath, typeof(TextAsset));

        foreach (Object obj in assets)
        {
            TextAsset asset = (TextAsset)obj;
            LevelData levelData = JsonConvert.DeserializeObject<LevelData>(asset.text);

            // Mode and pack nodes are created on first sight, so a pack node is only made right
            // before a level is added to it.
            if (!allLevel.ContainsKey(levelData.levelInfo.mode))
            {
                allLevel.Add(levelData.levelInfo.mode, new ModeData());
            }

            ModeData modeData = allLevel[levelData.levelInfo.mode];
            modeData.mode = levelData.levelInfo.mode;

            if (!modeData.packDic.ContainsKey(levelData.levelInfo.pack))
            {
                modeData.packDic.Add(levelData.levelInfo.pack, new PackData());
            }

            PackData packData = modeData.packDic[levelData.levelInfo.pack];
            packData.mode = levelData.levelInfo.mode;
            packData.pack = levelData.levelInfo.pack;

            // Add throws if two assets share the same mode, pack and level, and loading stops at
            // that asset.
            packData.levelDic.Add(levelData.levelInfo.level, levelData);
        }
    }

    /// <summary>
    /// Builds the same tree as InitLevel, but from Resources/Hints into allHint, so hints are found
    /// by the same mode, pack and level keys as playable levels.
    /// </summary>
    public static void InitHint()
    {
        allHint.Clear();
        string directoryPath = "Hints";

        Object[] assets = Resources.LoadAll(directoryPath, typeof(TextAsset));

        foreach (Object obj in assets)
        {
            TextAsset asset = (TextAsset)obj;
            LevelData levelData = JsonConvert.DeserializeObject<LevelData>(asset.text);

            if (!allHint.ContainsKey(levelData.levelInfo.mode))
            {
                allHint.Add(levelData.levelInfo.mode, new ModeData());
            }

            ModeData modeData = allHint[levelData.levelInfo.mode];
            modeData.mode = levelData.levelInfo.mode;

            if (!modeData.packDic.ContainsKey(levelData.levelInfo.pack))
            {
                modeData.packDic.Add(levelData.levelInfo.pack, new PackData());
            }

            PackData packData = modeData.packDic[levelData.levelInfo.pack];
            packData.mode = levelData.levelInfo.mode;
            packData.pack = levelData.levelInfo.pack;

            packData.levelDic.Add(levelData.levelInfo.level, levelData);
        }
    }

    /// <summary>
    /// Walks mode, then pack, then level through the hint tree; a missing step at any point gives
    /// null.
    /// </summary>
    public static LevelData GetHintData(LevelData.LevelInfo levelInfo)
    {
        if (allHint.ContainsKey(levelInfo.mode))
        {
            ModeData modeData = allHint[levelInfo.mode];
            PackData packData = modeData.GetPackData(levelInfo.pack);
            if (packData != null)
            {
                return packData.GetLevelData(levelInfo.level);
            }
        }

        return null;
    }

    public static ModeData GetModeData(int mode)
    {
        if (allLevel.ContainsKey(mode))
        {
            return allLevel[mode];
        }

        return null;
    }

    /// <summary>
    /// Sums the collected stars over every pack of every mode in the level tree; hints are never
    /// counted.
    /// </summary>
    public static int GetNumStarCollected()
    {
        int total = 0;

        foreach (ModeData mode in allLevel.Values)
        {
            foreach (PackData pack in mode.packDic.Values)
            {
                total += pack.GetNumStarCollected();
            }
        }

        return total;
    }

    /// <summary>
    /// Each level is worth 3 stars, so for example two packs of 10 levels give 60.
    /// </summary>
    public static int GetTotalStar()
    {
        int total = 0;

        foreach (ModeData mode in allLevel.Values)
        {
            foreach (PackData pack in mode.packDic.Values)
            {
                total += pack.GetTotalStar();
            }
        }

        return total;
    }

    /// <summary>
    /// Takes level+1 in the same pack, or failing that, the lowest-numbered level of pack+1. For
    /// example, pack 2 with levels 1–20 returns pack 3's first level after level 20. A gap in level
    /// numbers jumps to the next pack, and a gap in pack numbers gives null.
    /// </summary>
    public static LevelData GetNextLevel(LevelData currentLevel)
    {
        ModeData modeData = GetModeData(currentLevel.levelInfo.mode);

        if (modeData != null)
        {
            PackData packData = modeData.GetPackData(currentLevel.levelInfo.pack);

            if (packData != null)
            {
                LevelData nextLevel = packData.GetLevelData(currentLevel.levelInfo.level + 1);
                if (nextLevel != null)
                {
                    return nextLevel;
                }
                else
                {
                    PackData nextPackData = modeData.GetPackData(currentLevel.levelInfo.pack + 1);
                    if (nextPackData != null)
                    {
                        nextLevel = nextPackData.GetFirstLevel();
                        if (nextLevel != null)
                        {
                            return nextLevel;
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the level it unlocked, or null with nothing unlocked at the end of the mode.
    /// </summary>
    public static LevelData UnlockNextLevel(LevelData currentLevel)
    {
        LevelData nextLevel = GetNextLevel(currentLevel);
        if (nextLevel != null)
        {
            nextLevel.Unlock();
        }

        return nextLevel;
    }
}
