/*
 * Plays the main panel gold effect, hands RunEffectGold the label's number after its first
 * character, then hides this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndAnimation : MonoBehaviour
{
    public Text goldAddCoin;
    public void End()
    {
        UIManager.instance.goldEffectMainPanel.Play();
        UIManager.instance.RunEffectGold(int.Parse(goldAddCoin.text.Substring(1)), true);
        gameObject.SetActive(false);
    }
}
