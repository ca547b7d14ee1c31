/*
 * A lazily created single RedData holds a money total and three flags. SetRedNum and AddRedNum
 * change the total and then invoke every subscriber of the static onRedChange event, which is
 * shared rather than per instance; the flag setters notify nobody. GetRedNum returns the total
 * divided by 100.
 */
using System;

namespace Casual
{
    public class RedData
    {
        private static RedData _instance;
        // 类似事件处理器
        private static Action onRedChange;

        private float myTotalMoney;
        private bool isHaveRed;
        private bool isFirstLogin;
        private bool isNewReward;

        /// <summary>
        /// Creates the instance on the first call; later calls return that same one.
        /// </summary>
        public static RedData GetInstance()
        {
            if (_instance == null)
            {
                _instance = new RedData();
            }

            return _instance;
        }

        /// 订阅事件
        public static void Subscribe(Action callback)
        {
            // Subscribers stay on the static event until Unsubscribe is called with the same
            // delegate.
            onRedChange += callback;
        }

        /// 取消订阅事件
        public static void Unsubscribe(Action callback)
        {
            if (onRedChange != null)
            {
                onRedChange -= callback;
            }
        }

        public void SetRedNum(float moneyNum)
        {
            myTotalMoney = moneyNum;
            OnAssetChange();
        }

        public void AddRedNum(float moneyNum)
        {
            // Adds to whatever was stored, so a value set earlier with SetRedNum is the base: 100
            // then +50 stores 150, and GetRedNum gives 1.5.
            myTotalMoney += moneyNum;
            OnAssetChange();
        }

        // 触发事件
        private void OnAssetChange()
        {
            if (onRedChange != null)
            {
                onRedChange();
            }
        }

        public float GetRedNum()
        {
            // The stored total is in hundredths: a stored 250 returns 2.5.
            return myTotalMoney / 100;
        }

        public void SetIsHaveRed(bool isHave)
        {
            isHaveRed = isHave;
        }

        public bool GetIsHaveRed()
        {
            return isHaveRed;
        }

        public void ClearHaveRed()
        {
            isHaveRed = false;
        }

        public void SetFirstLogin(bool isFirst)
        {
            isFirstLogin = isFirst;
        }

        public bool GetFirstLogin()
        {
            return isFirstLogin;
        }

        public void SetIsNewReward(bool isNew)
        {
            isNewReward = isNew;
        }

        public bool GetIsNewReward()
        {
            return isNewReward;
        }
    }
}
