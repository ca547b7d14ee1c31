using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fixed missions of the first week, one DataMission per day with six slots each.
/// </summary>
public class ScriptableObjectMission : ScriptableObject
{
    public List<DataMission> dataMissions;
}
