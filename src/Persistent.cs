using UnityEngine;

/// <summary>
/// Scene-wide settings, shared objects and materials, the toast text and the hint pause.
/// </summary>
public class Persistent : MonoBehaviour {
	
	public static Persistent self;
	
	public Camera secondCamera;
	public GameObject radar_quad;
	public GameObject velo_quad;
	public GUIText toastText;
	
	public Material material_select_lock;
	public Material materials_select_blank;
	public Material material_select_one;
	public Material material_select_two;
	public Material material_select_full;
	
	public static bool disableAds = false;
	public static bool disableIAS = false;
	public static bool disableHints = false;
	public static bool testing = false;
	public static bool analogue = false;
	public static bool shownRateScreen = false;
	public static bool isShowingInterstitial = false;
	
	public const int CRASH_REASON_TOOCLOSE = 0;
	public const int CRASH_REASON_ROUGH_LANDING = 1;
	public const int CRAASH_REASON_OUT_OF_MISSILES = 2;
	public const int CRAASH_REASON_OOB = 3;
	public static int crash_reason = CRASH_REASON_TOOCLOSE;
	
	/// <summary>
	/// Frames left on the toast; at 0 the toast clears and the advert button hides.
	/// </summary>
	public static int toastTimer = 0;
	const int toastDuration = 100;
	
	static bool hintPaused = false;
	
	void Awake() {
		self = this;
	}
	
	void Start () {
		disableUI();
		if(!disableAds) {
			AdHandler.init();
		}
	}
	
	void Update () {
		if(toastTimer > 0) {
			toastTimer--;
			if(toastTimer == 0) {
				if(toastText != null) {
					toastText.text = string.Empty;
				}
				AdvertButton.hide();
			}
		}
	}
	
	public static void Toast(string msg) {
		if(self != null && self.toastText != null) {
			self.toastText.text = msg;
		}
		toastTimer = toastDuration;
	}
	
	public static void checkEscapeKeyForExitScreen() {
		if(Input.GetKeyDown(KeyCode.Escape) && Menu_Ingame.self != null && !Menu_Ingame.self.backScreen.activeSelf) {
			Menu_Ingame.showBackScreen();
		}
	}
	
	public void disableUI() {
		ControlHandler.hideControls();
		AdvertButton.hide();
	}
	
	/// <summary>
	/// Holds the plane still while an indefinite hint waits; the frame loop keeps running.
	/// </summary>
	public static void doHintPause() {
		if(Motorcycle_Controller.self != null && Motorcycle_Controller.self.body != null) {
			Motorcycle_Controller.self.body.constraints = RigidbodyConstraints.FreezeAll;
			hintPaused = true;
		}
	}
	
	/// <summary>
	/// Lets the plane go if a hint held it, unless its start lock still holds it.
	/// </summary>
	public static void undoHintPause() {
		if(!hintPaused) {
			return;
		}
		hintPaused = false;
		Motorcycle_Controller plane = Motorcycle_Controller.self;
		if(plane != null && plane.body != null && !plane.locked) {
			plane.body.constraints = RigidbodyConstraints.None;
		}
	}
}
