/*
 * Reports a coin-shop view to DotManager each time the panel is enabled.
 */
using UnityEngine;

public class UIBuyGoldPanel : MonoBehaviour
{
    void OnEnable() {
		DotManager.ShowCoinShop();
	}
}
