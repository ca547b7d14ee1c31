using UnityEngine;

/// <summary>
/// Bow levels and pieces and outfit levels. Levels are kept in the prefs ("BowLevel",
/// "OutfitLevel"); a bow's pieces are how many times its id stands in "BowUnlocked", since each
/// unlock adds the id once more.
/// </summary>
public class UpgradeManager : MonoBehaviour
{
    public static UpgradeManager instance;

    // Bows 0..34 (30..34 are the trial bows), outfits 1..18 at index ID - 1.
    const int countBow = 35;
    const int countOutfit = 18;

    [HideInInspector] public int[] bowLevel;
    [HideInInspector] public int[] bowPiece;
    [HideInInspector] public int[] outfitLevel;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        bowLevel = Load("BowLevel", countBow);
        outfitLevel = Load("OutfitLevel", countOutfit);

        bowPiece = new int[countBow];
        int[] bowUnlocked = PlayerPrefsX.GetIntArray("BowUnlocked");
        for (int i = 0; i < bowUnlocked.Length; i++)
        {
            bowPiece[bowUnlocked[i]]++;
        }
    }

    int[] Load(string key, int count)
    {
        int[] arr = new int[count];
        int[] saved = PlayerPrefsX.GetIntArray(key);
        for (int i = 0; i < saved.Length && i < count; i++)
        {
            arr[i] = saved[i];
        }
        return arr;
    }
}
