/*
 * Builds scene 1 in code by making objects with GameStart's helpers and filling in the fields of
 * the scripts added to them. build places the two cameras at menu height. It then creates the
 * shared handlers and the advert button, the intro and level select menus, and last the in-game
 * controls, hint parts and screens. Most menus and screens are made inactive as they are built,
 * and the scripts that hold them get references to show them later. buildControls and
 * buildBatteryIndicator share one array, and its order links the two.
 */
using UnityEngine;

/// <summary>
/// Scene 1, built in code: cameras, the shared handlers, the intro, the level select, the in-game
/// screens and the HUD, wired as the scripts expect their fields.
/// </summary>
public static class SceneBuilder {

	/// <summary>
	/// The menu camera, the intro's camera points and the level grid all sit at this height. In a
	/// level built by PrefabBuilder, nothing reaches above 15, which is the top of the no-fly box.
	/// </summary>
	const float menuY = 50f;

	/// <summary>
	/// Size of the radar and speed dials, which sit 0.666 in front of the camera: about a quarter
	/// of the screen's height, so the radar's box covers only the dial.
	/// </summary>
	const float dialSize = 0.2f;

	/// <summary>
	/// For GUITexture and GUIText, x and y are screen fractions measured from the bottom-left. The
	/// scale's w and h set the texture's size as a fraction of the screen, so the defaults give a
	/// box 0.15 wide and 0.08 high.
	/// </summary>
	static GameObject ui(string name, GameObject parent, float x, float y, float w = 0.15f, float h = 0.08f) {
		GameObject go = GameStart.scaled(GameStart.obj(name, parent, x, y), w, h, 1);
		go.AddComponent<GUITexture>();
		return go;
	}

	static GUIText text(string name, GameObject parent, float x, float y) {
		return GameStart.obj(name, parent, x, y).AddComponent<GUIText>();
	}

	static MenuButton button(string name, GameObject parent, float x, float y) {
		return ui(name, parent, x, y).AddComponent<MenuButton>();
	}

	/// <summary>
	/// Returns the same object, so a call can be wrapped around an object as it is built. In Unity
	/// an object deactivated this way stays hidden even when its parent is later shown, until
	/// something activates it.
	/// </summary>
	static GameObject hidden(GameObject go) {
		go.SetActive(false);
		return go;
	}

