/*
 * Singleton front for banner ads: each method logs its action and forwards it to AdsManager, with
 * Show passing the ObjBanner object used to open the banner.
 */
using Casual;
using UnityEngine;

public class BannerManager : Singleton<BannerManager>
{
    public GameObject ObjBanner;
    public void Show()
    {
        Debug.Log("[BannerManager] Show");
        AdsManager.BannerOpen(ObjBanner);
    }

    public void Remove()
    {
        Debug.Log("[BannerManager] Remove");
        AdsManager.BannerClose();
    }

    public void SetVisible(bool visible)
    {
        Debug.LogFormat("[BannerManager] SetVisible : {0}", visible);
        AdsManager.BannerVisible(visible);
    }

    public void Click()
    {
        Debug.Log("[BannerManager] Click");
        AdsManager.BannerClick();
    }
}
