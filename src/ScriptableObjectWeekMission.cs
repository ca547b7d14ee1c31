using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The variants one weekly slot draws from; SetNewMission stores the index of the pick per day.
/// </summary>
[System.Serializable]
public class WeekMission
{
    public List<ContentWeekMission> contentWeekMissions;
}

/// <summary>
/// Missions from the second week on: weekMissions[slot] holds the variants for that slot.
/// </summary>
public class ScriptableObjectWeekMission : ScriptableObject
{
    public List<WeekMission> weekMissions;
}
