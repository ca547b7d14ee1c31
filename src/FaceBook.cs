/*
 * Opens social and store pages and shares a screenshot. ShareGame starts a coroutine that waits
 * for the frame's end so the screen is fully drawn. It then saves the screen as a PNG in the
 * temporary cache, passes the file to NativeShare and counts the share in PlayerPrefs.
 */
using Casual;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class FaceBook : MonoBehaviour
{
    private const string RatingURLIOS = "itms://itunes.apple.com/us/app/apple-store/id0000000000?mt=8";
    private const string RatingURLAndroid = "http://play.google.com/store/apps/details?id=com.example.bowgame";
    /// <summary>
    /// Set in Awake, so with several instances the last one to wake is kept.
    /// </summary>
    public static FaceBook instance;

    void Awake()
    {
        instance = this;
    }


    public void OpenFacebookPage()
    {
        Application.OpenURL("https://www.facebook.com/example-studio-page");
    }

    public void OpenInstaPage()
    {
        Application.OpenURL("https://www.instagram.com/example_studio/");
    }
    public void RateGame()
    {
        Application.OpenURL(RatingURLAndroid);
    }
    public void ShareGame()
    {
        StartCoroutine(TakeSSAndShare());
    }
    IEnumerator TakeSSAndShare()
    {
        // ReadPixels reads the current render target, which holds the finished frame only at this
        // point.
        yield return new WaitForEndOfFrame();
        Texture2D ss = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        ss.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        ss.Apply();
        // The fixed file name means each share overwrites the previous image.
        string filePath = System.IO.Path.Combine(Application.temporaryCachePath, "shared img.png");
        File.WriteAllBytes(filePath, ss.EncodeToPNG());

        // To avoid memory leaks
        Destroy(ss);

        // The subject line carries the Android store link.
        new NativeShare().AddFile(filePath)
            .SetSubject(RatingURLAndroid).SetText("Game_Name_Here")
            .Share();
        // Incremented once per completed coroutine, right after Share() returns.
        PlayerPrefs.SetInt("ShareGameNTime", PlayerPrefs.GetInt("ShareGameNTime") + 1);
    }
}
