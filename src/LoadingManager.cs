/*
 * Runs the loading screen. On the first launch it seeds default saved settings. It then fills
 * loadingImg in steps while an Idfa load and a login run, and finally loads the "level" scene.
 * Start chains the callbacks in order (Idfa load, then StartLogin, then EnterHome), so the scene
 * load begins only after login calls back.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour
{
    public Image loadingImg;

    private void Awake()
    {
        Application.targetFrameRate = 60;

        // A screen wider than 1280 drops to 720 pixels high and keeps the window's aspect:
        // 1920x1080 gives an aspect of 1.78 and a resolution of 1280x720.
        if (Screen.currentResolution.width > 1280)
        {
            float aspect = ((float)Screen.width) / ((float)Screen.height);

            Screen.SetResolution(Mathf.RoundToInt(720 * aspect), 720, true);
        }

        // GetInt returns 0 for a missing key, so this block runs only until IsFirstPlay is saved
        // as 1. Later launches keep the stored values.
        if (PlayerPrefs.GetInt("IsFirstPlay") == 0)
        {
            // Set Bow Unlocked
            List<int> bowUnlocked = new List<int>();
            // Bow 0 starts as the only unlocked bow.
            bowUnlocked.Add(0);
            PlayerPrefsX.SetIntArray("BowUnlocked", bowUnlocked.ToArray());

            // First Play
            PlayerPrefs.SetInt("IsFirstPlay", 1);

            // Set First Daily Spin
            PlayerPrefs.SetInt("Day", 0);
            PlayerPrefs.SetString("LastOpenDay", DateTime.Now.Date.ToString());

            // Set Sound
            PlayerPrefs.SetInt("Sound", 1);
            PlayerPrefs.SetInt("Audio", 1);

            // Set Level
            PlayerPrefs.SetInt("Level", 1);

            // Set Best Score
            PlayerPrefs.SetInt("BestScore", 0);

            // Set Gold
            ObscuredPrefs.SetInt("Gold", 0);

            // Set Vip
            PlayerPrefs.SetInt("IsVipAccess", 0);

            // Set Language
            PlayerPrefs.SetInt("Language", 3);

            // Set Max Level
            PlayerPrefs.SetInt("MaxLevel", 20);

            // Set Heal, Shield
            PlayerPrefs.SetInt("Heal", 1);
            PlayerPrefs.SetInt("Shield", 1);

            // Set Time Of Gift Item
            PlayerPrefs.SetInt("TimeOfGift", 5);

            // Set special Arrow, person will have no special arrrow for first time they play
            PlayerPrefs.SetInt("TrippleArrow", 0);
            PlayerPrefs.SetInt("FireArrow", 0);
            PlayerPrefs.SetInt("IceArrow", 0);
            PlayerPrefs.SetInt("BombArrow", 0);

            PlayerPrefs.SetInt("CurBow", 0);
            PlayerPrefs.SetInt("CurOutfit", -1);
        }
    }

    private void Start()
    {
        DotManager.ShowLoading();

        SetProgres(0.3f);
        // The bar moves to 0.6 only after the Idfa load calls back.
        Casual.Idfa.GetInstance().Load(() =>
        {
            SetProgres(0.6f);
            Casual.CasualLogin.StartLogin(EnterHome);
        });

    }

    void EnterHome()
    {
        StartCoroutine(LoadAsyncGame("level"));
    }

    IEnumerator LoadAsyncGame(string sceneName)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
        // While activation is held, Unity's load progress stops at 0.9, and the loop waits for
        // that value before filling the bar to 1.
        operation.allowSceneActivation = false;

        while (!operation.isDone)
        {

            if (operation.progress == 0.9f)
            {
                DotManager.ShowMain();
                SetProgres(1f);
                // The half-second wait matches the 0.5 s fill tween, so the bar shows full before
                // the scene switches.
                yield return new WaitForSeconds(0.5f);
                operation.allowSceneActivation = true;
            }
            yield return null;
        }
    }

    void SetProgres(float value)
    {
        loadingImg.DOFillAmount(value, 0.5f).SetEase(Ease.Linear);
    }
}
