/*
 * Shows a scrolling gallery of 16 bosses laid out as four pages of four cards under contentScroll.
 * Start fills each card once from Manager.instance.outfitOfBoss with a name, a spawned UI model
 * and an info button, while each OnEnable rewinds to the first page and shows or locks cards by
 * the player's level. The info button fills and opens objInfoPanel, and swipes snap to a page the
 * same way as the store scroll, moving the page dots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class UIArchivePanel : MonoBehaviour, IEventSystemHandler
{
    [SerializeField]
    private GameObject objInfoPanel;

    [SerializeField]
    private float startPosXScroll;
    [SerializeField]
    private int sizeX;

    [SerializeField]
    private RectTransform contentScroll;

    [SerializeField]
    private Image[] scrollDot;
    public ScrollRect scroll;

    private bool isClick;
    private int curContent;

    private OutfitOfPlayer[] bossList;
    private GameObject curShowBoss;

    public BossDelegate bossDelegate;

    public void Start()
    {
        bossList = Manager.instance.outfitOfBoss;
        ReadBoss(InitBoss);
    }

    void OnEnable()
    {
        DotManager.ShowCartoon();
        isClick = false;
        contentScroll.localPosition = new Vector3(0, 0, 0);

        UpdateDot(0);
        ReadBoss(UpdateBoss);
    }

    void ReadBoss(BossDelegate bossFunc)
    {
        // Maps the index to names: i = 5 gives PageArchive02 and Boss02. bossFunc is InitBoss from
        // Start and UpdateBoss from OnEnable.
        for (int i = 0; i < 16; i++)
        {
            GameObject page = Find(contentScroll.gameObject, "PageArchive0" + (i / 4 + 1));
            GameObject boss = Find(page, "Boss0" + (i % 4 + 1));

            bossFunc(boss, i);
        }
    }

    void UpdateBoss(GameObject boss, int idx)
    {
        GameObject objHero = Find(boss, "ObjHero");
        GameObject objLock = Find(boss, "ObjLock");

        // Card idx unlocks once level exceeds idx + 1, so level 3 shows cards 0 and 1.
        bool isUnlock = GameController.instance.level > idx + 1;
        objHero.SetActive(isUnlock);
        objLock.SetActive(!isUnlock);
    }

    void InitBoss(GameObject boss, int idx)
    {
        OufitController data = GetData(idx);
        GameObject objHero = Find(boss, "ObjHero");
        Find(objHero, "ImageBg/Text").GetComponent<Text>().text = data.nameOutfit;
        GameObject.Instantiate(data.outfitUI, Find(objHero, "ImageBg/ObjHeroBase").transform);
        // The lambda keeps this card's data, so each info button opens its own boss.
        Find(objHero, "ButtonInfo").GetComponent<Button>().onClick.AddListener(() => OnBtnClickInfo(data));
    }

    void OnBtnClickInfo(OufitController data)
    {
        ShowInfo(data);
    }

    void ShowInfo(OufitController data)
    {
        DotManager.ShowCartoonInfo();
        GameObject objContent = Find(objInfoPanel, "Content");
        Find(objContent, "ImageTitle/TextTitle").GetComponent<Text>().text = data.nameOutfit;
        Find(objContent, "TextDesc").GetComponent<Text>().text = "";
        Find(objContent, "TextDesc").GetComponent<Text>().DOText(data.infoOutfit, .5f, true);
        // The previous model is destroyed first, so the info panel shows one model at a time.
        if (curShowBoss != null) Destroy(curShowBoss);
        GameObject objHero = Find(objContent, "ImageDz/ObjHero");
        curShowBoss = Instantiate(data.outfitUI, objHero.transform);

        objInfoPanel.SetActive(true);
    }

    OufitController GetData(int idx)
    {
        return bossList[idx].outfit.GetComponent<OufitController>();
    }

    GameObject Find(GameObject baseObj, string path)
    {
        return baseObj.transform.Find(path).gameObject;
    }

    public void OnBtnClickCloseBase()
    {
        Find(gameObject, "ImageMask").GetComponent<Animator>().Play("Hide");
        Find(gameObject, "Content").GetComponent<Animator>().Play("Close");
        // Deactivation waits 0.5 s so the Hide and Close animations can play.
        StartCoroutine(HideBase());
    }

    public void OnBtnClickCloseInfo()
    {
        Find(objInfoPanel, "ImageMask").GetComponent<Animator>().Play("Hide");
        Find(objInfoPanel, "Content").GetComponent<Animator>().Play("Close");
        StartCoroutine(HideInfo());
    }

    IEnumerator HideBase()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }

    IEnumerator HideInfo()
    {
        yield return new WaitForSeconds(0.5f);
        objInfoPanel.SetActive(false);
    }

    private void Update()
    {
        // Snaps on release only when the scroll moved after the latest press.
        if (Input.GetMouseButtonUp(0) && isClick)
            AutoScroll(Input.mousePosition.x);
        if (Input.GetMouseButtonDown(0))
        {
            isClick = false;
        }
    }

    public void AutoScroll(float posMouseUpX)
    {
        // Same snap rule as the store scroll: 12.5 % of a page forward advances, and swiping back
        // keeps the next page only past 87.5 %.
        if (contentScroll.anchoredPosition.x >= sizeX * 5 || contentScroll.anchoredPosition.x <= 0)
        {
            int posMod = (int)Mathf.Abs(contentScroll.anchoredPosition.x) % sizeX;

            Vector2 curPosC = contentScroll.anchoredPosition;
            curContent = (int)Mathf.Abs(curPosC.x) / sizeX;
            if (posMouseUpX - startPosXScroll < 0)
            {
                if (posMod >= sizeX * 0.125f)
                {
                    if (curContent >= scrollDot.Length - 1)
                        return;
                    curContent++;
                    contentScroll.DOAnchorPos(new Vector2(-curContent * sizeX, contentScroll.anchoredPosition.y), 0.5f * (Mathf.Abs(sizeX - posMod) / (sizeX / 2f))).SetEase(Ease.Linear);
                }
                else
                {
                    contentScroll.DOAnchorPos(new Vector2(-curContent * sizeX, contentScroll.anchoredPosition.y), 0.5f * (posMod / (sizeX / 2f))).SetEase(Ease.Linear);
                }
            }
            else
            {
                if (posMod >= sizeX * 0.875f)
                {
                    curContent++;
                    contentScroll.DOAnchorPos(new Vector2(-curContent * sizeX, contentScroll.anchoredPosition.y), 0.5f * (Mathf.Abs(sizeX - posMod) / (sizeX / 2f))).SetEase(Ease.Linear);
                }
                else
                {
                    contentScroll.DOAnchorPos(new Vector2(-curContent * sizeX, contentScroll.anchoredPosition.y), 0.5f * (posMod / (sizeX / 2f))).SetEase(Ease.Linear);
                }
            }
            // The last-page return above skips this, leaving the dots as they were.
            UpdateDot(curContent);
        }
    }

    public void OnValueScrollChanged()
    {
        if (isClick == false)
        {
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.scroll);
            startPosXScroll = Input.mousePosition.x;
        }

        isClick = true;
    }

    void UpdateDot(int curIdx)
    {
        Transform curScrollDotSel = null;
        for (int i = 0; i < scrollDot.Length; i++)
        {
            curScrollDotSel = scrollDot[i].transform.Find("ImageSel");
            if (curScrollDotSel != null)
                curScrollDotSel.gameObject.SetActive(i == curIdx);
        }
    }

    public delegate void BossDelegate(GameObject obj, int idx);

}
