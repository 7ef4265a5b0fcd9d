using UnityEngine;

/// <summary>
/// Win screen wings: on reset it shows the wing for each objective earned.
/// </summary>
public class Winimation : MonoBehaviour {
	
	public static bool leftWing = true;
	public static bool rightWing = true;
	public static bool shouldReset = false;
	
	public GameObject leftWingObj;
	public GameObject rightWingObj;
	
	void Update () {
		if(shouldReset) {
			shouldReset = false;
			if(leftWingObj != null) {
				leftWingObj.SetActive(leftWing);
			}
			if(rightWingObj != null) {
				rightWingObj.SetActive(rightWing);
			}
		}
	}
}
