// Stand-in for the LormeTix cross-promotion package (CrossPromotionController): no promotion
// service; the instance holds the values the host sets (promotion off by default). A fresh
// instance is made on EngineHost.Reset.
using UnityEngine;

namespace LormeTix.CrossPromotion
{
    public class CrossPromotionController
    {
        public static CrossPromotionController instance = new CrossPromotionController();

        public bool EnableCrossPromotion;
        public int EnableVideoOnStart;
        public Texture2D appIcon;
        public Texture2D appBanner;
        public string QuickLink = "";
        public string VideoURL = "";

        static CrossPromotionController()
        {
            EngineHost.Resetting += () => instance = new CrossPromotionController();
        }

        public string GetVideoURL()
        {
            return VideoURL;
        }
    }
}
