/*
 * Plain data holders for missions: a list of mission ID strings that starts empty, plus
 * serializable per-day and per-entry mission records with counts, score and gold.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionConvertlanguage
{
    public List<string> missionID;
    public MissionConvertlanguage()
    {
        missionID = new List<string>();
    }
}

[System.Serializable]
public class DataMission
{
    public Day day;
    public List<ContentWeekMission> mission;
}


[System.Serializable]
public class ContentWeekMission
{
    public DailyMission dailyMission;
    public int countMission;
    public int score;
    public int gold;
    public List<string> mission;
}
