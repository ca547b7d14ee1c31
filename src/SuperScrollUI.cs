/*
 * Drives a paged, horizontally scrolling store panel for either bows or outfits, chosen by
 * isOutfit. Update watches mouse releases: a short tap on a tagged item or info button opens
 * details through UIManager, and a drag that moved the scroll snaps the content to a page with
 * AutoScroll. Each page has a price in valueAccessory and a list of its locked items in
 * listAccessoryLockeds, rebuilt by SetValueContentScroll. Buying runs a spin in order:
 * PressedUnlockBowBtn picks a step count, UnlockBow arms it, Update moves a highlight across the
 * locked items, and EndRandomBowCompleteBlackList grants the item it stops on.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class SuperScrollUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Pointer x recorded at the first scroll change after a press; AutoScroll compares the release
    /// x with it to get the swipe direction.
    /// </summary>
    [SerializeField] private float startPosXScroll;
    /// <summary>
    /// Width of one page in anchored units of contentScroll; page index, snap target and snap time
    /// are all derived from it.
    /// </summary>
    [SerializeField] private int sizeX;
    [SerializeField] private Vector2 sizeBox;
    /// <summary>
    /// Screen position of the last press; Update compares it with the release to tell a tap from a
    /// drag.
    /// </summary>
    private Vector3 mousePos;
    /// <summary>
    /// Set once the scroll moves after a press so the release snaps the page; every new press
    /// clears it.
    /// </summary>
    private bool isClick;

    [SerializeField] private GameObject infoObj;
    /// <summary>
    /// Set when the press landed on an Info-tagged button, so the release opens the info panel
    /// rather than an item.
    /// </summary>
    private bool isInfoObjActive;
    [SerializeField] private bool isOutfit;
    private bool isClickBtn;

    [SerializeField] private RectTransform contentScroll;
    [SerializeField] private List<GameObject> listAccessoryLockeds = new List<GameObject>();
    /// <summary>
    /// Index of the page shown; it picks the price in valueAccessory and the ID range of the locked
    /// items.
    /// </summary>
    private int curContent;
    [SerializeField] private Image[] scrollHorizontal;
    /// <summary>
    /// Item pressed last; curUIOfInfo keeps the item whose details were opened, which the info
    /// button shrinks along with itself.
    /// </summary>
    private RectTransform curUiClicked;
    private RectTransform curUIOfInfo;
    public ScrollRect scroll;
    [SerializeField]
    public int[] valueAccessory;

    [SerializeField]
    private GameObject unlock;
    [SerializeField]
    private Text valueUnlock;

    [SerializeField]
    private GameObject overShow;

    public GameObject randomSpin;
    /// <summary>
    /// curTime sums frame time between spin steps; rdAccessory is the last step index and
    /// curAccessory the next one.
    /// </summary>
    private float curTime;
    private bool isRandomAccessory;
    private int rdAccessory;
    private int curAccessory;

    private void OnEnable()
    {
        isClick = false;
        isClickBtn = false;
        curTime = 0;
        rdAccessory = 0;
        curAccessory = 0;
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // Less than 20 pixels of movement since the press is a tap; a longer move also cancels
            // a pending info press.
            if (Vector3.Distance(mousePos, Input.mousePosition) < 20)
            {
                // hien popup info
                if (isClickBtn)
                {
                    if (isInfoObjActive)
                    {
                        if (isOutfit)
                        {
                            UIManager.instance.PressedInfoBtnOutfitPanel();
                        }
                        else
                        {
                            UIManager.instance.PressedInfoBtnBowStorePanel();
                        }

                        isInfoObjActive = false;
                    }
                    else
                    {
                        curUIOfInfo = curUiClicked;
                        if (isOutfit)
                        {
                            UIManager.instance.PressedOutfitBtnOutfitPanel(curUiClicked.GetComponent<AccessoryUI>());
                        }
                        else
                        {
                            UIManager.instance.PressedBowBtnBowStorePanel(curUiClicked.GetComponent<BowUI>());
                        }
                    }
                }
            }
            else
            {
                isInfoObjActive = false;
            }

            // Snap only when the scroll actually moved during this press.
            if (isClick)
            {
                AutoScroll(Input.mousePosition.x);
            }
            // A tap counts once: the next release opens nothing without a new press on this panel.
            isClickBtn = false;
        }

        // A press starts a new gesture; OnValueScrollChanged sets isClick again once the drag
        // moves the content.
        if (Input.GetMouseButtonDown(0))
        {
            isClick = false;
        }

        // Every 0.1 s the highlight moves to the next locked item, wrapping with the modulo, until
        // step rdAccessory is done. With 3 items and rdAccessory 7 it makes 8 steps, about 0.8 s,
        // and stops on index 7 % 3 = 1.
        if (isRandomAccessory)
        {
            if (curAccessory <= rdAccessory)
            {
                curTime += Time.deltaTime;
                if (curTime > 0.1f)
                {
                    randomSpin.transform.position = listAccessoryLockeds[curAccessory % listAccessoryLockeds.Count].transform.position;
                    randomSpin.SetActive(true);
                    curTime = 0;
                    curAccessory++;
                    SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.spin);
                }
            }
            else
            {
                // The coroutine clears isRandomAccessory before its first wait, so it is started
                // only once.
                StartCoroutine(EndRandomBowCompleteBlackList());
            }
        }
    }

    public IEnumerator EndRandomBowCompleteBlackList()
    {
        isRandomAccessory = false;
        curAccessory = 0;

        yield return new WaitForSeconds(0.25f);

        // The flash runs 12 half-loops of 0.1 s, about 1.2 s, which fits inside the 1.5 s wait
        // below.
        randomSpin.GetComponent<TweenUI>().OnStartTweenColor();

        yield return new WaitForSeconds(1.5f);

        randomSpin.SetActive(false);
        if (!isOutfit)
        {
            // rdAccessory % Count is the item the last spin step highlighted, so the granted item
            // matches what the player saw.
            UIManager.instance.GetBowUnlockBowStorePanel(listAccessoryLockeds[rdAccessory % listAccessoryLockeds.Count].GetComponent<BowUI>());
            listAccessoryLockeds[rdAccessory % listAccessoryLockeds.Count].GetComponent<BowUI>().SetInfoBow();
        }
        else
        {
            UIManager.instance.GetOutfitUnlockOutfitPanel(listAccessoryLockeds[rdAccessory % listAccessoryLockeds.Count].GetComponent<AccessoryUI>());
            listAccessoryLockeds[rdAccessory % listAccessoryLockeds.Count].GetComponent<AccessoryUI>().SetLevelOutfit();
        }

        // Runs now because isRandomAccessory was cleared; it drops the granted item from the page
        // list and refreshes price and button.
        SetValueContentScroll();

        if (!isOutfit)
        {
            for (int i = 0; i < listAccessoryLockeds.Count; i++)
            {
                listAccessoryLockeds[i].GetComponent<BowUI>().SetColorBow();
            }
        }

        scroll.enabled = true;

        overShow.SetActive(true);
    }

    public void PressedUnlockBowBtn(int type)
    {
        if (type == 0)
        {
            DotManager.ClickSkinRandomLock();
        }
        else
        {
            DotManager.ClickBowRandomLock();
        }

        if (GameController.instance.gold < valueAccessory[curContent])
        {
            return;
        }

        infoObj.SetActive(false);
        // The negative price is handed to the coin effect for the cost being paid.
        StartCoroutine(UIManager.instance.EffectCoinMoneyPanel(-valueAccessory[curContent], false));
        if (listAccessoryLockeds.Count > 1)
        {
            // The integer Random.Range excludes its upper bound, so with 3 items this gives 6, 7
            // or 8 and the highlight circles the page at least twice before stopping.
            rdAccessory = Random.Range(listAccessoryLockeds.Count * 2, listAccessoryLockeds.Count * 3);
        }
        else
        {
            // A single item takes one step and stops on it.
            rdAccessory = 0;
        }

        // Scrolling stays off until the spin ends so curContent and the locked list cannot change
        // midway.
        scroll.enabled = false;

        unlock.SetActive(false);
        overShow.SetActive(false);

        if (!isOutfit)
        {
            for (int i = 0; i < listAccessoryLockeds.Count; i++)
            {
                listAccessoryLockeds[i].GetComponent<BowUI>().SetColorBeforeRandom();
            }
        }

        // Stops any running flash and resets the color so a new spin starts plain.
        randomSpin.GetComponent<Image>().DOKill();
        randomSpin.GetComponent<Image>().color = Color.white;

        StartCoroutine(UnlockBow());
    }

    public IEnumerator UnlockBow()
    {
        // Gives the hidden panels a 0.3 s pause before Update starts stepping.
        yield return new WaitForSeconds(0.3f);

        isRandomAccessory = true;
    }

    /// <summary>
    /// Snaps the content to a page after a swipe. Example with sizeX 800 and x -1000: posMod 200,
    /// page 1. Swiping left, 200 reaches the 100 threshold, so it moves to page 2 at x -1600 in 0.5
    /// * 600 / 400 = 0.75 s; swiping right it returns to -800 in 0.25 s.
    /// </summary>
    public void AutoScroll(float posMouseUpX)
    {
        // Content x is normally negative, so this mostly passes through the <= 0 test.
        if (contentScroll.anchoredPosition.x >= sizeX * 5 || contentScroll.anchoredPosition.x <= 0)
        {
            // Distance the content has travelled past the start of page curContent.
            int posMod = (int) Mathf.Abs(contentScroll.anchoredPosition.x) % sizeX;

            Vector2 curPosC = contentScroll.anchoredPosition;
            curContent = (int) Mathf.Abs(curPosC.x) / sizeX;

            // Release left of the start point means a swipe toward the next page.
            if (posMouseUpX - startPosXScroll < 0)
            {
                if (posMod >= sizeX * 0.125f)
                {
                    // On the last page it returns without snapping or updating the indicators.
                    if (curContent >= scrollHorizontal.Length - 1)
                    {
                        return;
                    }

                    curContent++;

                    // Snap time scales with the distance left: half a page takes 0.5 s.
                    contentScroll.DOAnchorPos(new Vector2(-curContent * sizeX, contentScroll.anchoredPosition.y), 0.5f * (Mathf.Abs(sizeX - posMod) / (sizeX / 2f))).SetEase(Ease.Linear);
                    SetValueContentScroll();
                }
                else
                {
                    contentScroll.DOAnchorPos(new Vector2(-curContent * sizeX, contentScroll.anchoredPosition.y), 0.5f * (posMod / (sizeX / 2f))).SetEase(Ease.Linear);
                }
            }
            else
            {
                // Swiping back keeps the next page only when the content had reached 87.5 % of the
                // way to it.
                if (posMod >= sizeX * 0.875f)
                {
                    curContent++;

                    contentScroll.DOAnchorPos(new Vector2(-curContent * sizeX, contentScroll.anchoredPosition.y), 0.5f * (Mathf.Abs(sizeX - posMod) / (sizeX / 2f))).SetEase(Ease.Linear);
                }
                else
                {
                    contentScroll.DOAnchorPos(new Vector2(-curContent * sizeX, contentScroll.anchoredPosition.y), 0.5f * (posMod / (sizeX / 2f))).SetEase(Ease.Linear);
                    SetValueContentScroll();
                }
            }

            // Shows the ImageSel child of the current page indicator only; indicators without it
            // are skipped.
            Transform curScrollLock = null;
            for (int i = 0; i < scrollHorizontal.Length; i++)
            {
                curScrollLock = scrollHorizontal[i].transform.Find("ImageSel");
                if (curScrollLock != null)
                    curScrollLock.gameObject.SetActive(i == curContent);
            }
        }
    }

    public void SetValueContentScroll()
    {
        // Left unchanged during a spin, since the winner is looked up by index in this list.
        if (isRandomAccessory)
        {
            return;
        }

        if (!isOutfit)
        {
            listAccessoryLockeds.Clear();
            int curNumAcc = 0;
            // Bow IDs 6*page to 6*page+5 belong to a page, so page 1 holds 6 to 11. The loop stops
            // at the first larger ID, so later entries are never checked.
            for (int i = 0; i < UIManager.instance.bowUI.Count; i++)
            {
                if (UIManager.instance.bowUI[i].ID >= curContent * 6)
                {
                    if (UIManager.instance.bowUI[i].ID >= (curContent + 1) * 6)
                    {
                        break;
                    }
                    else
                    {
                        listAccessoryLockeds.Add(UIManager.instance.bowUI[i].gameObject);
                        curNumAcc++;
                    }
                }
            }

            // The unlock button is shown only while the page still has locked items.
            if (curNumAcc > 0)
            {
                unlock.SetActive(true);
                valueUnlock.text = "" + valueAccessory[curContent];
            }
            else
            {
                unlock.SetActive(false);
            }
        }
        else
        {
            listAccessoryLockeds.Clear();
            int curNumAcc = 0;
            // Outfit IDs 6*page+1 to 6*page+6 belong to a page, so page 1 holds 7 to 12.
            for (int i = 0; i < UIManager.instance.outfitLockeds.Count; i++)
            {
                if (UIManager.instance.outfitLockeds[i].ID > curContent * 6)
                {
                    if (UIManager.instance.outfitLockeds[i].ID > (curContent + 1) * 6)
                    {
                        break;
                    }
                    else
                    {
                        listAccessoryLockeds.Add(UIManager.instance.outfitLockeds[i].gameObject);
                        curNumAcc++;
                    }
                }
            }

            if (curNumAcc > 0)
            {
                unlock.SetActive(true);
                valueUnlock.text = "" + valueAccessory[curContent];
            }
            else
            {
                unlock.SetActive(false);
            }
        }

        SetUnlockBtn();
    }

    public void SetUnlockBtn()
    {
        // A price of 0 hides the button; too little gold greys it out and stops its animation;
        // otherwise layer 0 restarts its current state from the start.
        if (valueAccessory[curContent] == 0)
        {
            unlock.gameObject.SetActive(false);
            return;
        }

        if (GameController.instance.gold < valueAccessory[curContent])
        {
            unlock.GetComponent<Button>().interactable = false;
            unlock.GetComponent<Animator>().enabled = false;
        }
        else
        {
            unlock.GetComponent<Button>().interactable = true;
            unlock.GetComponent<Animator>().enabled = true;
            unlock.GetComponent<Animator>().Play(0, 0, 0);
        }
    }

    public void OnValueScrollChanged()
    {
        // Only the first change after a press plays the sound and records the swipe start.
        if (isClick == false)
        {
            SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.scroll);
            startPosXScroll = Input.mousePosition.x;
        }

        isClick = true;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        mousePos = eventData.position;
        if (eventData.pointerCurrentRaycast.gameObject != null)
        {
            // An item press: the tagged object's parent is the item, shrunk to 0.9 while held.
            if (eventData.pointerCurrentRaycast.gameObject.CompareTag("HetTenDep"))
            {
                isClickBtn = true;
                curUiClicked = eventData.pointerCurrentRaycast.gameObject.transform.parent.GetComponent<RectTransform>();
                curUiClicked.localScale = new Vector3(0.9f, 0.9f, 1.0f);
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.clickButtonInfoScroll);
            }
            else if (eventData.pointerCurrentRaycast.gameObject.CompareTag("Info"))
            {
                isClickBtn = true;
                eventData.pointerCurrentRaycast.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
                // Info press: shrinks the button and the item opened last.
                curUIOfInfo.localScale = new Vector3(0.9f, 0.9f, 1.0f);
                isInfoObjActive = true;
                SoundAndAudioManager.instance.SetAudioOther(SoundAndAudioManager.instance.scroll);
            }
            else
            {
                isClickBtn = false;
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Release restores the pressed item and, after an info press, the info object and last
        // opened item.
        if (curUiClicked != null)
            curUiClicked.localScale = Vector3.one;
        if (isInfoObjActive)
        {
            infoObj.transform.localScale = Vector3.one;
            curUIOfInfo.localScale = Vector3.one;
        }
    }
}
