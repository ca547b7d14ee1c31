/*
 * The turntable main screen. On Start it announces itself with turntable_main_startup, marks the
 * turntable open in PopCount, finds its UI parts by path and hides the hand. It offers DOTween
 * effects: a looping wheel spin, a timed input mask and per-box shake loops kept in boxAminDic.
 * Update sends CMD_SEND_LAMP with type UPDATE6 every six seconds, and OnDestroy kills the tweens
 * and marks the turntable closed.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

namespace Casual
{
    public class TurntableMainView : MonoBehaviour
    {
        /// <summary>
        /// Counts down to the next lamp request; starting at 6 makes the first request come six
        /// seconds after the view appears.
        /// </summary>
        private float timer = 6;
        private Sequence sequence;
        private GameObject uiMask;
        private Transform uiBox1;
        private Transform uiBox2;
        private GameObject uiHand;
        private Transform uiTurnReward;
        private AppFacade facade;
        private Dictionary<int, Sequence> boxAminDic;

        // Start is called before the first frame update
        void Start()
        {
            facade = AppFacade.Instance as AppFacade;
            facade.SendNotification("turntable_main_startup", this);
            PopCount.CreateInstance().SetTurntableIsOpen(true);

            boxAminDic = new Dictionary<int, Sequence>();

            InitUI();
        }

        void InitUI ()
        {
            uiMask = transform.Find("ImageMask").gameObject;
            uiBox1 = transform.gameObject.transform.Find("ScrollView/Content/TurntableView/PanelBox/ImageBox01/ImageBoxClose");
            uiBox2 = transform.gameObject.transform.Find("ScrollView/Content/TurntableView/PanelBox/ImageBox02/ImageBoxClose");
            uiHand = transform.gameObject.transform.Find("ScrollView/Content/TurntableView/PanelTurntable/TurntableRoot/ImageHand").gameObject;
            uiTurnReward = transform.gameObject.transform.Find("ScrollView/Content/TurntableView/PanelTurntable/TurntableRoot/TurntableReward");
            HideHand();
        }

        public void PlayRotation ()
        {
            // Each loop turns 1860 degrees, five turns plus 60, in 50 seconds at constant speed,
            // and repeats forever until StopRotation kills it.
            uiTurnReward.DORotate(new Vector3(0, 0, 360 * 5 + 60), 50, RotateMode.FastBeyond360)
                        .SetEase(Ease.Linear)
                        .SetLoops(-1);
        }

        public void StopRotation ()
        {
            // DOKill kills every tween that targets this transform.
            uiTurnReward.DOKill();
        }

        public void ShowHand ()
        {
            uiHand.SetActive(true);
        }

        public void HideHand ()
        {
            uiHand.SetActive(false);
        }

        public void ShowMask (float time = 3.0f)
        {
            // A still-running mask is hidden and its sequence killed first, so a new call restarts
            // the timer rather than stacking two.
            if (sequence != null)
            {
                HideMask();
            }

            uiMask.SetActive(true);
            sequence = DOTween.Sequence();
            sequence.AppendInterval(time)
                .OnComplete(()=> {
                    HideMask();
                });
        }

        public void HideMask ()
        {
            uiMask.SetActive(false);
            if (sequence != null)
            {
                sequence.Kill(true);
                sequence = null;
            }
        }

        public void PlayBoxAmin (int idx)
        {
            // A box already shaking is left alone, so a second call does not start another loop.
            if(boxAminDic.ContainsKey(idx))
            {
                return;
            }

            // Any idx other than 1 shakes the first box: 0 and 5 both give uiBox1.
            Transform t = uiBox1;

            if (idx == 1)
            {
                t = uiBox2;
            }

            Sequence sequence = DOTween.Sequence();

            // One cycle swings between -15 and 15 degrees for 1.2 seconds, then holds at 0 for 1
            // second, 2.2 seconds in all, and loops forever.
            sequence.Append(t.DOLocalRotate(new Vector3(0, 0, -15), 0.15f));
            sequence.Append(t.DOLocalRotate(new Vector3(0, 0, 15), 0.3f));
            sequence.Append(t.DOLocalRotate(new Vector3(0, 0, -15), 0.3f));
            sequence.Append(t.DOLocalRotate(new Vector3(0, 0, 15), 0.3f));
            sequence.Append(t.DOLocalRotate(new Vector3(0, 0, 0), 0.15f));
            sequence.Append(t.DOLocalRotate(new Vector3(0, 0, 0), 1));
            sequence.SetLoops(-1);

            boxAminDic.Add(idx, sequence);

            
        }

        public void StopBoxAmin (int idx)
        {
            if (!boxAminDic.ContainsKey(idx))
            {
                return;
            }

            Sequence sequence = boxAminDic[idx];
            if (sequence != null)
            {
                sequence.Kill(true);
                sequence = null;
            }

            // Removing the key lets PlayBoxAmin start this box again.
            boxAminDic.Remove(idx);
        }

        void Update()
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                timer = 6f;
                 facade.SendNotification("CMD_SEND_LAMP", null, "UPDATE6");
            }
        }

        void OnDestroy()
        {
            // The mask sequence, the box shakes and the wheel's endless spin all go with the view.
            if(sequence != null)
            {
                sequence.Kill(true);
                sequence = null;
            }
            // Box loops are killed without completing, unlike the mask sequence.
            foreach (Sequence boxSequence in boxAminDic.Values)
            {
                boxSequence.Kill();
            }
            StopRotation();
            PopCount.CreateInstance().SetTurntableIsOpen(false);
        }
    }
}
