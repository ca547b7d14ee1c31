/*
 * Builds a lookup from bow ID to BowUI by walking the Content1 to Content5 children of
 * Scroll/Content and the Bow01 to Bow06 entries inside each. Each time the panel is enabled, it
 * reports the view to DotManager and shows the name of the bow in GameController.currentBow. Init
 * must fill the lookup before the panel is enabled, or the name lookup in UpdateUse throws on the
 * empty dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Casual;

public class UIBowStorePanel : MonoBehaviour {

    [Header ("选中的弓箭昵称")]
    public Text bowName;

    private Dictionary<int, BowUI> bows = new Dictionary<int, BowUI> ();

    public void Init () { 
        InitData ();
    }

    private void OnEnable () {
        DotManager.ShowBow();
        UpdateUse ();
    }
    private void InitData () {
        // The lookup is filled only once, so repeated Init calls keep the first result.
        if (bows.Count != 0)
            return;
        GameObject objContent = this.transform.Find ("Scroll/Content").gameObject;
        Transform objType = null;
        GameObject obj = null;
        BowUI bowUI = null;
        for (int i = 1; i < 6; i++) {
            // Content
            objType = objContent.transform.Find ("Content" + i);
            for (int j = 1; j < 7; j++) {
                // Bow
                obj = objType.Find ("Bow0" + j).gameObject;
                if (obj != null) {
                    bowUI = obj.GetComponent<BowUI> ();
                    if (bowUI != null) {
                        bows.Add (bowUI.ID, bowUI);
                    }
                }
            }
        }
    }
    public void UpdateUse () {
        int idx = GameController.instance.currentBow;
        // A negative current bow is clamped to 0, so the entry with ID 0 supplies the name.
        if (idx <= 0)
            idx = 0;
        bowName.text = bows[idx].nameBow;
    }
}
