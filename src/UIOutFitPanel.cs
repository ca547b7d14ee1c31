using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Casual;

/// <summary>
/// Outfit store panel. It collects AccessoryUI entries by ID from Content1 to Content3, six OutFit
/// slots each, once. It shows the selected outfit's model and name, and SetSelect places the two
/// info panels over a chosen item. Outfit numbers used here count 0 as the default character and 1
/// upward as outfitOfPlayers entries, which is one more than GameController.currentOutfit.
/// </summary>
public class UIOutFitPanel : MonoBehaviour {
	public GameObject infoObjOutfitPanel;
	public GameObject infoObjOutfitTopPanel;
	[Header ("选中的角色UI载体")]
	public GameObject heroBase;

	[Header ("选中的角色昵称")]
	public Text heroName;

	private GameObject heroObj;
	private Dictionary<int, AccessoryUI> skins = new Dictionary<int, AccessoryUI> ();

	public void Init () { 
		InitData ();
	}

	private void OnEnable () {
		DotManager.ShowSkin ();
		UpdateUse (0);
	}
	private void InitData () {
		if (skins.Count != 0)
			return;
		GameObject objContent = this.transform.Find ("Scroll/Content").gameObject;
		Transform objType = null;
		GameObject obj = null;
		AccessoryUI bowUI = null;
		for (int i = 1; i < 4; i++) {
			// Content
			objType = objContent.transform.Find ("Content" + i);
			for (int j = 1; j < 7; j++) {
				// OutFit
				obj = objType.Find ("OutFit" + j).gameObject;
				if (obj != null) {
					bowUI = obj.GetComponent<AccessoryUI> ();
					if (bowUI != null) {
						skins.Add (bowUI.ID, bowUI);
					}
				}
			}
		}
	}
	public void SetSelect(bool state, AccessoryUI accessoryUI = null){
		infoObjOutfitPanel.SetActive (state);
		infoObjOutfitTopPanel.SetActive (state);
		if (accessoryUI != null) {
			// Both info panels move to the item's pick point and keep it as their parent
			// reference.
			infoObjOutfitPanel.transform.position = accessoryUI.pick.position;
			infoObjOutfitPanel.transform.GetComponent<InfoCharStoreUI> ().parent = accessoryUI.pick;
			infoObjOutfitTopPanel.transform.position = accessoryUI.pick.position;
			infoObjOutfitTopPanel.transform.GetComponent<InfoCharStoreUI> ().parent = accessoryUI.pick;
		}
	}
	public void UpdateUse(int idx = 0) {
		// Passing 0 means the current outfit: currentOutfit 2 gives 3, which shows
		// outfitOfPlayers[2] and skins[3]. A currentOutfit of -1 gives 0, which is the default
		// character.
		if (idx==0)
		{
			idx = GameController.instance.currentOutfit + 1;
		}
		SetSkin (idx);
		SetName (idx);
	}

	private void SetName(int currentOutfit) {
		Debug.Log ("SetName : " + currentOutfit);
		if (currentOutfit <= 0) {
			// The default character has no skins entry, so it gets a fixed name.
			heroName.text = "单身狗";
		} else {
			heroName.text = skins [currentOutfit].nameOutfit;
		}
	}

	private void SetSkin( int currentOutfit ) {
		Debug.Log ("SetSkin : " + currentOutfit);
		// The old model is destroyed before the new one is created, so heroBase holds one model.
		if ( heroObj != null ) {
			GameObject.Destroy ( heroObj );
		}

		// 0 是原始角色.
		if ( currentOutfit == 0 ) {
			heroObj = GameObject.Instantiate(Manager.instance.defaultOutfitOfPlayers.outfit.GetComponent<OufitController> ().outfitUI, heroBase.transform);
		}
		else {
			// outfitOfPlayers is zero-based while outfit numbers start at 1, hence the minus one.
			heroObj = GameObject.Instantiate(Manager.instance.outfitOfPlayers[currentOutfit - 1].outfit.GetComponent<OufitController> ().outfitUI, heroBase.transform);
		}
	}
}
