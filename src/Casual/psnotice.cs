/*
 * Persistent object that subscribes to notice tips once at start. After that it checks about once
 * a second and subscribes again when more than 60 has passed since PsNoticeReminders.tipTime, as
 * measured by Utils.GetTimeStamp(true).
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
namespace Casual
{
    public class psnotice : MonoBehaviour
    {
        private float lastTime;
        private float currTime;
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
        // Start is called before the first frame update
        void Start()
        {
            lastTime = Time.time;
            CheckSubscribe();
        }
        //每次获取实时通知后 自动订阅问答 一分钟订阅一次
        public void CheckSubscribe()
        {
            PsNoticeReminders.SubscribeTips();
        }

        // 定时器
        public void subscribeCoroutine()
        {
            long tempTime = Utils.GetTimeStamp(true) - PsNoticeReminders.tipTime;
            if (tempTime > 60)//如果时间大于60秒 就订阅一次
            { 
                PsNoticeReminders.SubscribeTips();
            }
        }
        void Update()
        {
            currTime = Time.time;
            // 计算经过的时间
            if (currTime - lastTime >= 1)
            {
                subscribeCoroutine();
                lastTime = currTime;
            }
        }

    }

}
