using UnityEngine;

/// <summary>
/// Calls DotManager.Show7Task each time the panel becomes enabled.
/// </summary>
public class UIDailyMissionPanel : MonoBehaviour {
	void OnEnable () {
			DotManager.Show7Task();
	}

	void Update () {
		
	}

}
