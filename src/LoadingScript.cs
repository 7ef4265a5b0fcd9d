/*
 * Counts app launches in PlayerPrefs, reports the count to analytics, then loads scene 1 once on
 * the first LateUpdate.
 */
using UnityEngine;

public class LoadingScript : MonoBehaviour {

    void Awake() {
        int num = PlayerPrefs.GetInt("numLoads", 0) + 1;
        PlayerPrefs.SetInt("numLoads", num);
        GoogleAnalytics.recordEvent( "Times Loaded: " + num);
    }

    bool calledLoad = false;

    void LateUpdate() {
        if (!calledLoad) {
            calledLoad = true;
            Debug.Log("here goes...");
            Application.LoadLevel(1);
        }
    }

}
