using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One entry per language; LanguageManager reads listLanguages[GameController.instance.language].
/// </summary>
[System.Serializable]
public class DataLanguage
{
    public string language;
    public ContentLanguage contentLanguages;
}

public class ScriptableObjectLanguage : ScriptableObject
{
    public List<DataLanguage> listLanguages;
}
