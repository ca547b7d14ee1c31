/*
 * Gives each screen view, popup and button click a static method that builds a DotModel from three
 * fixed strings and hands it to Send. Send passes the model to the Dot instance from
 * Casual.Singleton. The first string is "PV", "MC" or "MV", and the second is a group code shared
 * by related methods, such as all Game ones. In every "PV" call the third string repeats the
 * second. The class keeps no state, so its methods can be called in any order and any number of
 * times.
 */
using Casual;
using UnityEngine;

public class DotManager
{
    /// <summary>
    /// Its group code appears in no other method, so this is the only event sent under it.
    /// </summary>
    public static void ShowLoading()
    {
        Send(new DotModel("PV", "81awh64fa1", "81awh64fa1"));
    }

    public static void ShowMain()
    {
        Send(new DotModel("PV", "kky6om90l6", "kky6om90l6"));
    }

    /// <summary>
    /// Main clicks reuse the group code of ShowMain and differ only in their third code, so each
    /// button needs its own method.
    /// </summary>
    public static void ClickMainStartGame()
    {
        Send(new DotModel("MC", "kky6om90l6", "tryu29h9ne"));
    }

    public static void ClickMainSkin()
    {
        Send(new DotModel("MC", "kky6om90l6", "29o7924rva"));
    }

    public static void ClickMainBow()
    {
        Send(new DotModel("MC", "kky6om90l6", "cm0nl7hpc9"));
    }

    public static void ClickMainMonetaryReward()
    {
        Send(new DotModel("MC", "kky6om90l6", "93wvqe6x5r"));
    }

    public static void ClickMain7Task()
    {
        Send(new DotModel("MC", "kky6om90l6", "9vqpsc36hg"));
    }

    /// <summary>
    /// ClickGameFreeGift2 sends the same third code, so only the group code tells the two apart.
    /// </summary>
    public static void ClickMainFreeGift1()
    {
        Send(new DotModel("MC", "kky6om90l6", "4gz6qlwhho"));
    }

    public static void ClickMainFreeCoin()
    {
        Send(new DotModel("MC", "kky6om90l6", "xfr7wcuy1i"));
    }

    public static void ClickMainNovice()
    {
        Send(new DotModel("MC", "kky6om90l6", "1h9mvrz7y3"));
    }

    /// <summary>
    /// ClickGameAdd04, ClickSkinAdd02 and ClickMainAdd03 reuse this third code, each under its own
    /// group code.
    /// </summary>
    public static void ClickMainAdd01()
    {
        Send(new DotModel("MC", "kky6om90l6", "o7wff5w1eu"));
    }

    public static void ClickMain2Play()
    {
        Send(new DotModel("MC", "kky6om90l6", "46g5n3kfuq"));
    }

    public static void ClickMainJD5()
    {
        Send(new DotModel("MC", "kky6om90l6", "5yekcxxdei"));
    }

    public static void ClickMainBook()
    {
        Send(new DotModel("MC", "kky6om90l6", "lwevbiwy9w"));
    }

    /// <summary>
    /// All Game methods below, views and clicks alike, pass this same group code as second
    /// argument.
    /// </summary>
    public static void ShowGame()
    {
        Send(new DotModel("PV", "n1fpqj2mz5", "n1fpqj2mz5"));
    }