	public static void build() {
		// CameraFollow2D's Awake saves the camera's transform as the menu view that setCamPos
		// restores, so the camera must be at (0, menuY, -10) before that component is added.
		GameObject cam = GameStart.obj("Main Camera", null, 0, menuY, -10);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraFollow2D>();
		GameObject secondCam = GameStart.obj("Second Camera", null, 0, menuY, -10);
		secondCam.AddComponent<Camera>().enabled = false;

		Persistent persistent = GameStart.obj("Persistent").AddComponent<Persistent>();
		persistent.secondCamera = secondCam.GetComponent<Camera>();
		persistent.toastText = text("Toast", null, 0.5f, 0.8f);
		persistent.material_select_lock = new Material("select_lock");
		persistent.materials_select_blank = new Material("select_blank");
		persistent.material_select_one = new Material("select_one");
		persistent.material_select_two = new Material("select_two");
		persistent.material_select_full = new Material("select_full");
		persistent.radar_quad = hidden(GameStart.scaled(GameStart.obj("MeshRadar"), dialSize, dialSize, dialSize));
		GameStart.mesh(persistent.radar_quad);
		GameStart.box(persistent.radar_quad, true);
		MeshRadar radar = persistent.radar_quad.AddComponent<MeshRadar>();
		radar.mat_yellow = new Material("radar_yellow");
		radar.mat_green = new Material("radar_green");
		radar.mat_white = new Material("radar_white");
		radar.mat_red = new Material("radar_red");
		radar.mat_grey = new Material("radar_grey");
		persistent.velo_quad = hidden(GameStart.scaled(GameStart.obj("MeshVelo"), dialSize, dialSize, dialSize));
		GameStart.mesh(persistent.velo_quad);
		persistent.velo_quad.AddComponent<MeshVelo>().needleHolder = GameStart.obj("Needle", persistent.velo_quad);

		GameObject sound = GameStart.obj("SoundHandler");
		sound.AddComponent<AudioSource>();
		SoundHandler sounds = sound.AddComponent<SoundHandler>();
		sounds.clip_typewriter = new AudioClip();
		sounds.clip_button = new AudioClip();
		sounds.clip_pop = new AudioClip();
		sounds.clip_touch = new AudioClip();
		sounds.clip_gear_up = new AudioClip();
		sounds.clip_gear_down = new AudioClip();
		sounds.clip_stall = new AudioClip();

		LoopManager loops = GameStart.obj("LoopManager").AddComponent<LoopManager>();
		loops.mat_loop_enabled = new Material("loop_enabled");
		loops.mat_loop_disabled = new Material("loop_disabled");

		GameStart.obj("IASConnect").AddComponent<IASConnect>();

		// This button is left active here. Persistent's Start hides it through disableUI and
		// AdvertButton.hide.
		GameObject advert = ui("AdvertButton", null, 0.2f, 0.5f, 0.35f, 0.12f);
		AdvertButton advertButton = advert.AddComponent<AdvertButton>();
		advertButton.isMain = true;
		advertButton.adTexture = advert.GetComponent<GUITexture>();
		advert.AddComponent<MenuButton>().adButton = true;

		GameObject levelSelectObj = hidden(GameStart.obj("LevelSelect"));

		// The intro object sits at the origin, so its children's local positions are also world
		// positions. The follow point matches the main camera's start, and the look point lies 10
		// units straight ahead of it.
		Menu_Intro intro = GameStart.obj("Intro").AddComponent<Menu_Intro>();
		intro.levelSelect = levelSelectObj;
		intro.followObj = GameStart.obj("IntroCamPos", intro.gameObject, 0, menuY, -10);
		intro.lookObj = GameStart.obj("IntroLook", intro.gameObject, 0, menuY, 0);
		button("DigitalButton", intro.gameObject, 0.7f, 0.4f).digitalButton = true;
		button("AnalogueButton", intro.gameObject, 0.7f, 0.25f).analogueButton = true;
		button("RateMeButton", intro.gameObject, 0.9f, 0.1f).rateMeButton = true;

		Menu_LevelSelect levelSelect = levelSelectObj.AddComponent<Menu_LevelSelect>();
		// Centred at 0.5, 0.5 and sized 1 by 1, the loading screen covers the whole screen.
		levelSelect.loadingScreen = hidden(ui("LoadingScreen", null, 0.5f, 0.5f, 1f, 1f));
		levelSelect.mobControls = levelSelectObj.AddComponent<mobileControlsCS>();
		// The HUD sits at the top centre. iPhoneTextCS.setText writes both this GUIText and the
		// one on HUDShadow, and HUDShadow's zero local offset puts it on the same spot.
		GameObject hud = hidden(GameStart.obj("HUDText", null, 0.5f, 0.95f));
		hud.AddComponent<GUIText>();
		levelSelect.phoneText = hud.AddComponent<iPhoneTextCS>();
		levelSelect.phoneText.subFont = GameStart.obj("HUDShadow", hud);
		levelSelect.phoneText.subFont.AddComponent<GUIText>();
		// One object serves two menus: level select keeps its GUITexture and the intro keeps the
		// object itself.
		GameObject moreGames = hidden(ui("MoreGames", null, 0.75f, 0.9f));
		moreGames.AddComponent<MenuButton>().moreGamesButton = true;
		levelSelect.moreGamesButton = moreGames.GetComponent<GUITexture>();
		intro.moreGamesButton = moreGames;
		for(int i = 1; i <= 20; i++) {
			// The grid has five columns 3 apart and four rows 2 apart, counting down from menuY +
			// 3. For example, i = 1 goes to (-6, 53), i = 5 to (6, 53), i = 6 to (-6, 51), and i =
			// 20 to (6, 47). Each object is named with its level number as text.
			GameObject level = GameStart.obj(i + "", levelSelectObj, -6 + 3 * ((i - 1) % 5), menuY + 3 - 2 * ((i - 1) / 5), 0);
			GameStart.scaled(level, 1.5f, 1.5f, 0.2f);
			GameStart.mesh(level);
			GameStart.box(level);
		}
		// The undo block sits below and to the left of the grid's corner, at (-8.5, 45.5).
		GameObject undo = GameStart.scaled(GameStart.obj("undo", levelSelectObj, -8.5f, menuY - 4.5f, 0), 1, 1, 0.2f);
		GameStart.mesh(undo);
		GameStart.box(undo);

		// buildControls must run first, because buildBatteryIndicator reads the handler's controls
		// array by index.
		buildBatteryIndicator(buildControls());
		buildIngame();
	}

