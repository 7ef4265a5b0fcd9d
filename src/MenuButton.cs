/*
 * Turns a GUI texture into a button whose role is set by boolean flags, so one component can act
 * as restart, next level, ad, rating, input-mode choice and more. Update counts down a lock timer,
 * accepts keyboard shortcuts once it has run out, and asks clicked whether a press and release
 * landed on the texture. On a click it plays a sound, relocks for twice the default period and
 * runs the action of every flag that is set. clicked ignores input until a frame with no pointer
 * over the button, and only when the button's secondCamera flag matches the active camera.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {

    /// <summary>
    /// Lock period in Update calls; clickTimer counts down to -1, and while it is above -1 clicks
    /// and keyboard shortcuts are ignored.
    /// </summary>
    const int clickTimerDefault = 20;

    public bool secondCamera = false;

    public bool buttonActive = false;

    public bool restartButton = false;
    public bool menuButton = false;
    public bool nextButton = false;

    public bool yesEnjoyButton = false;
    public bool yesRateButton = false;
    public bool noRateButton = false;

    public bool fastButton = false;
    public bool analogueButton = false;
    public bool digitalButton = false;

    public bool restartIngame = false;
    public bool exitIngame = false;
    public bool submitButton = false;
    public bool highScoresButton = false;
    public bool adButton = false;
    public bool moreGamesButton = false;

    public bool briefButton = false;

    public bool preExit_AdButton = false;
    public bool preExit_ContinueButton = false;
    public bool preExit_ExitButton = false;

    public bool rateMeButton = false;
    

    public static string adURL = "";

    /// <summary>
    /// Restarts the 20-frame lock so the same action cannot fire again straight away.
    /// </summary>
    public void reLockButton() {
        clickTimer = clickTimerDefault;
    }

    // Use this for initialization
    void Start() {

    }

    private int clickTimer = clickTimerDefault;

    private bool wasDownInside = false;
    private int lastNumTouches = 0;

    public Vector3 startSize;

    void Awake() {
        // An ad button registers itself as the shared currentAdvertButton and starts locked;
        // startSize is kept as the rest size for the press enlargement.
        if (adButton) {
            currentAdvertButton = this;
            reLockButton();
        }
        startSize = transform.localScale;
    }

    bool had_period_where_no_fingers_down = false;

    /// <summary>
    /// On touch platforms this is true if any touch is over the texture; elsewhere it is true if
    /// the mouse is over it, pressed or not.
    /// </summary>
    bool anyFingersDown() {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            foreach ( Touch t in Input.touches ) {
                if (guiTexture.HitTest( t.position )) {
                    return true;
                }
            }
        } else {
            if (guiTexture.HitTest(Input.mousePosition)) {
                return true;
            }
        }
		return false;
	}
    
    bool clicked() {

        // The button responds only when its secondCamera flag matches whether Persistent's second
        // camera is enabled.
        if (secondCamera && !Persistent.self.secondCamera.enabled) return false;
        if (!secondCamera && Persistent.self.secondCamera.enabled) return false;

        // Arming step: no click is accepted until a frame with no pointer over the button, so a
        // touch or cursor already resting on it does not count. After a click, Update keeps the
        // button armed.
        if (!had_period_where_no_fingers_down) {
            had_period_where_no_fingers_down = !anyFingersDown();
        } else {
            if (clickTimer > -1) {
                wasDownInside = false;
                return false;
            }

            //touch (mobile)
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
                // Touch click: a frame with a touch on the texture sets wasDownInside, and a later
                // frame with fewer touches than the one before counts as the release. For example,
                // one touch inside followed by zero touches returns true. A frame with no touch on
                // the texture clears the flag.
                bool anyTouchesOutside = true;

                int numTouches = Input.touches.Length;

                foreach ( Touch t in Input.touches ) {
                    if ( guiTexture.HitTest( t.position ) ) {
                        anyTouchesOutside = false;
                    }
                }
                if (!anyTouchesOutside) wasDownInside = true;

                if ( wasDownInside && numTouches != lastNumTouches && lastNumTouches > numTouches ) {
                    wasDownInside = false;
                    lastNumTouches = numTouches;
                    return true;
                }
                if ( anyTouchesOutside ) wasDownInside = false;

                lastNumTouches = numTouches;

            //mouse (desktop)
            } else {
                // Mouse click: the button must be pressed and released while the cursor is over
                // the texture, and moving off it cancels.
                if (guiTexture.HitTest(Input.mousePosition)) {
                    if (Input.GetMouseButtonDown(0)) wasDownInside = true;
                    if (Input.GetMouseButtonUp(0)) {
                        if (wasDownInside == true) {
                            wasDownInside = false;
                            return true;
                        } else {
                            wasDownInside = false;
                        }
                    }
                } else {
                    wasDownInside = false;
                }
            }

            // While held inside, the button grows 0.01 on each axis; ad buttons are otherwise left
            // at their current scale.
            if (wasDownInside) {
                transform.localScale = startSize + new Vector3(0.01f, 0.01f, 0.01f);
            } else if (!adButton && !preExit_AdButton) {
                transform.localScale = startSize;
            }

            return false;
        }
        return false;
    }

    public static MenuButton currentAdvertButton;
    



    int numResets = 0;

    bool escWasDown = false;

    // Update is called once per frame
    void Update() {

        if (clickTimer > -1) {
            clickTimer--;
        }

        // Keyboard shortcuts only work while unlocked: Return or Space act for next, restart and
        // brief buttons, R restarts in game, and Escape closes the back screen through the
        // continue button.
        if (clickTimer == -1) {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space)) {
                if (nextButton) {
                    reLockButton();
                    doNextLevel();
                }
                if (restartButton) {
                    Menu_LevelSelect.restartLevel();
                    reLockButton();
                }
                if (briefButton) {
                    Menu_LevelSelect.loadFromBrief();//this is the exit level button
                    reLockButton();
                }
            }

            if (Input.GetKeyDown(KeyCode.R)) {
                if (restartIngame) {
                    Menu_LevelSelect.restartLevel();
                }
            }

            // Escape acts on release, and only after a press seen in an earlier frame, because the
            // press is recorded after this check.
            if ( Input.GetKeyUp( KeyCode.Escape ) &&
                    escWasDown ) {
                escWasDown = false;
                if ( preExit_ContinueButton ) {
                    reLockButton();
                    Menu_Ingame.hideBackScreen();
                }
            }
            if ( Input.GetKeyDown( KeyCode.Escape ) ) {
                escWasDown = true;
            }
        }

        if (clicked()) {
            had_period_where_no_fingers_down = true;
            if ( Persistent.self != null )
                SoundHandler.playClip( SoundHandler.self.clip_button, true, 1 );
            // Each click relocks for 40 frames, then every flag set on this button runs its action
            // in the order below.
            clickTimer = clickTimerDefault * 2;

            if (briefButton) {
                Menu_LevelSelect.loadFromBrief();
            }

            if (adButton) {
                GoogleAnalytics.recordEvent("IAS: IAS Ad Clicked: " + adURL);
                Application.OpenURL(adURL);
            }
            //--------------------------------------------------------------
            if (submitButton) {
                Persistent.Toast( "Connecting..." );
                PlayConnect.shareScore( PlayerPrefs.GetFloat( "best", 0 ) );
            }
            
            if ( rateMeButton ) {
                StaticBits.RateMe();
            }
            
            if (highScoresButton) {
                Persistent.Toast( "Connecting..." );
                PlayConnect.showLeaderboard();
            }
            
            //--------------------------------------------------------------
            if (restartButton || restartIngame) {
                Menu_LevelSelect.restartLevel();
                GoogleAnalytics.recordEvent("Level Restarted: " + Menu_LevelSelect.currentLevelID );
                // numResets belongs to this button instance; every fifth restart, such as the 5th,
                // 10th and 15th, also shows a large ad.
                numResets++;
                if (numResets >= 5 && numResets % 5 == 0) {
                    AdHandler.showLargeAd();
                }
            }

            //--------------------------------------------------------------
            if (menuButton || exitIngame) {
                Menu_LevelSelect.show(false);
                GoogleAnalytics.recordEvent("Back to Levelselect: " + Menu_LevelSelect.currentLevelID);
            }

            //--------------------------------------------------------------
            if ( nextButton ) {
                doNextLevel();
            }

            if ( noRateButton ) {
                doNextLevel();
            }

            if ( yesEnjoyButton ) {
                Menu_Ingame.showRateScreen();
            }

            if ( yesRateButton ) {
                StaticBits.RateMe();
                Menu_LevelSelect.show(false);
            }
            
            if ( moreGamesButton ) {
                GoogleAnalytics.recordEvent( "MoreGames button Click:" + Menu_LevelSelect.currentLevelID );
                Application.OpenURL( StaticBits.moreGamesURL );
            }

            if ( preExit_AdButton ) {
                if ( GetComponent<PreBanner>() ) {
                    GetComponent<PreBanner>().OnClick();
                }
                GoogleAnalytics.recordEvent( "ExitMenu: IAS Click: " + Menu_LevelSelect.currentLevelID );
            }

            if ( preExit_ContinueButton ) {
                Menu_Ingame.hideBackScreen();
            }

            if ( preExit_ExitButton ) {
                GoogleAnalytics.recordEvent( "ExitMenu: game quit " + Menu_LevelSelect.currentLevelID );
                Application.Quit();
            }

            // The input-mode choice needs both Persistent and the intro menu; it stores analogue
            // or digital and then continues from the intro.
            if (Persistent.self != null && Menu_Intro.self != null) {
                if (digitalButton) {
                    Persistent.analogue = false;
                    Menu_Intro.gogo();

                    if (Application.platform == RuntimePlatform.Android) {
                        NativeTools.doToast("Don't forget to rate the game if you enjoy it!");
                    }
                }

                if (analogueButton) {
                    Persistent.analogue = true;
                    Menu_Intro.gogo();


                    if (Application.platform == RuntimePlatform.Android) {
                        NativeTools.doToast("Don't forget to rate the game if you enjoy it!");
                    }
                }
            }
        }
    }

    void doNextLevel() {
        // From level 12 the enjoy screen, which leads to the rate screen, appears once, stored in
        // both PlayerPrefs and memory, instead of moving on.
        if ( Menu_LevelSelect.currentLevelID >= 12 &&
                PlayerPrefs.GetInt( "shownRateScreen" ) != 1 &&
                !Persistent.shownRateScreen) {
            // Both copies are written before the screen is shown, so any later call goes to one of
            // the other branches.
            PlayerPrefs.SetInt( "shownRateScreen", 1 );
            Persistent.shownRateScreen = true;
            Menu_Ingame.showEnjoyScreen();
        } else if ( Menu_LevelSelect.currentLevelID != 20 ) {
            Menu_LevelSelect.nextLevel();
        } else {
            Menu_LevelSelect.show(false);
        }
    }

    void OnMouseEnter() {
        buttonActive = true;//trash
    }

    void OnMouseExit() {
        buttonActive = false;//trash
    }

}
