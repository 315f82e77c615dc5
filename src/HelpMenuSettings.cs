/*
 * Holds the help menu's title and body strings. SetData fills them from a string dictionary that
 * maps each key to the field of the same name.
 */
using System;
using System.Collections.Generic;
using PlayFab.Json;
using UnityEngine;

[Serializable]
public class HelpMenuSettings
{
    public HelpMenuSettings()
    {
    }

    public string HowToPlayTitle;
    public string HowToPlayBody;
    public string WatchYourSkillTitle;
    public string WatchYourSkillBody;
    public string HotStreakTitle;
    public string HotStreakBody;
    public string BombBoostBody;
    public string MultiBoostBody;
    public string LevelingAndXPBody;
    public string PaylinesBody;

    /// <summary>
    /// Only the seven body fields are read, and each key must be present or the indexer throws. The
    /// three title fields keep whatever value they already had.
    /// </summary>
    internal void SetData(Dictionary<string, string> dataValues)
    {
        HowToPlayBody = dataValues["HowToPlayBody"];
        WatchYourSkillBody = dataValues["WatchYourSkillBody"];
        HotStreakBody = dataValues["HotStreakBody"];
        BombBoostBody = dataValues["BombBoostBody"];
        MultiBoostBody = dataValues["MultiBoostBody"];
        LevelingAndXPBody = dataValues["LevelingAndXPBody"];
        PaylinesBody = dataValues["PaylinesBody"];
    }
}
