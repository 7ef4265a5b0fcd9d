/*
 * Runs the level-select screen and the level lifecycle through static state. Picking a button
 * calls LoadLevel with the brief flag. From the brief, loadFromBrief calls LoadLevel without it,
 * which clears the old level and stores the number in levelCache; LateUpdate then instantiates the
 * level and plane prefabs from Resources. Loading finishes only after both RegisterBikeDidLoad and
 * RegisterLevelDidLoad have been called, and then controls appear and playing is set.
 * LevelComplete and LevelCrash end a run, and LevelComplete saves stars and unlocks the next level
 * in PlayerPrefs.
 */
using UnityEngine;

public class Menu_LevelSelect : MonoBehaviour {
	
	public static string bikeString = "plane_707";
	public GameObject loadingScreen;
	public mobileControlsCS mobControls;
	public iPhoneTextCS phoneText;
	public GUITexture moreGamesButton;
	/// <summary>
	/// briefCache holds the level chosen while its brief is showing. levelCache holds a level
	/// waiting to be instantiated; -1 means none.
	/// </summary>
	static int briefCache = -1;
	static int levelCache = -1;
	public static Menu_LevelSelect self;
	public static string currentLevel = "lev_1";
	public static bool playing = false;
	public static bool loading = false;
	private static bool needsRefresh = false;
	private int frameCount = 0;
	public static bool has_selected_one_level = false;
	
	static GameObject bikeInstance;
	static GameObject levelInstance;
	
	bool escWasDown = false;
	
	public static int currentLevelID = 0;
	
	public static int levelFrameCount = 0;
	
	/// <summary>
	/// LoadingComplete needs both flags. ClearLevel clears each one when it destroys that instance.
	/// </summary>
	static bool level_has_loaded = false;
	static bool bike_has_loaded = false;
	static bool adDidLoad = false;
	
	void Awake() {
		self = this;
	}
	
	void refresh() {
		needsRefresh = false;
		// On first run level 1 is seeded as unlocked. Level buttons are scene objects named "1" to
		// "20".
		if(PlayerPrefs.GetInt("levelMax") == 0) {
			PlayerPrefs.SetInt("levelMax",1);
			PlayerPrefs.SetInt("badges_1",1);
		}
		for(int i=1;i<=20;i++) {
			if(GameObject.Find(i+"")) {
			
				int badges = PlayerPrefs.GetInt("badges_"+i, 0);
				GameObject.Find(i+"").collider.enabled = badges > 0 || Persistent.testing;
				
				
				
				Renderer rend = GameObject.Find(i+"").renderer;
				rend.enabled = true;
				// A badge count of 0 means locked, and its collider is off unless testing. 1 means
				// unlocked with no stars, and 2 to 4 are star counts. Any value outside 1 to 4
				// shows the lock material.
				switch(badges) {
					default:
						rend.material = Persistent.self.material_select_lock;
						break;
					case 1:
						rend.material = Persistent.self.materials_select_blank;
						break;
					case 2:
						rend.material = Persistent.self.material_select_one;
						break;
					case 3:
						rend.material = Persistent.self.material_select_two;
						break;
					case 4:
						rend.material = Persistent.self.material_select_full;
						break;
				}
			}
		}
		
		if(Persistent.testing) {
			// This loop has no existence check, so it expects all 20 buttons in the scene.
			for(int i=1;i<=20;i++) {
				GameObject.Find(i+"").GetComponent<MeshRenderer>().enabled = false;
			}
		}
	}
	
	void FixedUpdate() {
		if(playing)
			levelFrameCount++;
		frameCount++;
	}
	
