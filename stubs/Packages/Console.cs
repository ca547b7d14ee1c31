// Stand-in for the in-game log console package (Console): nothing is drawn; while enabled it
// collects every log message as the on-screen console would list them.
// Note: this is a global type, so code that means System.Console must name it in full.
using System.Collections.Generic;
using UnityEngine;

public class Console : MonoBehaviour
{
    // E.g. "Log: CasualLogin ...", "Error: ...".
    public readonly List<string> Entries = new List<string>();

    void OnEnable()
    {
        Application.logMessageReceived += HandleLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }

    void HandleLog(string message, string stackTrace, LogType type)
    {
        Entries.Add(type + ": " + message);
    }
}
