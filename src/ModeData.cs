/*
 * A mode node that holds its packs by pack number. Its star totals are summed over those packs,
 * and lookups return null for an absent pack.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ModeData
{
    public int mode;
    public Dictionary<int, PackData> packDic = new Dictionary<int, PackData>();

    /// <summary>
    /// Forwards to each pack's Init.
    /// </summary>
    public void Init()
    {
        foreach (PackData pack in packDic.Values)
        {
            pack.Init();
        }
    }

    /// <summary>
    /// Each pack counts 3 stars per level, so the mode total is 3 times its level count.
    /// </summary>
    public int GetTotalStar()
    {
        int total = 0;

        foreach (PackData pack in packDic.Values)
        {
            total += pack.GetTotalStar();
        }

        return total;
    }

    public int GetNumStarCollected()
    {
        int total = 0;

        foreach (PackData pack in packDic.Values)
        {
            total += pack.GetNumStarCollected();
        }

        return total;
    }

    public List<PackData> GetListPack()
    {
        return packDic.Values.OrderBy(o => o.mode).ToList();
    }

    /// <summary>
    /// Returns null for a pack number that is not present.
    /// </summary>
    public PackData GetPackData(int pack)
    {
        if (packDic.ContainsKey(pack))
        {
            return packDic[pack];
        }

        return null;
    }
}
