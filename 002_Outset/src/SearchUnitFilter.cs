/*
 * Filters pawns by flag bits. Init combines the include and exclude lists into two masks, and
 * FilterUnits keeps pawns that share any include bit and no exclude bit. Init must run before
 * filtering, because with a zero include mask nothing passes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SearchUnitFilter
{
    // 包含单位类型
    public HFlagType[] includeFlags;
    int includeFlag;
    public HFlagType[] excludeFlags;
    int excludeFlag;
    public void Init()
    {
        includeFlag = 0;
        for (int i = 0; i < includeFlags.Length; i++)
        {
            includeFlag |= (int)includeFlags[i];
        }

        excludeFlag = 0;
        for (int i = 0; i < excludeFlags.Length; i++)
        {
            excludeFlag |= (int)excludeFlags[i];
        }
    }
    
    public List<Pawn> FilterUnits(List<Pawn> objs)
    {
        List<Pawn> result = new List<Pawn>();
        for (int i = 0; i < objs.Count; i++)
        {
            // For example, with include 0b011 and exclude 0b100, flag 0b001 passes and flag 0b101
            // fails.
            if ((objs[i].Flag & includeFlag) > 0 && (objs[i].Flag & excludeFlag) == 0)
            {
                result.Add(objs[i]);
            }
        }
        return result;
    }
}
