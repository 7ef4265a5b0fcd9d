/*
 * Keeps one lasting set of in-game overlay screens and exposes static methods that turn them on:
 * the brief, enjoy, rate, win, restart and exit screens. Other classes reach the screens through
 * the static self that Awake sets; every static method except clearMe uses self without a null
 * check, so Awake must have run first. ClearLevel calls clearMe to hide every overlay when a level
 * is torn down. Result screens write the same text into pairs of GUIText fields, and
 * showRestartScreen also updates the best distance and medal saved in PlayerPrefs.
 */
using UnityEngine;
using LitJson;

public class Menu_Ingame : MonoBehaviour {
	
	public static Menu_Ingame self;
	
	public GameObject WinScreen;
    public GameObject WinScreenLastLevel;
	public GameObject RestartScreen;
	public GameObject MenuBackground;
	public GameObject enjoyScreen;
	public GameObject rateScreen;
	public GameObject clickGuard;
	public GameObject RestartScreenBasic;
	public GameObject briefScreen;
	public GameObject backScreen;
	public BriefReader briefReader;
	
	public GUIText medalText1;
	public GUIText medalText2;
	public GUIText bestScore1;
	public GUIText bestScore2;
	public GUIText myScore1;
	public GUIText myScore2;
	
	public GUIText restartText1;
	public GUIText restartText2;
	
	public GUIText winText1;
	public GUIText winText2;

	static bool created = false;
	public static bool shownOneBrief = false;
	/// <summary>
	/// The index matches the medal integer stored in PlayerPrefs. showRestartScreen only writes 0
	/// to 4, so the last entry shows only if a stored value is 5.
	/// </summary>
	public static string[] medalNames = new string[] {"Bronze","Silver","Gold","Platinum","Awesome", "Cheater"};
	
	/// <summary>
	/// Hides all ten overlay objects. Before Awake has set self it does nothing.
	/// </summary>
	public static void clearMe() {
		if(self != null) {
			self.WinScreen.SetActive(false);
            self.WinScreenLastLevel.SetActive(false);
			self.RestartScreen.SetActive(false);
			self.MenuBackground.SetActive(false);
			self.enjoyScreen.SetActive(false);
			self.rateScreen.SetActive(false);
			self.clickGuard.SetActive(false);
			self.RestartScreenBasic.SetActive(false);
			self.briefScreen.SetActive(false);
			self.backScreen.SetActive(false);
		}
	}
	
	/// <summary>
	/// The first instance survives scene loads and becomes self. Any later copy destroys itself, so
	/// the static references keep pointing at one set of screens. The click guard is sized to the
	/// whole screen so it covers everything behind an overlay.
	/// </summary>
	void Awake() {
        if(!created) {
            DontDestroyOnLoad(gameObject);
            created = true;
			self = this;
			if(clickGuard != null) {
				clickGuard.GetComponent<GUITexture>().pixelInset = new Rect(0, 0, Screen.width, Screen.height);
			}
        } else {
			Destroy(gameObject);	
		}
    }

	public static void showBriefScreen(int inLevel) {
		// The reader is pointed at this menu's BriefReader before it is filled for the level.
		BriefReader.self = self.briefReader;
		BriefReader.setValuesForLevel(inLevel);
		Persistent.self.disableUI();
		self.clickGuard.SetActive(true);
		self.briefScreen.SetActive(true);
		// The static shownOneBrief limits the large advert to the first brief of the run.
		if(!shownOneBrief) {
			shownOneBrief = true;
			AdHandler.showLargeAd();
		}
	}
	
	public static void showEnjoyScreen() {
		Persistent.self.disableUI();
		self.enjoyScreen.SetActive(true);
		self.clickGuard.SetActive(true);
	}
	
	public static void showRateScreen() {
		clearMe();
		iPhoneTextCS.clearMe();
		ControlHandler.hideControls();
		AdHandler.hideAdverts();
		self.rateScreen.SetActive(true);
		self.clickGuard.SetActive(true);
		AdvertButton.hide();
	}
	
