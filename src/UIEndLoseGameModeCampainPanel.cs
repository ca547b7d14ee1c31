using UnityEngine;

public class UIEndLoseGameModeCampainPanel : MonoBehaviour {
	// Use this for initialization
	void OnEnable () {
			DotManager.ShowGameGameLost();
	}

	void Update () {
		
	}

}
