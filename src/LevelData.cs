/*
 * Keeps per-level save state in PlayerPrefs, under keys built from the level's mode, pack and
 * level numbers: best star count, unlock flag and completion flag. Missing keys read as 0. A fresh
 * level therefore has no stars and is not complete, and it is locked unless one of IsUnlock's
 * overrides applies.
 */
using UnityEngine;
public class LevelData
{
    public class LevelInfo
    {
        public int mode;
        public int pack;
        public int level;
    }


    public LevelInfo levelInfo = new LevelInfo();

    public GameData gameData  = new GameData();

    public int GetNumStarCollected()
    {
        // For mode 1, pack 2, level 3 the key is pref_mode_1_pack_2_level3_star_collected.
        // Changing this format makes stored progress read back as 0.
        return PlayerPrefs.GetInt(string.Format("pref_mode_{0}_pack_{1}_level{2}_star_collected", levelInfo.mode, levelInfo.pack, levelInfo.level), 0);
    }
    public void SetNumStarCollected(int star)
    {
        PlayerPrefs.SetInt(string.Format("pref_mode_{0}_pack_{1}_level{2}_star_collected", levelInfo.mode, levelInfo.pack, levelInfo.level), star);
    }

    public bool IsUnlock()
    {
        // Debug builds, editor mode and the first level of each pack count as unlocked whatever
        // the stored flag says.
        if (Debug.isDebugBuild)
        {
            return true;
        }

        if (GameManager.editorMode.enable)
        {
            return true;
        }

        if (GameManager.GetModeData(levelInfo.mode).GetPackData(levelInfo.pack).IsFirstLevelInPack(levelInfo))
        {
            return true;
        }

        return PlayerPrefs.GetInt(string.Format("pref_mode_{0}_pack_{1}_level{2}_unlock", levelInfo.mode, levelInfo.pack, levelInfo.level), 0) == 1;
    }
    
    public void Unlock()
    {
        PlayerPrefs.SetInt(string.Format("pref_mode_{0}_pack_{1}_level{2}_unlock", levelInfo.mode, levelInfo.pack, levelInfo.level), 1);
    }

    public bool IsComplete()
    {
        return PlayerPrefs.GetInt(string.Format("pref_mode_{0}_pack_{1}_level{2}_complete", levelInfo.mode, levelInfo.pack, levelInfo.level), 0) == 1;
    }

    public void CompleteLevel(int numStarCollected)
    {
        int numStarCollectedPref = GetNumStarCollected();
        // The star count only goes up: a replay with fewer stars keeps the earlier best.
        if (numStarCollectedPref < numStarCollected)
        {
            SetNumStarCollected(numStarCollected);
        }
        PlayerPrefs.SetInt(string.Format("pref_mode_{0}_pack_{1}_level{2}_complete", levelInfo.mode, levelInfo.pack, levelInfo.level), 1);
    }
}
