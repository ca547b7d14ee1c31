using UnityEngine;
using UnityEngine.UI;
using Casual;

/// <summary>
/// Shows the UI model of a rewarded outfit under heroBase. Each SetHero call and each disable
/// destroys the previous instance, so at most one model is kept.
/// </summary>
public class UIGetNewWeapon : MonoBehaviour {

	[Header ("奖励的角色UI载体")]
	public GameObject heroBase;
	private GameObject heroObj;

	void Start () {
	}

	void Destroy()
	{
		CleanHero();
	}
	void OnDisable () {
		CleanHero ();
	}

	public void SetHero( int id ) {
		CleanHero ();
		heroObj = GameObject.Instantiate(Manager.instance.outfitOfPlayers[id].outfit.GetComponent<OufitController> ().outfitUI, heroBase.transform);
	}

	public void CleanHero( ) {
		if ( heroObj != null ) {
			GameObject.Destroy ( heroObj );
		}
	}
}