	/// <summary>
	/// LoadLevel only records levelCache, and the actual load happens here. continueLoadingLevel
	/// resets the cache to -1, so each request is handled once. LoadLevel reactivates this object
	/// so that LateUpdate runs.
	/// </summary>
	private void LateUpdate() {
		if(levelCache > -1) {
			continueLoadingLevel(levelCache);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// Without a main camera no ray can be built, so all input is skipped.
		if(!Camera.main) {
			return ;
		}
		if(needsRefresh) {
			refresh();
		}
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		// F6 turns on testing for the session and refreshes the buttons, which makes every level
		// clickable.
		if(Input.GetKeyDown(KeyCode.F6) && !Persistent.testing) {
			Persistent.testing = true;
			refresh();
		}
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit)) {
			if ( Input.GetMouseButtonDown(0)) {
				if(hit.collider != null && hit.collider.gameObject.GetComponent<MeshRenderer>() != null) {
					
					// The mouse path needs a MeshRenderer on the hit object. Any other hit name is
					// parsed as a level number, and int.Parse throws if the name is not numeric.
					if(hit.collider.gameObject.name == "undo") {
						showIntro();
					} else if(hit.collider != null) {
						
						int lev = int.Parse(hit.collider.gameObject.name);
						LoadLevel(lev,true);
						
					}
				}
			}
		}
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began) {
				
				// Construct a ray from the current touch coordinates
				Ray ray2 = Camera.main.ScreenPointToRay(touch.position);
				RaycastHit hit2;
				if (Physics.Raycast(ray2, out hit2)) {
					if(hit2.collider != null && hit2.collider.gameObject.name == "undo") {
						showIntro();
					} else if(hit2.collider != null) {
						
						if(loadingScreen != null)
							loadingScreen.SetActive(true);
						
						// Touch hits other than "undo" are parsed as level numbers, as for the mouse.
						int lev = int.Parse(hit2.collider.gameObject.name);
						
						LoadLevel(lev,true);
					}
					
				}
			}
		}
		// Escape is only checked on the menu itself, not while loading or playing.
		if(!loading && !playing) {
			Persistent.checkEscapeKeyForExitScreen();
		}
	}
	
	public static void showIntro() {
		ClearLevel(false);
		LoopScript.reset();
		self.gameObject.SetActive(false);
		AdvertButton.hide();
		self.moreGamesButton.gameObject.SetActive(false);
		GoogleAnalytics.recordEvent("Level Select");
		AdvertButton.hide();
		if(MenuButton.currentAdvertButton != null) {
			MenuButton.currentAdvertButton.reLockButton();
		}
		
		Menu_Intro.self.gameObject.SetActive(true);
	}
	
	public static  void ClearLevel(bool reloadingSameLevel = false) {
		
		Persistent.doHintPause();
		ControlHandler.resetJoysticks();
		// Because this is forced to false, each call destroys the level as well as the plane and
		// sets currentLevelID to 0. That in turn makes continueLoadingLevel instantiate the level
		// prefab again.
		reloadingSameLevel = false;
		
		ControlHandler.throttleDown = false;
		// Resets the crash reason to its default for the next run.
		Persistent.crash_reason = Persistent.CRASH_REASON_TOOCLOSE;
		
		Persistent.self.radar_quad.SetActive(false);
		Persistent.self.velo_quad.SetActive(false);
		
		if(bikeInstance != null) {			
			Destroy(bikeInstance);
			bike_has_loaded = false;
		}
		if(!reloadingSameLevel && levelInstance != null) {			
			Destroy(levelInstance);
			level_has_loaded = false;
		}
		BatteryIndicator.flashArrow();
		Persistent.Toast(string.Empty);
		MeshRadar.clearTargets();
		Fire.clearList();
		if(!reloadingSameLevel) {
			currentLevelID = 0;
		}
		LevelScript.clearMe();
		Menu_Ingame.clearMe();
		ControlHandler.hideControls();
		iPhoneTextCS.clearMe();
		playing = false;
		levelFrameCount = 0;
		Wrapper.cleanup();
	}
	
	public static void nextLevel() {
		
		if(!Persistent.disableAds) AdHandler.showLargeAd();
		// Goes through the brief, so finishing level 5 shows the brief for level 6.
		LoadLevel(currentLevelID+1, true);
	}
	
	public static void restartLevel() {
		LoadLevel(currentLevelID, false);
	}
	
	public static void loadFromBrief() {
		LoadLevel(briefCache, false);
	}
	
	/// <summary>
	/// With showBrief, this only records the level and hides the menu behind the brief screen.
	/// Otherwise it marks loading, reactivates this object so LateUpdate will run, clears the old
	/// level and shows the loading screen.
	/// </summary>
	public static void LoadLevel(int inLevel, bool showBrief = false) {
		if(showBrief) {
			briefCache = inLevel;
			self.gameObject.SetActive(false);
			Menu_Ingame.showBriefScreen(inLevel);
		} else {
			loading = true;
			self.gameObject.SetActive(true);
			has_selected_one_level = true;
			levelCache = inLevel;
			AdvertButton.hide();
			LoopScript.reset();
			ClearLevel(false);
			self.loadingScreen.SetActive(true);
		}
	}
	
	static void continueLoadingLevel(int inLevel) {
		
		// Cleared first so the next LateUpdate does not load again.
		levelCache = -1;
		
		// The prefab name comes from the number; for example, 3 gives "lev_3".
		string lev = "lev_"+inLevel;
		
		// ClearLevel has already set currentLevelID to 0, so this passes for any level above 0.
		if(currentLevelID != inLevel) {
			levelInstance = (GameObject)Instantiate(Resources.Load(lev, typeof(GameObject)));
		}
		bikeInstance = (GameObject)Instantiate(Resources.Load(bikeString, typeof(GameObject)));
		
		currentLevel = lev;
		currentLevelID = inLevel;
		
		// Remembered so LevelComplete and LevelCrash know whether to show the advert button.
		adDidLoad = IASConnect.simpleAdvert(false);
		
		// Deactivating stops this menu's input handling and LateUpdate during play.
		self.gameObject.SetActive(false);
	}
	
	public static void show(bool goStraightToIntro = false) {
		if(Persistent.self != null && !Persistent.disableAds) {
			AdHandler.hideAdverts();
			AdHandler.showTopRightAdvert(true, false);
		}
		
		AdvertButton.hide();
		self.moreGamesButton.gameObject.SetActive(false);
		ClearLevel(false);
		CameraFollow2D.self.oldMode = true;
		CameraFollow2D.setCamPos();
		// Button refresh is deferred to the next Update, which runs because the object is
		// activated below.
		needsRefresh = true;
		if(self != null) {
			self.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// The two Register calls can come in either order, and LoadingComplete runs on the second.
	/// Calling either one again while both flags are still set runs LoadingComplete again.
	/// </summary>
	public static void RegisterBikeDidLoad() {
		bike_has_loaded = true;
		if(bike_has_loaded && level_has_loaded) {
			LoadingComplete();
		}
	}
	
	public static void RegisterLevelDidLoad() {
		level_has_loaded = true;
		if(bike_has_loaded && level_has_loaded) {
			LoadingComplete();
		}
	}
	
	private static void LoadingComplete() {
		CameraFollow2D.self.oldMode = false;
		ControlHandler.showControls();
		BatteryIndicator.goingForward = true;
		BatteryIndicator.force_update();
		self.loadingScreen.SetActive(false);
		self.phoneText.gameObject.SetActive(true);
		iPhoneTextCS.setText(string.Empty);
		self.moreGamesButton.gameObject.SetActive(true);
		
		if(!Persistent.disableAds) {
			AdHandler.hideAdverts();
		}
		
		Persistent.toastTimer = 1; //status quick fix for the Advert button being visible at the start of a level
		
		// Counts finished loads, restarts included.
		int numPlays = PlayerPrefs.GetInt("numPlays", 0);
		numPlays ++;
		PlayerPrefs.SetInt("numPlays", numPlays);
		
		GoogleAnalytics.recordEvent("Num Plays: "+numPlays);
		
		playing = true;
		loading = false;
		Persistent.self.radar_quad.SetActive(true);
		Persistent.self.velo_quad.SetActive(true);
	}
	
	public static void LevelComplete() {
		playing = false;
		BodyTrigger.finish = true;
		Motorcycle_Controller.isControllable = false;
		// levelMax only moves when the finished level is at or past it, and it stops at 20.
		// Finishing level 4 with levelMax 4 sets it to 5.
		if(PlayerPrefs.GetInt("levelMax") <= currentLevelID && PlayerPrefs.GetInt("levelMax") != 20) {
			PlayerPrefs.SetInt("levelMax", currentLevelID+1);
		}
		ControlHandler.hideBottomControls();
		Menu_Ingame.showLevelPassed();
		if(adDidLoad) AdvertButton.show();
		GoogleAnalytics.recordEvent("Level Passed: "+currentLevelID);
		self.moreGamesButton.gameObject.SetActive(false);
		
		iPhoneTextCS.self.gameObject.SetActive(false);
		
		showMiddleAdmob();
		
		MeshRadar.setPos();
		MeshVelo.setPos();
		
		Persistent.self.radar_quad.SetActive(false);
		Persistent.self.velo_quad.SetActive(false);
		
		// Stars range from 2 to 4, which matches the materials used in refresh. Taking every loop
		// but arriving late gives 3. The stored count only rises, never drops.
		int finalStars = 2; //made the level
		if(LoopScript.did_get_all_loops) { //good navigation
			finalStars ++;
		}
		if(Motorcycle_Controller.timeLeft > 0) { //arrived on time
			finalStars ++;
		}
		
		if(finalStars > PlayerPrefs.GetInt("badges_"+currentLevelID)) {
			PlayerPrefs.SetInt("badges_"+currentLevelID, finalStars);
		}
		
		// Unlocks the next level with 1 when it has no badge yet, keeping its stored stars; after
		// level 20 this writes badges_21, which the buttons never read.
		if(PlayerPrefs.GetInt("badges_"+(currentLevelID+1)) == 0) PlayerPrefs.SetInt("badges_"+(currentLevelID+1),1); //make the next map available.
	}
	
	/// <summary>
	/// A crash changes no badges and no levelMax.
	/// </summary>
	public static void LevelCrash() {
		
		playing = false;
		
		Menu_Ingame.showRestartScreenBasic();
		if(adDidLoad) AdvertButton.show();
		GoogleAnalytics.recordEvent("Level Failed: "+currentLevelID);
		
		self.moreGamesButton.gameObject.SetActive(false);
		iPhoneTextCS.self.gameObject.SetActive(false);
		
		showMiddleAdmob();
		
		Persistent.self.radar_quad.SetActive(false);
		Persistent.self.velo_quad.SetActive(false);
	}
	
	public static void showMiddleAdmob() {
		if(Persistent.self != null && !Persistent.disableAds) {
			AdHandler.hideAdverts();
			AdHandler.showTopRightAdvert(true, false);
		}
	}
}
