/// <summary>
/// Sixteen daily mission kinds with implicit values from 0, Earngold, to 15, WatchAdsNTimes.
/// </summary>
public enum DailyMission
{
    Earngold,
    UnlockNBow,
    UnlockNOutfit,
    UnlockBow,
    UnlockOutfit,
    ReachLevel,
    PlayModeCampainNTime,
    PlayMode2PlayerNTime,
    WinAbsoluteNTime,
    UseNShield,
    UseNHeal,
    ShareGameNTime,
    BuyVipPack,
    CompleteAllMission,
    PassNLevel,
    WatchAdsNTimes
}