	static ControlHandler buildControls() {
		ControlHandler controls = GameStart.obj("ControlHandler").AddComponent<ControlHandler>();
		GameObject restart = hidden(ui("RestartIngame", null, 0.9f, 0.9f));
		restart.AddComponent<MenuButton>().restartIngame = true;
		GameObject exit = hidden(ui("ExitIngame", null, 0.1f, 0.9f));
		exit.AddComponent<MenuButton>().exitIngame = true;
		// The forward and reverse indicators share one spot. The battery indicator gets them as
		// indicator_on and indicator_off.
		GameObject forward = hidden(ui("Indicator_Forward", null, 0.9f, 0.4f, 0.08f, 0.12f));
		GameObject reverse = hidden(ui("Indicator_Reverse", null, 0.9f, 0.4f, 0.08f, 0.12f));
		GameObject hints = hidden(GameStart.obj("Hints"));
		// The order here is relied on: buildBatteryIndicator takes indices 2 and 3 as the
		// indicators and 4 as the hints parent. Reordering this array would wire the wrong
		// objects.
		controls.controls = new GameObject[] { restart, exit, forward, reverse, hints };
		// These are kept apart from controls so that hideBottomControls can hide them alone.
		controls.bottomControls = new GameObject[] { hidden(ui("Throttle", null, 0.9f, 0.15f)), hidden(ui("Stick", null, 0.1f, 0.15f)) };
		return controls;
	}

	static void buildBatteryIndicator(ControlHandler controls) {
		BatteryIndicator battery = GameStart.obj("BatteryIndicator").AddComponent<BatteryIndicator>();
		battery.indicator_on = controls.controls[2];
		battery.indicator_off = controls.controls[3];
		GameObject hints = controls.controls[4];
		// The hint parts hang under the Hints object, so hideControls hides them with it. Each
		// also starts inactive itself, so showing Hints does not reveal them.
		battery.backPanel = hidden(ui("HintPanel", hints, 0.5f, 0.7f, 0.6f, 0.1f)).GetComponent<GUITexture>();
		battery.textBit1 = text("HintText", hints, 0.5f, 0.7f);
		battery.textBit2 = text("HintShadow", hints, 0.5f, 0.7f);
		// text returns the GUIText component rather than its object, so the text objects are
		// deactivated here instead of through hidden.
		battery.textBit1.gameObject.SetActive(false);
		battery.textBit2.gameObject.SetActive(false);
		battery.arrow_left = hidden(ui("ArrowLeft", hints, 0.8f, 0.25f, 0.05f, 0.05f));
		battery.arrow_stick = hidden(ui("ArrowStick", hints, 0.2f, 0.25f, 0.05f, 0.05f));
		battery.arrow_switch = hidden(ui("ArrowSwitch", hints, 0.8f, 0.4f, 0.05f, 0.05f));
		battery.arrow_radar = hidden(ui("ArrowRadar", hints, 0.8f, 0.66f, 0.05f, 0.05f));
	}

