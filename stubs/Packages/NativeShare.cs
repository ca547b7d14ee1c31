// Stand-in for the NativeShare plugin (the device's share sheet): Share records and logs what
// would be shared. The records are cleared on EngineHost.Reset.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    // E.g. "file=/tmp/x/shared img.png subject=https://... text=Game_Name_Here".
    public static readonly List<string> Shared = new List<string>();

    string file;
    string subject;
    string text;

    static NativeShare()
    {
        EngineHost.Resetting += () => Shared.Clear();
    }

    public NativeShare AddFile(string filePath)
    {
        file = filePath;
        return this;
    }

    public NativeShare SetSubject(string subject)
    {
        this.subject = subject;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share()
    {
        string entry = "file=" + file + " subject=" + subject + " text=" + text;
        Shared.Add(entry);
        Debug.Log("[NativeShare] Share " + entry);
    }
}
