/*
 * One pack of levels keyed by level number. It answers ordering, completion and star-count queries
 * over those levels. It also decides whether the pack is unlocked by comparing the player's total
 * collected stars with two thirds of the stars in the earlier packs of the same mode.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PackData
{
    public int mode;
    public int pack;
    public Dictionary<int, LevelData> levelDic = new Dictionary<int, LevelData>();

    public void Init()
    {

    }

    /// <summary>
    /// True only when levelInfo names this pack's mode and pack and carries its lowest level
    /// number.
    /// </summary>
    public bool IsFirstLevelInPack(LevelData.LevelInfo levelInfo)
    {
        if (levelDic == null)
        {
            return false;
        }

        if (mode != levelInfo.mode || pack != levelInfo.pack)
        {
            return false;
        }

        // A value of 0 means no level has been seen yet.
        int firstLevel = 0;

        foreach (LevelData levelData in levelDic.Values)
        {
            if (firstLevel == 0 || firstLevel > levelData.levelInfo.level)
            {
                firstLevel = levelData.levelInfo.level;
            }
        }

        return firstLevel == levelInfo.level;

    }

    public LevelData GetLevelData(int level)
    {
        if (!levelDic.ContainsKey(level))
        {
            return null;
        }
        return levelDic[level];
    }

    /// <summary>
    /// Needs at least one level, since an empty list makes index 0 throw. Packs built by
    /// GameManager get a level right after they are created.
    /// </summary>
    public LevelData GetFirstLevel()
    {
        return GetListLevel()[0];
    }

    public LevelData GetLastLevel()
    {
        return GetListLevel().Last();
    }

    public List<LevelData> GetListLevel()
    {
        return levelDic.Values.OrderBy(o => o.levelInfo.level).ToList();
    }

    /// <summary>
    /// The threshold is two thirds, rounded down, of all stars in packs 1 to pack-1 of this mode.
    /// For example, pack 3 after two 10-level packs needs 2*60/3 = 40. Every lower pack number must
    /// exist in the mode.
    /// </summary>
    public int GetNumStarUnlock()
    {
        if (pack == 1)
        {
            return 0;
        }

        int totalAtPack = 0;

        for (int i = 1; i < pack; i++)
        {
            totalAtPack += GameManager.GetModeData(mode).GetPackData(i).GetTotalStar();
        }

        return (2 * totalAtPack) / 3;
    }

    public int GetNumStarCollected()
    {
        int total = 0;
        if (levelDic != null)
        {
            foreach (LevelData levelData in levelDic.Values)
            {
                total += levelData.GetNumStarCollected();
            }
        }

        return total;
    }

    public int GetNumLevelComplete()
    {
        int total = 0;
        if (levelDic != null)
        {
            foreach (LevelData levelData in levelDic.Values)
            {
                if (levelData.IsComplete())
                {
                    total += 1;
                }
            }
        }

        return total;
    }

    public int GetNumLevel()
    {
        if (levelDic != null)
        {
            return levelDic.Count;
        }

        return 0;
    }

    /// <summary>
    /// Debug builds and editor mode unlock every pack. Otherwise pack 1 is open, and later packs
    /// need the stars collected across all modes to reach a threshold built from this mode only.
    /// </summary>
    public bool IsUnlock()
    {
        if (Debug.isDebugBuild)
        {
            return true;
        }

        if (GameManager.editorMode.enable)
        {
            return true;
        }

        if (pack == 1)
        {
            return true;
        }

        return GameManager.GetNumStarCollected() >= GetNumStarUnlock();
    }

    /// <summary>
    /// Every level is worth 3 stars.
    /// </summary>
    public int GetTotalStar()
    {
        return levelDic.Count * 3;
    }

    /// <summary>
    /// Builds a name from the lowest and highest level numbers, padded to two digits: levels 1 to
    /// 12 give "01-12", and an empty pack gives "00-00".
    /// </summary>
    public string GetName()
    {
        int firstLevel = 0, lastLevel = 0;

        foreach (LevelData levelData in levelDic.Values)
        {
            if (firstLevel == 0 || firstLevel > levelData.levelInfo.level)
            {
                firstLevel = levelData.levelInfo.level;
            }
            if (lastLevel == 0 || lastLevel < levelData.levelInfo.level)
            {
                lastLevel = levelData.levelInfo.level;
            }
        }

        return firstLevel.ToString("00") + "-" + lastLevel.ToString("00");
    }
}