	static void buildIngame() {
		GameObject root = GameStart.obj("MenuIngame");
		Menu_Ingame menu = root.AddComponent<Menu_Ingame>();

		menu.WinScreen = hidden(GameStart.obj("WinScreen", root));
		// Each text pair shares one position, and the second of each pair is named as the shadow.
		menu.winText1 = text("WinText", menu.WinScreen, 0.5f, 0.6f);
		menu.winText2 = text("WinShadow", menu.WinScreen, 0.5f, 0.6f);
		Winimation wings = menu.WinScreen.AddComponent<Winimation>();
		wings.leftWingObj = ui("LeftWing", menu.WinScreen, 0.4f, 0.45f);
		wings.rightWingObj = ui("RightWing", menu.WinScreen, 0.6f, 0.45f);
		button("WinNext", menu.WinScreen, 0.6f, 0.2f).nextButton = true;
		button("WinMenu", menu.WinScreen, 0.4f, 0.2f).menuButton = true;

		menu.WinScreenLastLevel = hidden(GameStart.obj("WinScreenLastLevel", root));
		button("LastMenu", menu.WinScreenLastLevel, 0.4f, 0.2f).menuButton = true;
		button("LastRestart", menu.WinScreenLastLevel, 0.6f, 0.2f).restartButton = true;

		menu.RestartScreen = hidden(GameStart.obj("RestartScreen", root));
		menu.medalText1 = text("MedalText", menu.RestartScreen, 0.5f, 0.7f);
		menu.medalText2 = text("MedalShadow", menu.RestartScreen, 0.5f, 0.7f);
		menu.bestScore1 = text("BestScore", menu.RestartScreen, 0.5f, 0.6f);
		menu.bestScore2 = text("BestShadow", menu.RestartScreen, 0.5f, 0.6f);
		menu.myScore1 = text("MyScore", menu.RestartScreen, 0.5f, 0.5f);
		menu.myScore2 = text("MyScoreShadow", menu.RestartScreen, 0.5f, 0.5f);
		button("ScoreSubmit", menu.RestartScreen, 0.3f, 0.35f).submitButton = true;
		button("ScoreHighScores", menu.RestartScreen, 0.7f, 0.35f).highScoresButton = true;
		button("ScoreRestart", menu.RestartScreen, 0.4f, 0.2f).restartButton = true;
		button("ScoreMenu", menu.RestartScreen, 0.6f, 0.2f).menuButton = true;

		// The background stays active and centred, half the screen wide and a quarter high, with
		// FixRatio added.
		menu.MenuBackground = GameStart.scaled(GameStart.obj("MenuBackground", root, 0.5f, 0.5f), 0.5f, 0.25f, 1);
		menu.MenuBackground.AddComponent<GUITexture>();
		menu.MenuBackground.AddComponent<FixRatio>();

		menu.enjoyScreen = hidden(GameStart.obj("EnjoyScreen", root));
		button("EnjoyYes", menu.enjoyScreen, 0.4f, 0.3f).yesEnjoyButton = true;
		button("EnjoyNo", menu.enjoyScreen, 0.6f, 0.3f).noRateButton = true;

		menu.rateScreen = hidden(GameStart.obj("RateScreen", root));
		button("RateYes", menu.rateScreen, 0.4f, 0.3f).yesRateButton = true;
		button("RateNo", menu.rateScreen, 0.6f, 0.3f).noRateButton = true;

		menu.clickGuard = hidden(ui("ClickGuard", root, 0, 0, 0, 0));

		menu.RestartScreenBasic = hidden(GameStart.obj("RestartScreenBasic", root));
		menu.restartText1 = text("RestartText", menu.RestartScreenBasic, 0.5f, 0.6f);
		menu.restartText2 = text("RestartShadow", menu.RestartScreenBasic, 0.5f, 0.6f);
		button("CrashRestart", menu.RestartScreenBasic, 0.4f, 0.2f).restartButton = true;
		button("CrashMenu", menu.RestartScreenBasic, 0.6f, 0.2f).menuButton = true;

		menu.briefScreen = hidden(GameStart.obj("BriefScreen", root));
		menu.briefReader = menu.briefScreen.AddComponent<BriefReader>();
		menu.briefReader.levelText = text("BriefLevel", menu.briefScreen, 0.5f, 0.7f);
		menu.briefReader.timeText = text("BriefTime", menu.briefScreen, 0.5f, 0.6f);
		button("BriefButton", menu.briefScreen, 0.5f, 0.45f).briefButton = true;

		menu.backScreen = hidden(GameStart.obj("BackScreen", root));
		for(int i = 1; i <= 3; i++) {
			// Banners sit at x 0.25, 0.5 and 0.75. Each is 0.25 wide, so neighbouring banners meet
			// edge to edge. Each star sits 0.1 right of and 0.1 above its banner's centre. One
			// object carries the texture, an AdvertButton drawing on it, a PreBanner numbered 1 to
			// 3 and a MenuButton.
			GameObject banner = ui("PreBanner" + i, menu.backScreen, 0.25f * i, 0.6f, 0.25f, 0.15f);
			banner.AddComponent<AdvertButton>().adTexture = banner.GetComponent<GUITexture>();
			PreBanner preBanner = banner.AddComponent<PreBanner>();
			preBanner.bannerID = i;
			preBanner.myStar = ui("Star" + i, menu.backScreen, 0.25f * i + 0.1f, 0.7f, 0.03f, 0.05f);
			MenuButton bannerButton = banner.AddComponent<MenuButton>();
			bannerButton.preExit_AdButton = true;
			bannerButton.secondCamera = true;
		}
		MenuButton continueButton = button("Continue", menu.backScreen, 0.35f, 0.2f);
		continueButton.preExit_ContinueButton = true;
		continueButton.secondCamera = true;
		MenuButton exitButton = button("Exit", menu.backScreen, 0.65f, 0.2f);
		exitButton.preExit_ExitButton = true;
		exitButton.secondCamera = true;
	}
}
