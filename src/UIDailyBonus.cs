/*
 * Hides the banner while this panel is enabled and shows it again on disable, except at level 2.
 */
using Casual;
using UnityEngine;

public class UIDailyBonus : MonoBehaviour
{
    void Start()
    {
    }

    private void OnEnable()
    {
        BannerManager.GetInstance().SetVisible(false);
    }

    private void OnDisable()
    {
        if (GameController.instance.level == 2)
        {
            return;
        }
        BannerManager.GetInstance().SetVisible(true);
    }
}
