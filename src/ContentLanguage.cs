/*
 * A serializable set of UI strings for one language, one field per label across the main, VIP,
 * campaign, two-player, black list, daily bonus, settings and store panels. The Header attributes
 * only group the fields in Unity's Inspector.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable lets Unity serialize the struct's public fields inside other objects and show them
/// in the Inspector.
/// </summary>
[Serializable]
public struct ContentLanguage
{
    public string sound;
    public string music;
    public string level;
    public string vip;
    public string access;
    public string blackList;
    public string outfit;
    public string bowStore;
    public string coinStore;
    public string share;
    public string replay;
    public string menu;
    public string best;
    public string score;
    public string on;
    public string off;
    public string visitUs;
    public string days;
    public string more;

    [Header("Main Panel")]
    public string modeCampain;
    public string mode2Player;
    public string expertPack;

    [Header("TakePhoto Panel")]
    public string beatMeIfYouCan;
    public string archer;

    [Header("VipAccess Panel")]
    public string vipHelmet;
    public string dailyGift;
    public string money;
    public string goldDailyBonus;
    public string goldIngame;

    public string removeAds;
    /// <summary>
    /// The only array field, so this one entry holds several strings.
    /// </summary>
    public string[] startForFree;
    public string daysFreeTrialThen0000PerWeek;

    [Header("ModeCampain")]
    public string howToPlay;
    public string killHim;

    [Header("Revive")]
    public string continueTxt;

    [Header("Mode 2 Player")]
    public string time;

    [Header("EndWinModeCampain Panel")]
    public string nextLevel;
    public string crushYourEnemyTotally;

    [Header("EndMode2Player Panel")]
    public string win;
    public string draw;
    public string player;
    public string headShot;

    [Header("BlackList Panel")]
    public string list;

    [Header("CompleteBlackList Panel")]
    public string getAReward;
    public string spinAgain;
    public string completeBlackList;

    [Header("DailyBonus Panel")]
    public string dailyReward;
    public string comeBackDailyToGiftBetterReward;
    /// <summary>
    /// day1 to day5 cover five days, while the Day enum lists seven.
    /// </summary>
    public string day1;
    public string day2;
    public string day3;
    public string day4;
    public string day5;
    public string ok;

    [Header("Setting Panel")]
    public string setting;
    public string control;
    public string left;
    public string right;
    public string language;
    public string typeLanguage;
    public string restorePurchase;

    [Header("GetNewWeapon")]
    public string equip;
    public string noThank;

    [Header("BowStore Panel")]
    public string unLockRandom;

    [Header("Noti Panel")]
    public string notiNewOutfit;
}
