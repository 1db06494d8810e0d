using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The levels in play order: a level's blocks start after those of the levels before it in
/// _levels and run for its _BlockAmount.
/// </summary>
public class LevelDesign : ScriptableObject
{
    public List<Level> _levels;

    /// <summary>
    /// 1 plus the blocks of the levels before this one, e.g. after levels of 6 and 6 blocks it is 13.
    /// </summary>
    public int GetStartBlockLevel(Level level)
    {
        int start = 1;
        int index = _levels.IndexOf(level);
        for (int i = 0; i < index; i++)
        {
            start += _levels[i]._BlockAmount;
        }
        return start;
    }

    public int GetFinishBlockLevel(Level level)
    {
        return GetStartBlockLevel(level) + level._BlockAmount - 1;
    }
}

[Serializable]
public class Level
{
    public int ID;
    public int _BlockAmount;
    /// <summary>
    /// Chance (0..100) that a block of this level is a challenge.
    /// </summary>
    public float _chanceSpawnChallenge;
    public List<Challenge> _listChallange;
}

/// <summary>
/// With one challenge, _chance is its probability; with several, each owns a slice of the roll.
/// </summary>
[Serializable]
public class Challenge
{
    public PoolID _challenge;
    public float _chance;
}