    public static void ClickGameFreeGift2()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "4gz6qlwhho"));
    }

    public static void ClickGameAdd04()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "o7wff5w1eu"));
    }

    public static void ClickGameShield()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "k29dqtno4h"));
    }

    public static void ClickGameHeal()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "74jb90wn0a"));
    }

    public static void ClickGameVideoRevive()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "x5ig9ift4b"));
    }

    public static void ClickGameCoinRevive()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "gzn52b3f0y"));
    }

    public static void ClickGameGiveUpRevive()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "8qszxzlinr"));
    }

    /// <summary>
    /// This and the other Show methods in the game group send "MV" rather than "PV", and their
    /// third code differs from the group code.
    /// </summary>
    public static void ShowGameRevive()
    {
        Send(new DotModel("MV", "n1fpqj2mz5", "tlp4qrvnbi"));
    }

    public static void ShowGameGameLost()
    {
        Send(new DotModel("MV", "n1fpqj2mz5", "vg4vggd1dy"));
    }

    public static void ClickGameRePlay()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "wi9o0dst7f"));
    }

    /// <summary>
    /// ClickSkin70Coin03 and ClickBow70Coin02 send this third code too, under the Skin and Bow
    /// group codes.
    /// </summary>
    public static void ClickGame70Coin01()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "qfdv7uolsi"));
    }

    public static void ClickGameBackMain()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "g83jr4rma6"));
    }

    public static void ShowGameWin()
    {
        Send(new DotModel("MV", "n1fpqj2mz5", "583vvr55f7"));
    }

    public static void ClickGameNextLevel()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "1u3ybih7xs"));
    }

    public static void ShowGameMonetary()
    {
        Send(new DotModel("MV", "n1fpqj2mz5", "e6glqpyh3j"));
    }

    public static void ClicGamekMonetaryGet()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "nsddsoa2th"));
    }

    public static void ClicGamekMonetaryRef()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "yt36zqb04a"));
    }

    public static void ShowGameUpReward()
    {
        Send(new DotModel("MV", "n1fpqj2mz5", "qtso7xi8ax"));
    }

    public static void ClicGamekUpRewardOk()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "kkniwufej0"));
    }

    public static void ClicGamekUpRewardNo()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "my93vze7w3"));
    }

    public static void ClicGamekUpRewardAg()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "x634y4b5t2"));
    }

    /// <summary>
    /// ShowPeriod builds a model from the very same three strings, so the data sent by either
    /// method is identical.
    /// </summary>
    public static void ShowGameTry()
    {
        Send(new DotModel("MV", "n1fpqj2mz5", "gv4cr6k0p9"));
    }

    public static void ShowGameTryAg()
    {
        Send(new DotModel("MV", "n1fpqj2mz5", "6rq6yk9fp2"));
    }

    /// <summary>
    /// ClickPeriod uses this third code with the game group as well, but with "MV" in place of
    /// "MC".
    /// </summary>
    public static void ClickGameTry()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "fa4ybsl1oi"));
    }

    public static void ClickGameTryAg()
    {
        Send(new DotModel("MC", "n1fpqj2mz5", "qm3dyqmlsh"));
    }

    public static void ShowSkin()
    {
        Send(new DotModel("PV", "6lojm8fmcs", "6lojm8fmcs"));
    }

    public static void ClickSkinUpgrade()
    {
        Send(new DotModel("MC", "6lojm8fmcs", "f5l6u8be7o"));
    }

    public static void ClickSkinAdd02()
    {
        Send(new DotModel("MC", "6lojm8fmcs", "o7wff5w1eu"));
    }

    public static void ClickSkin70Coin03()
    {
        Send(new DotModel("MC", "6lojm8fmcs", "qfdv7uolsi"));
    }


    public static void ClickSkinRandomLock()
    {
        Send(new DotModel("MC", "6lojm8fmcs", "mf31hyxuw1"));
    }
    
    public static void ShowBow()
    {
        Send(new DotModel("PV", "funqemqjyl", "funqemqjyl"));
    }

    public static void ClickBowUpgrade()
    {
        Send(new DotModel("MC", "funqemqjyl", "68bn8jj1hj"));
    }

    public static void ClickBowRandomLock()
    {
        Send(new DotModel("MC", "funqemqjyl", "zm8w4gspp5"));
    }

    /// <summary>
    /// Sends under the group code of ShowBow, the same one the other Bow methods use.
    /// </summary>
    public static void ClickMainAdd03()
    {
        Send(new DotModel("MC", "funqemqjyl", "o7wff5w1eu"));
    }

    public static void ClickBow70Coin02()
    {
        Send(new DotModel("MC", "funqemqjyl", "qfdv7uolsi"));
    }

    public static void ShowFreeGift()
    {
        Send(new DotModel("PV", "xjfhw4hg3n", "xjfhw4hg3n"));
    }

    /// <summary>
    /// No overload takes a slot index, so each of the five rewards has its own method and third
    /// code.
    /// </summary>
    public static void ClickFreeGiftReward1()
    {
        Send(new DotModel("MC", "xjfhw4hg3n", "8sinmt8vxt"));
    }

    public static void ClickFreeGiftReward2()
    {
        Send(new DotModel("MC", "xjfhw4hg3n", "2p7czrg1ln"));
    }

    public static void ClickFreeGiftReward3()
    {
        Send(new DotModel("MC", "xjfhw4hg3n", "7kwfe2292r"));
    }

    public static void ClickFreeGiftReward4()
    {
        Send(new DotModel("MC", "xjfhw4hg3n", "3p8jelbxgy"));
    }

    public static void ClickFreeGiftReward5()
    {
        Send(new DotModel("MC", "xjfhw4hg3n", "i6p55l5d80"));
    }

    public static void ShowCoinShop()
    {
        Send(new DotModel("PV", "q9w6h6bk3q", "q9w6h6bk3q"));
    }

    /// <summary>
    /// The three coin shop methods share the shop's group code and differ only in the third string.
    /// </summary>
    public static void ClickCoinShopReward75()
    {
        Send(new DotModel("MC", "q9w6h6bk3q", "jzptuvwoda"));
    }

    public static void ClickCoinShopReward150()
    {
        Send(new DotModel("MC", "q9w6h6bk3q", "boz5ul24hr"));
    }

    public static void ClickCoinShopReward300()
    {
        Send(new DotModel("MC", "q9w6h6bk3q", "1uu3of87q9"));
    }
    
    public static void ShowNoviceGift()
    {
        Send(new DotModel("PV", "pdcenao0mm", "pdcenao0mm"));
    }

    public static void ClickNoviceGiftReward()
    {
        Send(new DotModel("MC", "pdcenao0mm", "d5ojt14vsc"));
    }
    
    public static void Show7Task()
    {
        Send(new DotModel("PV", "tsugl6pnxl", "tsugl6pnxl"));
    }

    /// <summary>
    /// The seven reward methods and the two box methods below all pass the group code of Show7Task.
    /// </summary>
    public static void Click7TaskReward1()
    {
        Send(new DotModel("MC", "tsugl6pnxl", "y2y8mii8cy"));
    }

    public static void Click7TaskReward2()
    {
        Send(new DotModel("MC", "tsugl6pnxl", "ylq0prmw3x"));
    }

    public static void Click7TaskReward3()
    {
        Send(new DotModel("MC", "tsugl6pnxl", "ixaqzmv78n"));
    }

    public static void Click7TaskReward4()
    {
        Send(new DotModel("MC", "tsugl6pnxl", "q9hbkt8axh"));
    }

    public static void Click7TaskReward5()
    {
        Send(new DotModel("MC", "tsugl6pnxl", "nobust3cj8"));
    }

    public static void Click7TaskReward6()
    {
        Send(new DotModel("MC", "tsugl6pnxl", "ed2v7mr1kd"));
    }

    public static void Click7TaskReward7()
    {
        Send(new DotModel("MC", "tsugl6pnxl", "m6izx8aubz"));
    }

    public static void Click7TaskBoxGet()
    {
        Send(new DotModel("MC", "tsugl6pnxl", "uydnems79s"));
    }

    public static void Click7TaskBoxSee()
    {
        Send(new DotModel("MC", "tsugl6pnxl", "4mwlg7huc2"));
    }
    
    /// <summary>
    /// The model matches ShowGameTry's string for string, including the game group code.
    /// </summary>
    public static void ShowPeriod()
    {
    Send(new DotModel("MV", "n1fpqj2mz5", "gv4cr6k0p9"));
    }

    public static void ShowPeriodContinue()
    {
    Send(new DotModel("MV", "n1fpqj2mz5", "6rq6yk9fp2"));
    }

    /// <summary>
    /// This and ClickPeriodContinue send "MV" with the third codes of ClickGameTry and
    /// ClickGameTryAg, which send "MC".
    /// </summary>
    public static void ClickPeriod()
    {
    Send(new DotModel("MV", "n1fpqj2mz5", "fa4ybsl1oi"));
    }

    public static void ClickPeriodContinue()
    {
    Send(new DotModel("MV", "n1fpqj2mz5", "qm3dyqmlsh"));
    }
    /// <summary>
    /// This group code is shared only with ShowCartoonInfo, and no "PV" event is sent for it here.
    /// </summary>
    public static void ShowCartoon()
    {
        Send(new DotModel("MV", "6qo3izzm0g", "patbjgmu4a"));
    }

    public static void ShowCartoonInfo()
    {
        Send(new DotModel("MV", "6qo3izzm0g", "0edwgcxyvj"));
    }

    /// <summary>
    /// Every method above ends here, and a DotModel built elsewhere can be sent the same way. The
    /// Dot instance is looked up on each call and is not kept in a field.
    /// </summary>
    public static void Send(DotModel model)
    {
        Casual.Singleton<Dot>.GetInstance().Send(model);
    }
}
