using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A coin reward that is claimed by watching an ad and limited per day. Today's use count is stored
/// in PlayerPrefs with a date string, and both keys end with the coin count, so items with equal
/// counts share a counter. Start labels the amount and the remaining uses. A press checks the
/// limit, reports the click, increments the count, refreshes the label and plays the coin effect.
/// </summary>
public class UICoinShopItem : MonoBehaviour
{
    // 小于0表示没有上限
    public int maxNum;
    // 金币数量
    public int count = 0;

	void Start () {
		transform.Find ("Count").GetComponent<Text> ().text = "+" + count;
		UpdateNumberUseUI ();
	}

	private void UpdateNumberUseUI()
	{
		int remainUseNumber = RemainUseNumber ();
		transform.Find ("TimeLeft").GetComponent<Text> ().text = "今日剩余次数: " + remainUseNumber;

		// The button is swapped for the gray one here, and nothing in this component swaps it
		// back.
		if (remainUseNumber <= 0) {
			this.transform.Find ("Button").gameObject.SetActive (false);
			this.transform.Find ("ButtonGray").gameObject.SetActive (true);
		}
	}

	public void OnPressWatchAd()
	{
		/// 如果剩余次数少于1.
		if (RemainUseNumber () <= 0) {
			Debug.Log ("CoinShop 观看视频次数用尽.");
			return;
		}
		DoDot();

		// If the stored date is not today, the old count is discarded, so yesterday's 3 becomes 1
		// after this press.
		int useAdNumberStored = PlayerPrefs.GetString ("CoinShop_Use_Number_Date_" + count) == System.DateTime.Now.ToShortDateString () ? PlayerPrefs.GetInt ("CoinShop_Use_Number_" + count) : 0;
		++useAdNumberStored;

		PlayerPrefs.SetInt ("CoinShop_Use_Number_" + count, useAdNumberStored);
		PlayerPrefs.SetString ("CoinShop_Use_Number_Date_" + count, System.DateTime.Now.ToShortDateString ());

		// 刷新UI;
		UpdateNumberUseUI ();

		//播放金币特效
		StartCoroutine(UIManager.instance.EffectCoinMoneyPanel(count,true));
	}

	/// <summary>
	/// With maxNum 5 and 2 uses stored for today, this returns 3. A negative maxNum means there is
	/// no limit, and it always returns 1.
	/// </summary>
	public int RemainUseNumber()
	{
		// max = 0, 表示不出现 可以用这个控制本次是否加入.
		if (maxNum < 0) {
			return 1;
		}

		string currentTime = DateTime.Now.ToShortDateString ();
		// 1 已经保存这个时间, 判断 计算本日剩余使用次数.
		if (PlayerPrefs.GetString ("CoinShop_Use_Number_Date_" + count) == currentTime) {
			int useAdNumber = PlayerPrefs.GetInt ("CoinShop_Use_Number_" + count);
			// 返回剩余次数
			return maxNum - useAdNumber;
		}
		// 2 没有保存这个时间, 直接返回最大次数.
		return maxNum;
	}
	private void DoDot()
    {
		/*引导宝箱（75金币） 
coin.reward.75
引导宝箱（150金币） 
coin.reward.150
普通宝箱（300金币）
coin.reward.300*/
		if (count==75)
		{
            DotManager.ClickCoinShopReward75();
        }else if (count==150)
		{
            DotManager.ClickCoinShopReward150();
        }else if (count==300)
		{
            DotManager.ClickCoinShopReward300();
        }
    }
}