	public static void showLevelPassed() {
		// Each wing stays set unless its penalty applies. If both penalties apply, the off-course
		// text overwrites the late-arrival text and both wings are cleared.
		Winimation.leftWing = true;
		Winimation.rightWing = true;
		string msg = "Full completion!";
		if(Motorcycle_Controller.timeLeft <= 0) {
			msg = "Penalty: Late arrival!";
			Winimation.leftWing = false;
		}
		if(!LoopScript.did_get_all_loops) {
			msg = "Penalty: Went off course!";
			Winimation.rightWing = false;
		}
		Winimation.shouldReset = true; 
		self.winText1.text = msg;
		self.winText2.text = msg;
        // Level 20 uses its own win screen. Every other level uses WinScreen.
        if (Menu_LevelSelect.currentLevelID != 20)
        {
            self.WinScreen.SetActive(true);
        }
        else
        {
            self.WinScreenLastLevel.SetActive(true);
        }
	}
	
	public static void showBackScreen(int nextScreen = 0) {
		// Swaps the follow camera for Persistent's second camera, and pauses only while a level is
		// playing. hideBackScreen reverses the same steps.
		CameraFollow2D.self.GetComponent<Camera>().enabled = false;
		Persistent.self.secondCamera.enabled = true;
		if(Menu_LevelSelect.playing) {
			Motorcycle_Controller.pause();
		}
		self.backScreen.SetActive(true);
		AdHandler.hideAdverts();
		GoogleAnalytics.recordEvent("Exit Screen: "+Menu_LevelSelect.currentLevelID);
	}
	
	public static void hideBackScreen() {
		Persistent.self.secondCamera.enabled = false;
		CameraFollow2D.self.GetComponent<Camera>().enabled = true;
		if(Menu_LevelSelect.playing) {
			Motorcycle_Controller.unpause();
		}
		self.backScreen.SetActive(false);
		GoogleAnalytics.recordEvent("ExitMenu: Level Continued: "+Menu_LevelSelect.currentLevelID);
	}
	
	public static void showRestartScreenBasic() {
		// Each check compares the same crash_reason value. A value that matches none keeps
		// "Crashed!".
		string msg = "Crashed!";
		if(Persistent.crash_reason == Persistent.CRASH_REASON_ROUGH_LANDING) {
			msg = "Crash Landing!";
		}
		if(Persistent.crash_reason == Persistent.CRASH_REASON_TOOCLOSE) {
			msg = "Blew yourself up!";
		}
		if(Persistent.crash_reason == Persistent.CRAASH_REASON_OUT_OF_MISSILES) {
			msg = "Out of missiles!";
		}
		if(Persistent.crash_reason == Persistent.CRAASH_REASON_OOB) {
			msg = "Shot down!";
		}
		
		self.restartText1.text = msg;
		self.restartText2.text = msg;
		
		ControlHandler.hideBottomControls();
		self.RestartScreenBasic.SetActive(true);
	}
	
	public static void showRestartScreen() {
		self.RestartScreen.SetActive(true);
		
		// The distance is floored before it is compared. For example, with bikePos 45.7 and a
		// stored best of 30, pos is 45, so best becomes 45 and medal becomes 2 (over 40 but not
		// over 100). The medal is only recomputed when the record is beaten. The thresholds are
		// strict, so a best of exactly 20 leaves the stored medal unchanged.
		float pos = Mathf.Floor(Motorcycle_Controller.bikePos);
		float best = PlayerPrefs.GetFloat("best", 0);
		int medal = PlayerPrefs.GetInt("medal", 0);
		if(pos > best) {
			best = pos;
			PlayerPrefs.SetFloat("best", best);
			if(best > 20)
				medal = 1;
			if(best > 40)
				medal = 2;
			if(best > 100)
				medal = 3;
			if(best > 200)
				medal = 4;
			PlayerPrefs.SetInt("medal", medal);
		}
		
		string med = "Medal: "+medalNames[medal];
		self.medalText1.text = med;
		self.medalText2.text = med;
		
		// best and pos are whole numbers after flooring, so they print without decimals, for
		// example "45m".
		string medBest = best+"m";
		self.bestScore1.text = medBest;
		self.bestScore2.text = medBest;
		
		string medMe = pos+"m";
		self.myScore1.text = medMe;
		self.myScore2.text = medMe;
	}
}
