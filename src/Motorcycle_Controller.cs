/*
 * Drives a flying vehicle in Unity. Start moves the rig to the level start point, freezes the
 * rigidbody and resets the shared static race state, and FixedUpdate releases it once more than 40
 * Update frames have passed. On each unpaused fixed step while isGoodToGo holds, the code counts
 * down the timer and the no-fly countdown, refreshes the HUD text and calls doRotations.
 * doRotations eases the engine toward a throttle target and applies thrust, steering,
 * auto-levelling and lift, then animates the control surfaces and raycasts from the rear wheels to
 * find altitude, ground and water contact, and rough landings. Otherwise dampenPlane only slows
 * the body.
 */
using UnityEngine;

public class Motorcycle_Controller : MonoBehaviour
{

    public GameObject step_left;
    public GameObject step_right;
    public GameObject projector;

    public Material groundMaterial;
    public Material flightMaterial;

    public GameObject propellor1;
    public GameObject propellor2;
    public GameObject propellor3;
    public GameObject propellor4;

    /// <summary>
    /// True from Start until FixedUpdate releases the frozen constraints; while it is set, the
    /// unlock check runs each fixed step.
    /// </summary>
    [HideInInspector]
    public bool locked = true;

    public Rigidbody body;

    public WheelCollider wheel_front_left;
    public WheelCollider wheel_front_right;
    public WheelCollider wheel_rear_left;
    public WheelCollider wheel_rear_right;

    public GameObject[] flap_left;
    public GameObject[] flap_right;
    /// <summary>
    /// Flap angle in degrees: the target is set on a LevelScript state change, and the actual value
    /// closes 1/20 of the gap each doRotations step.
    /// </summary>
    private float flap_targ;
    private float flap_actual;

    public GameObject[] fold_left;
    public GameObject[] fold_right;
    public GameObject[] fold_mid;
    /// <summary>
    /// Fold angle in degrees; fold_actual closes 1/15 of the gap to fold_targ each doRotations
    /// step.
    /// </summary>
    private float fold_targ;
    private float fold_actual;
    

    public GameObject aileronL;
    public GameObject aileronR;
    public GameObject elevators;
    public GameObject elevators2;
    public GameObject rudder;

    /// <summary>
    /// Control-surface target angles in degrees; doRotations resets them to 0 each step and then
    /// sets them from the held inputs.
    /// </summary>
    public float aileronLtarg;
    public float aileronRtarg;
    public float elevatorsTarg;
    public float rudderTarg;

    /// <summary>
    /// Eased surface angles, each closing 1/10 of the gap to its target per step and written into
    /// the parts' local Euler angles.
    /// </summary>
    public float aileronLactual;
    public float aileronRactual;
    public float elevatorsActual;
    public float rudderActual;

    /// <summary>
    /// Seconds allowed per level, indexed by currentLevelID - 1, so level 3 reads 75; an ID outside
    /// 1 to 25 throws IndexOutOfRangeException in Start.
    /// </summary>
    public static float[] timeArray = new float[] { 60f, 70f, 75f, 50f, 85f, 150f, 110f, 120f, 130f, 100f, 140f, 85f, 110f, 80f, 85f, 60f, 140f, 80f, 50f, 80f, 100f, 100f, 100f, 100f, 100f }; 
        

    /// <summary>
    /// While timeAllowed is above 0, timeLeft counts down during flight and is shown in the HUD.
    /// </summary>
    public static float timeAllowed = 120f;
    public static float timeLeft = 120f;

    public static float bikePos = 0f;

    public GameObject camTargPos;
    public GameObject camTargPosUP;
    public GameObject camTargPosLeft;
    public GameObject camtargPosRight;

    public GameObject jetiTarget;

    /// <summary>
    /// crash is the request flag; crashed marks that Update has already handled it, after which
    /// crashCounter counts frames toward the restart prompt.
    /// </summary>
    public static bool crash = false;
    public static bool crashed = false;


    /// <summary>
    /// False during the start freeze and after a crash; FixedUpdate sets it true when it unlocks
    /// the body.
    /// </summary>
    public static bool isControllable = true;

    RaycastHit hit;

    AudioSource audioSource;
    float pitch;

    /// <summary>
    /// Body velocity along the body's own forward axis, taken from the latest doRotations step.
    /// </summary>
    public static float forwardSpeed = 0f;



    /// <summary>
    /// Current engine level, eased toward engineTarg. It scales thrust, lift, propeller spin and
    /// audio pitch, and a negative value reverses ground steering.
    /// </summary>
    public float enginePercent;
    public float engineTarg;
    /// <summary>
    /// maxSpeed caps the forward speed used for lift; forwardForce scales the thrust applied each
    /// step.
    /// </summary>
    private float maxSpeed = 6f;
    private float forwardForce = 600f;

    /// <summary>
    /// Audio pitch offset: it follows pitchTarg by 1/10 of the gap per Update frame.
    /// </summary>
    private float pitchTarg;
    private float pitchPercent;

    public static float missileTimerMax = 150f;
    public static float missileTimer = missileTimerMax;

    public static int numMissiles = 1;

    /// <summary>
    /// Mean downward ray distance from the two rear wheels minus 0.05, floored at 0 and forced to 0
    /// when on the ground.
    /// </summary>
    public static float altitude = 0f;

    /// <summary>
    /// Downward speed in body space. lastFallingSpeed holds the previous step's value for the
    /// landing check, and maxFallingSpeed is the crash threshold.
    /// </summary>
    private float fallingSpeed;
    private float lastFallingSpeed;
    private float maxFallingSpeed = 0.8f;

    private bool foldingOut;
    private bool foldingIn;

    private bool lastFoldingIn;
    private bool lastFoldingOut = true;

    /// <summary>
    /// -1 means no countdown. Otherwise the value drops once every 100 fixed steps: from 10 the
    /// code shows 11 toasts, (10) down to (0), and then crashes on reaching -1.
    /// </summary>
    private int noFlyTimer = -1;

    /// <summary>
    /// Set only in Start when a level was selected; pause and unpause reach the instance through
    /// it.
    /// </summary>
    public static Motorcycle_Controller self;


    /// <summary>
    /// Starts or restarts the 10-tick no-fly countdown, but only while the vehicle is controllable,
    /// unfinished and not crashed.
    /// </summary>
    public void inNoFlyZone()
    {
        if (isGoodToGo())
        {
            noFlyTimer = 10;
        }
    }
    /// <summary>
    /// Cancels the countdown and shows a toast, under the same isGoodToGo gate, so leaving a zone
    /// after a crash shows nothing.
    /// </summary>
    public void outNoFlyZone()
    {
        if (isGoodToGo())
        {
            noFlyTimer = -1;
            Persistent.Toast("Safe Zone");
        }
    }

    /// <summary>
    /// Gates FixedUpdate's flight work and the no-fly zone handlers.
    /// </summary>
    public bool isGoodToGo()
    {
        return isControllable && !BodyTrigger.finish && !crash;
    }
   
    void Start()
    {
        // Static fields survive between level loads, so the timer and counters are reset here.
        missileTimer = missileTimerMax;

        if (StartPoint.self != null) {
            // The parent carries the whole rig, so moving it keeps the child body and wheels in
            // their local layout.
            transform.parent.transform.position = StartPoint.self.transform.position;
			transform.parent.transform.rotation = StartPoint.self.transform.rotation;
			
		}
		
        trail1.gameObject.SetActive(false);
        trail2.gameObject.SetActive(false);

        bikePos = 0f;
        numMissiles = 5;

        // With no level selected, the whole rig is destroyed and the rest of the setup is skipped,
        // so self and audioSource stay unset.
        if (!Menu_LevelSelect.has_selected_one_level)
        {
            Destroy(this.gameObject.transform.parent.gameObject);
        }
        else
        {
            

            // Holds the body still until FixedUpdate sees frameCount above 40 and removes the
            // constraints.
            body.rigidbody.constraints = RigidbodyConstraints.FreezeAll;

            Input.multiTouchEnabled = true;

            crash = false;
            crashed = false;
            isControllable = false;

            // Example: currentLevelID 3 gives timeArray[2], so 75 seconds.
            timeAllowed = timeArray[Menu_LevelSelect.currentLevelID - 1];
            timeLeft = timeAllowed;

            locked = true;

            CameraFollow2D.self.camLookTarget = body.transform;
            CameraFollow2D.self.camPosTarget = camTargPos;
            CameraFollow2D.instantUpdate();


            audioSource = body.GetComponent<AudioSource>();

            self = this;
        }
        
    }




    void Update()
    {
        if (projector) {
            // A 90-degree X rotation points the projector down; it follows only the body's yaw.
            projector.transform.eulerAngles = new Vector3(90,body.transform.eulerAngles.y,0f);
        }

        // T switches the engine level between 1 and 5, and any value other than 1 becomes 1;
        // doRotations then eases it back toward engineTarg.
        if (isControllable && !BodyTrigger.finish && !crash && Input.GetKeyDown(KeyCode.T))
        {
            if (enginePercent == 1f)
            {
                enginePercent = 5f;
            }
            else
            {
                enginePercent = 1f;
            }
        }



        // In testing mode, holding the mouse over the MeshRadar collider forces the engine level
        // and target to 3.
        if (Persistent.testing && Input.GetMouseButton(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitx;

        
            if (Physics.Raycast(ray, out hitx))
            {
                if (hitx.collider != null)
                {
                    if (MeshRadar.self != null)
                    {
                        if (hitx.collider == MeshRadar.self.collider)
                        {
                            enginePercent = 3f;
                        engineTarg = 3f;
                        
                        }
                    }
                }
            }
        }

        // The first Update only registers the load and returns, so frameCount and everything below
        // start on the second frame.
        if (!didRegister)
        {
            didRegister = true;
            Menu_LevelSelect.RegisterBikeDidLoad();
            return;
        }

        if (crashed)
        {
            // Counts Update frames since the crash was handled; a restart is allowed only after
            // 30.
            crashCounter++;
        }
        else
        {
            crashCounter = 0;
        }

		if (Menu_LevelSelect.playing && !Menu_LevelSelect.loading) {
        	Persistent.checkEscapeKeyForExitScreen();
		}

        // A restart needs at least one frame with no touches after the crash delay, then a
        // throttle press; the flag is never cleared on this instance.
        if (crashCounter > 30)
        {
            if (Input.touchCount == 0)
            {
                had_a_small_period_where_nothing_was_getting_touched = true;
            }

            if (had_a_small_period_where_nothing_was_getting_touched)
            {
                    bool do_restart = false;

                        if (ControlHandler.throttleDown)
                        {
                            do_restart = true;
                        }

                    if (do_restart)
                    {
                        Menu_LevelSelect.restartLevel();
                    }
            }

        }

        // Runs once per crash, because crashed is set here; the camera stops tracking the body.
        if (isControllable && crash && !crashed)
        {
            CameraFollow2D.self.camLookTarget = null;

            GoogleAnalytics.recordEvent("Crash on level: " + Menu_LevelSelect.currentLevelID);


            isControllable = false;
            crashed = true;

        }

        if (crash || BodyTrigger.finish)
        {
            pitchTarg = 0f;
        }
        else
        {
            if (onGround) { 
                pitchTarg = enginePercent;
            }
            else
            {
                pitchTarg = enginePercent;
            }
        }

        // Example: with pitchTarg 1 from 0, pitchPercent goes 0.1, 0.19, 0.271 over three frames.
        pitchPercent += (pitchTarg - pitchPercent) / 10f;

        // pitch falls 2 per second and is held between 0.5 and 1.8, so the audio pitch is 0.5 plus
        // pitchPercent once it settles, about 1.5 at engine level 1.
        pitch = Mathf.Clamp(pitch - Time.deltaTime * 2f, 0.5f, 1.8f);
        audioSource.pitch = pitch + pitchPercent;

        frameCount++;

    }

    public static void pause()
    {
        // A time scale of 0 stops FixedUpdate; the paused flag and the mute cover the rest of the
        // instance.
        Time.timeScale = 0f;
        if (self != null)
        {
            self.paused = true;
            self.audioSource.volume = 0f;
        }
    }
    public static void unpause()
    {
        Time.timeScale = 1f;

        if (self != null)
        {
            self.paused = false;
            self.audioSource.volume = 1f;
        }
    }

    /// <summary>
    /// Formats a time with one decimal: 5 gives "5.0", 12.34 gives "12.3", 0.5 gives "0.5", and
    /// anything under 0.1 gives "0.0".
    /// </summary>
    private static string formatTime(float inVal)
    {
        // The "#.#" pattern drops a leading zero and a trailing ".0", which the checks below add
        // back.
        string returnVal = inVal.ToString("#.#");

        if (inVal < 0.1f)
        {
            returnVal = "0.0";
        }

        else if (inVal < 1f)
        {
            returnVal = "0" + returnVal;
        }

        if (returnVal.IndexOf(".") == -1)
        {
            returnVal = returnVal + ".0";
        }

        return returnVal;
    }

    void FixedUpdate()
    {   
        // While paused, nothing runs except the fixedFrameCount increment at the end.
        if (!paused)
        {
            if (locked)
            {
                if (!isControllable)
                {
                    // Waits for more than 40 Update frames, then frees the body and starts the
                    // engine sound.
                    if (frameCount > 40)
                    {
                        locked = false;
                        isControllable = true;
                        body.rigidbody.constraints = RigidbodyConstraints.None;
						
						if(Menu_LevelSelect.has_selected_one_level){
                        	audioSource.Play();
						}
						
                    }
                }
            }


            bool goodToGo = isGoodToGo();

            if (goodToGo)
            {
                if (LevelScript.state == LevelScript.STATE_FLIGHT)
                {
                    if (timeAllowed > 0)
                    {
                        // Subtracts a fixed 1/40 per step, whatever Time.fixedDeltaTime is, so 120
                        // seconds lasts 4800 fixed steps.
                        timeLeft -= (1f / 40f);
                        if (timeLeft < 0f)
                        {
                            timeLeft = 0f;
                        }
                    }
                }

				// The no-fly countdown ticks only every 100 fixed steps, with even counts showing
				// one message and odd counts the other.
				if(fixedFrameCount % 100 == 0){
                	if (noFlyTimer > -1)
                	{
		                if (noFlyTimer % 2 == 0)
		                {
		                    Persistent.Toast("Turn back! (" + noFlyTimer + ")");
		                }
		                else
		                {
		                    Persistent.Toast("No fly zone! (" + noFlyTimer + ")");
		                }
                    noFlyTimer--;
                    if (noFlyTimer == -1)
                    {
                        Persistent.crash_reason = Persistent.CRAASH_REASON_OOB;
                        BodyTrigger.currentTrigger.doCrash();
                    }
                	}

               	}

                missileTimer++;

                string message = string.Empty;

                // frameCount counts Update frames, so the HUD refresh follows render frames.
                // Example: currentId 3 and highestId 9 give "[Points:3/10] [Time: 42.5s]".
                if (frameCount % 10 == 0)
                {
                    int highestId = LoopScript.highestId + 1;
                    int currentId = LoopScript.currentId;

                    message = "[Points:" + currentId + "/" + highestId + "]";

                    if (timeAllowed > 0)
                    {
                        message += " [Time: " + formatTime(timeLeft) + "s]";
                    }

                    iPhoneTextCS.setText(message);

                    string tempUIText = (forwardSpeed * 100f).ToString("#.#");
                    if (forwardSpeed < 0.1)
                    {
                        tempUIText = "0.0";
                    }
                    if (forwardSpeed < 1f)
                    {
                        tempUIText = "0" + tempUIText;
                    }
                }

                // message is empty unless the block above ran, and the same frameCount check keeps
                // it from being written blank.
                if (frameCount % 10 == 0 && !hasShownLanding && iPhoneTextCS.self != null)
                {
                    iPhoneTextCS.self.GetComponent<GUIText>().text = message;
                    iPhoneTextCS.self.subFont.GetComponent<GUIText>().text = message;
                }


                if (!crash) {
                    doRotations(goodToGo);
                }

                // Edge detection against the previous step: trails turn on when the throttle is
                // pressed and off when it is released.
                if (lastThrottleDown && !ControlHandler.throttleDown)
                {
                    trail1.gameObject.SetActive(false);
                    trail2.gameObject.SetActive(false);
                }
                else
                {
                    if (ControlHandler.throttleDown && !lastThrottleDown)
                    {
                        trail1.gameObject.SetActive(true);
                        trail2.gameObject.SetActive(true);
                    }
                }



            }
            else
            {
                dampenPlane();
            }

            // Updated on every unpaused step, including crashed ones, so each edge is measured
            // against the step just before it.
            lastThrottleDown = ControlHandler.throttleDown;

        } //endif paused


        fixedFrameCount++;
    }

    /// <summary>
    /// Scales speed down each step: keeping 10% when finished or crashed, 94% after two grounded
    /// steps, and 95% otherwise (about 60% left after 10 steps).
    /// </summary>
    private void dampenPlane()
    {
        if (BodyTrigger.finish || crash)
        {
            body.angularVelocity = body.angularVelocity * 0.1f;
            body.velocity *= 0.1f;
        }
        else
        {
            if (onGround && lastOnGround)
            {

                body.angularVelocity = body.angularVelocity * 0.8f;
                body.velocity *= 0.94f;
            }
            else
            {
                body.angularVelocity = body.angularVelocity * 0.8f;
                body.velocity *= 0.95f;
            }
        }
    }

    void doRotations(bool goodToGo = true)
    {

        // Damping comes first, so the forces added below are not reduced in the same step.
        dampenPlane();

		// Steering power is the engine level to the fourth power, capped at 0.45: level 0.8 gives
		// 0.4096, and any level above about 0.82 hits the cap.
		float rotatePower = Mathf.Clamp(enginePercent * enginePercent * enginePercent * enginePercent, 0f, 0.45f);

        // At the 0.45 cap, turn, roll and pitch strengths are 0.1575, 0.1125 and 0.0675.
        float turnStrength = 0.35f * rotatePower;
        float rollStrength = 0.25f * rotatePower;
        float pitchStrength = 0.15f * rotatePower;

		aileronLtarg = 0f;
		aileronRtarg = 0f;
		rudderTarg = 0f;
		elevatorsTarg = 0f; 

		float aileronBigTarg = 40f; 
		float smallTarg = 20f;
		
		// Easing uses the target from the previous step, since engineTarg is recomputed below. A
		// nonzero target closes 1/300 of the gap; a zero target closes 1/100 above 0.55 and 1/50
		// above 0.1, and snaps to 0 at or below 0.1, negative values included.
		if (engineTarg != 0f)
        {
            enginePercent += (engineTarg - enginePercent) / 300f;
        }
        else
        {
            if (enginePercent > 0.55f)
            {
                if (engineTarg < enginePercent)
                {
                    enginePercent += (engineTarg - enginePercent) / 100f;
                }
                else
                {
                    enginePercent += (engineTarg - enginePercent) / 400f;
                }
            }
            else
            {
                if (enginePercent > 0.1f)
                {
                    enginePercent += (engineTarg - enginePercent) / 50f;
                }
                else
                {
                    enginePercent = 0;
                }

            }
        }

        // Skipped only when on the ground after finishing. On the ground, the target is 0.85 for
        // throttle or -0.4 for brake (brake wins), scaled by throttleAmount. In the air, it is
        // 0.65 plus 0.35 times throttleAmount, or 0.5 when braking.
        if (!onGround || !BodyTrigger.finish)
        {
            if (onGround)
            {
                engineTarg = 0f;
                if (ControlHandler.throttleDown)
                {
                    engineTarg = 0.85f;
                }
                if (ControlHandler.brakeDown)
                {
                    engineTarg = -0.4f;
                }

                engineTarg *= ControlHandler.throttleAmount;
            }
            else
            {
                float amountExtra = 0.35f * ControlHandler.throttleAmount;
                engineTarg = 0.65f + amountExtra;
                if (ControlHandler.brakeDown)
                {
                    engineTarg = 0.5f;
                }
            }


            // Example: with a 0.02 s step and engine level 1, the push is 600 × 0.02 = 12 along
            // the body's forward axis.
            Vector3 fwd = body.transform.forward * Time.fixedDeltaTime * forwardForce * enginePercent * 1f;

            body.AddForce(fwd);
        }


            //*Check for side roll control*
            //Left/right keys control side roll
            if (ControlHandler.leftDown)
            {

                // In the air, roll is added only within ±12 degrees, along with a small pitch and
                // a yaw term. On the ground, only yaw about world up is added, scaled by |engine|
                // capped at 0.2 and reversed when the engine runs backward.
                if (!onGround) {

                    if (validRoll())
                    {
                        body.angularVelocity += Quaternion.identity * body.transform.forward * rollStrength * ControlHandler.horzAmount;
                    }

                    body.angularVelocity += Quaternion.identity * body.transform.right * -pitchStrength * 0.1f * ControlHandler.horzAmount;

                    if (validYaw())
                    {
                        body.angularVelocity += Quaternion.identity * Vector3.up * -turnStrength * 0.3f * ControlHandler.horzAmount;
                    
                    }
                
                }
                else
                {
                    float dir = 1f;
                    if (enginePercent < 0f)
                    {
                        dir = -1f;
                    }
                    body.angularVelocity += Quaternion.identity * (dir * Vector3.up * -0.3f * Mathf.Clamp(Mathf.Abs(enginePercent), 0f, 0.2f));
                }

                // Surface targets are set even on the ground, and the pitch input below can
                // overwrite the ailerons.
                aileronLtarg = smallTarg;
                aileronRtarg = -smallTarg;
				rudderTarg = smallTarg;

            }

            // Mirrors the left branch with the roll and yaw signs flipped; the small pitch term
            // keeps the same sign.
            if (ControlHandler.rightDown)
            {

                if (!onGround)
                {

                    if (validRoll())
                    {
                        body.angularVelocity += Quaternion.identity * body.transform.forward * -rollStrength * ControlHandler.horzAmount;
                    }

                    body.angularVelocity += Quaternion.identity * body.transform.right * -pitchStrength * 0.1f * ControlHandler.horzAmount;

                    if (validYaw())
                    {
                        body.angularVelocity += Quaternion.identity * Vector3.up * -turnStrength * -0.3f * ControlHandler.horzAmount;
                    }
                }
                else
                {
                    float dir = 1f;
                    if (enginePercent < 0f)
                    {
                        dir = -1f;
                    }
                    body.angularVelocity += Quaternion.identity * (dir * Vector3.up * 0.3f * Mathf.Clamp(Mathf.Abs(enginePercent), 0f, 0.2f));

                }


                aileronLtarg = -smallTarg;
                aileronRtarg = smallTarg;
				rudderTarg = -smallTarg;

            }







            //*Check for forward/backward roll control*
            //Up/down keys control forward/backward roll
            

            if (ControlHandler.upDown)
            {

                // Nose input stops adding torque once the signed local X angle reaches 25 degrees;
                // the down branch stops at -25.
                if (getPitchDegrees() < 25f)
                {
                    body.angularVelocity += Quaternion.identity * body.transform.right * pitchStrength * ControlHandler.vertAmount;
                }



                // With pitch held, the aileron on the turning side takes the larger 40-degree
                // deflection and the other takes 20.
                if (ControlHandler.leftDown)
                {
                    aileronLtarg = -aileronBigTarg;
                    aileronRtarg = -smallTarg;

                }
                else
                {
                    if (ControlHandler.rightDown)
                    {
                        aileronLtarg = -smallTarg;
                        aileronRtarg = -aileronBigTarg;

                    }
                    else
                    {
                        aileronLtarg = -aileronBigTarg;
                        aileronRtarg = -aileronBigTarg;
                    }
                }

                elevatorsTarg = -smallTarg;
            }

            if (ControlHandler.downDown)
            {

                if (getPitchDegrees() > -25f)
                {
                    body.angularVelocity += Quaternion.identity * body.transform.right * -pitchStrength * ControlHandler.vertAmount;
                }


                if (ControlHandler.leftDown)
                {
                    aileronLtarg = aileronBigTarg;
                    aileronRtarg = smallTarg;

                }
                else
                {
                    if (ControlHandler.rightDown)
                    {
                        aileronLtarg = smallTarg;
                        aileronRtarg = aileronBigTarg;

                    }
                    else
                    {
                        aileronLtarg = aileronBigTarg;
                        aileronRtarg = aileronBigTarg;
                    }
                }


                elevatorsTarg = smallTarg;
            }

        // Each surface closes 1/10 of the gap per step: a target of 20 from 0 gives 2, then 3.8.
        aileronLactual += (aileronLtarg - aileronLactual) / 10f;
		aileronRactual += (aileronRtarg - aileronRactual) / 10f;
		rudderActual += (rudderTarg - rudderActual) / 10f;
		elevatorsActual += (elevatorsTarg - elevatorsActual) / 10f;
		
		// Each moving part is optional; a missing reference just skips that part.
		if(aileronL)
			aileronL.transform.localEulerAngles = new Vector3(aileronLactual,0f,0f);
		
		if(aileronR)
        aileronR.transform.localEulerAngles = new Vector3(aileronRactual,0f,0f);
		
		if(rudder)
        rudder.transform.localEulerAngles = new Vector3(0f,rudderActual,0f);
		
		if(elevators)
        elevators.transform.localEulerAngles = new Vector3(elevatorsActual,0f,0f);
		
		if(elevators2)
		elevators2.transform.localEulerAngles = new Vector3(elevatorsActual,0f,0f);

		// Auto-levelling works from signed angles in (-180, 180], so a bank of 350 reads as -10.
		float rollInDegrees = getRollDegrees();
		float pitchInDegrees = getPitchDegrees();

		//level out if no button input
		if (!ControlHandler.leftDown && !ControlHandler.rightDown && !ControlHandler.upDown && !ControlHandler.downDown)
		{
			// Angles within ±2 degrees are left alone. Otherwise the push is angle/180 with a
			// minimum size of 0.1: a roll of 30 gives 0.167, raised to 0.1, and a roll of 90 gives
			// 0.5.
			if(rollInDegrees < -2f || rollInDegrees > 2f){
				float ang2 = rollInDegrees / 180f;

				if(ang2<0 && ang2 > -0.2f){
					ang2 = -0.1f;
				}
				if(ang2>0 && ang2 < 0.2f){
					ang2 = 0.1f;
				}

				body.angularVelocity += Quaternion.identity * body.transform.forward * 1f * -ang2;
			}
			if(pitchInDegrees < -2f || pitchInDegrees > 2f){
				
				float ang2 = pitchInDegrees / 180f;

				if(ang2<0 && ang2 > -0.2f){
					ang2 = -0.1f;
				}
				if(ang2>0 && ang2 < 0.2f){
					ang2 = 0.1f;
				}

				// Pitch correction is scaled by 0.1, so it is ten times weaker than roll
				// correction for the same angle.
				body.angularVelocity += Quaternion.identity * body.transform.right * 0.1f * -ang2;
			}
		}

        Vector3 relativeVelocity = body.transform.InverseTransformDirection(body.velocity);
        forwardSpeed = relativeVelocity.z;
        fallingSpeed = -relativeVelocity.y;

        // The lift fraction is forward speed over 6, capped at 1 and negative when moving
        // backward. Lift is that fraction × 9.8 × engine × 2.5, capped at 9.8: speed 6 at engine
        // 0.4 reaches 9.8, and speed 3 at engine 1 gives 12.25, which is capped to 9.8.
        float forwardSpeedClamped = forwardSpeed;
        if (forwardSpeedClamped > maxSpeed)
        {
            forwardSpeedClamped = maxSpeed;
        }
        float lift = forwardSpeedClamped / maxSpeed;

        float lift2 = lift * 9.8f * enginePercent * 2.5f;
        
        if (lift2 > 9.8f)
        {
            lift2 = 9.8f;
        }

        // Lift is withheld only when finished and on the ground.
        if (!BodyTrigger.finish || !onGround)
        {
            body.AddForce(Vector3.up * lift2, ForceMode.Acceleration); //lift
        }

        if (propellor1)
        {
            // Each propeller turns by engine × 100 degrees per step, plus a tiny random amount.
            propellor1.transform.localEulerAngles += new Vector3(0f, 0f, enginePercent * 100f + Random.value * 0.01f);
        }
        if (propellor2)
        {
            propellor2.transform.localEulerAngles += new Vector3(0f, 0f, enginePercent * 100f + Random.value * 0.01f);
        }
        if (propellor3)
        {
            propellor3.transform.localEulerAngles += new Vector3(0f, 0f, enginePercent * 100f + Random.value * 0.01f);
        }
        if (propellor4)
        {
            propellor4.transform.localEulerAngles += new Vector3(0f, 0f, enginePercent * 100f + Random.value * 0.01f);
        }


        altitude = 0f;
        // Mask for layers 4, 10 and 12; layer 4 is Unity's built-in Water layer.
        int bit = 1 << 10 | 1 << 4 | 1 << 12;
        bool groundedFlag = true;
        onGround = false;
        overWater = false;
        onWater = false;

        // Both rear wheels cast down without a length limit, so a wheel misses only under the
        // surface or with nothing below it. A miss adds 0 distance, so it lowers the average
        // altitude.
        if (Physics.Raycast(wheel_rear_right.transform.position, Vector3.up * -1f, out hit, Mathf.Infinity, bit))
        {
            altitude += hit.distance;
            if (hit.collider != null)
            {
                if (hit.collider.tag == "Water")
                {
                    overWater = true;
                }
            }
        }
        else
        {
            groundedFlag = false;
        }
        if (Physics.Raycast(wheel_rear_left.transform.position, Vector3.up * -1f, out hit, Mathf.Infinity, bit))
        {
            altitude += hit.distance;

            if (hit.collider != null)
            {
                if (hit.collider.tag == "Water")
                {
                    overWater = true;
                }
            }
        }
        else
        {
            groundedFlag = false;
        }
        // Example: ray distances of 0.5 and 0.6 average to 0.55, minus 0.05 gives 0.5, which is
        // above 0.44447, so the vehicle is airborne.
        altitude = (altitude * 0.5f) - 0.05f;
        if (altitude < 0f)
        {
            altitude = 0f;
        }

        if (altitude < 0.44447f)
        {
            onGround = true;
        }

        if (onGround)
        {
            altitude = 0f;
        }

        // Running on water needs ground contact over water and an engine level above 0.025; this
        // also drives the water trails.
        if (overWater && onGround && enginePercent > 0.025f)
        {
            onWater = true;
        }

        if (onWater)
        {
            waterTrail1.gameObject.SetActive(true);
            waterTrail2.gameObject.SetActive(true);
        }
        else
        {
            {
                waterTrail1.gameObject.SetActive(false);
                waterTrail2.gameObject.SetActive(false);
            }
        }

        {



            // On touching down on ground or water, the previous step's local downward speed above
            // 0.8 crashes the plane; otherwise a touch sound plays on land.
            if ((onGround && !lastOnGround) || (onWater && !lastOnWater))
            {
                // Crashes only when a current trigger exists; a soft touchdown on water plays no
                // sound.
                if (lastFallingSpeed > maxFallingSpeed)
                {
                    if (BodyTrigger.currentTrigger != null)
                    {
                        Persistent.crash_reason = Persistent.CRASH_REASON_ROUGH_LANDING;
                        BodyTrigger.currentTrigger.doCrash();
                    }
                }
                else
                {
                    if (!onWater) {
                        SoundHandler.playClip(SoundHandler.self.clip_touch, true, 1f);
                    }
                }
            }
        }


        {
            if (LevelScript.state != LevelScript.STATE_BOARDING && LevelScript.state != LevelScript.STATE_ALIGHTING)
            {
                // Outside boarding and alighting, the raised camera point is used on the ground
                // and for the first 10 steps after leaving it.
                if (onGround || timeOffGround < 10)
                {
                    CameraFollow2D.self.camPosTarget = camTargPosUP;
                }
                else
                {
                    CameraFollow2D.self.camPosTarget = camTargPos;
                }
            }
            else
            {
                // During boarding and alighting, a side camera point is used, chosen by whether
                // the vehicle faces backward.
                if (!LevelScript.planeIsBackwards)
                {
                    CameraFollow2D.self.camPosTarget = camTargPosLeft;
                }
                else
                {
                    CameraFollow2D.self.camPosTarget = camtargPosRight;
                }
            }
        }


        fold_actual += (fold_targ - fold_actual) / 15f;
        flap_actual += (flap_targ - flap_actual) / 20f;

        // Flaps on each side turn opposite ways about local Y; every array must be assigned, since
        // foreach over a null array throws.
        foreach (GameObject g in flap_left)
        {
            g.transform.localEulerAngles = new Vector3(0f, -flap_actual, 0f);
        }
        foreach (GameObject g in flap_right)
        {
            g.transform.localEulerAngles = new Vector3(0f, flap_actual, 0f);
        }


        foreach (GameObject g in fold_left)
        {
            g.transform.localEulerAngles = new Vector3(0f, 0f, fold_actual);
        }
        foreach (GameObject g in fold_right)
        {
            g.transform.localEulerAngles = new Vector3(0f, 0f, -fold_actual);
        }
        foreach (GameObject g in fold_mid)
        {
            g.transform.localEulerAngles = new Vector3(fold_actual, 0f, 0f);
        }

        // Flap targets change only on a state change: boarding and alighting raise them to -90, and
        // flight and finished return them to 0.
        if (last_state != LevelScript.state)
        {
            if (LevelScript.state == LevelScript.STATE_BOARDING)
            {
                flap_targ = -90f;
                SoundHandler.playClip(SoundHandler.self.clip_gear_up, true, 0.5f);
            }
            if (LevelScript.state == LevelScript.STATE_FLIGHT)
            {
                flap_targ = 0f;
                SoundHandler.playClip(SoundHandler.self.clip_gear_down, true, 0.5f);
            }

            if (LevelScript.state == LevelScript.STATE_ALIGHTING)
            {
                flap_targ = -90f;
                SoundHandler.playClip(SoundHandler.self.clip_gear_up, true, 0.5f);
            }
            if (LevelScript.state == LevelScript.STATE_FINISHED)
            {
                flap_targ = 0f;
                SoundHandler.playClip(SoundHandler.self.clip_gear_down, true, 0.5f);
            }
        }






        lastFoldingIn = foldingIn;
        lastFoldingOut = foldingOut;


        // The low-altitude warning lasts 52 steps: at 50, 30 and 10 it shows the toast and starts
        // the stall sound, at 40, 20 and 0 it clears them, and it ends at -1.
        if (low_alt_timer > -1)
        {
            low_alt_timer--;

            if (low_alt_timer == 50 || low_alt_timer == 30 || low_alt_timer == 10)
            {
                Persistent.Toast("Low Altitude!");
                SoundHandler.playClip(SoundHandler.self.clip_stall, true, 1f);
            }
            if (low_alt_timer == 40 || low_alt_timer == 20 || low_alt_timer == 0)
            {
                Persistent.Toast(" ");
                SoundHandler.playClip(SoundHandler.self.clip_stall, false, 1f);
            }
        }
        else
        {
            if (altitude > 2.5)
            {
                has_been_high = true;
            }

            // Arms only after the vehicle has been above 2.5 once, on the step altitude drops from
            // at least 2 to below 2 while airborne, and not during the first 200 fixed steps.
            if (has_been_high && altitude < 2f && last_altitude >= 2d && ! onGround && fixedFrameCount > 200)
            {
                low_alt_timer = 51;
            }
        }

        
        if (!onGround)
        {
            timeOffGround++;
        }
        else
        {
            timeOffGround = 0;
        }

        

        // Saved for the next step's edge checks: touchdown, landing speed, flap state change and
        // the low-altitude crossing.
        lastOnGround = onGround;
        lastOnWater = onWater;
        lastFallingSpeed = fallingSpeed;
        last_state = LevelScript.state;
        last_altitude = altitude;
    }


    /// <summary>
    /// Maps any angle to (-180, 180]: 370 gives 10, 350 gives -10, 360 gives 0.
    /// </summary>
    float fixDegrees(float iVal)
    {
        float returnVal = iVal;

        while (returnVal < 0f)
        {
            returnVal += 360f;
        }

        while (returnVal > 360f)
        {
            returnVal -= 360f;
        }

        if (returnVal > 180f)
        {
            returnVal -= 360f;
        }

        return returnVal;

    }

    public bool validPitch()
    {
        return true;
    }

    public bool validYaw()
    {
        // fixDegrees never returns more than 180, so this is false only when the yaw maps to
        // exactly 180.
        float tempVal = fixDegrees(body.transform.localEulerAngles.y);
        return Mathf.Abs(tempVal) < 180f;
    }

    public bool validRoll()
    {
        float tempVal = fixDegrees(body.transform.localEulerAngles.z);
        // Roll input applies only within ±12 degrees of level.
        return Mathf.Abs(tempVal) < 12f;
    }

    public float getRollDegrees()
    {
        return fixDegrees(body.transform.localEulerAngles.z);
    }


    /// <summary>
    /// Signed local X angle, used for the ±25-degree pitch limits and for auto-levelling.
    /// </summary>
    public float getPitchDegrees()
    {
        return fixDegrees(body.transform.localEulerAngles.x);

    }






    public GameObject trail1;
    public GameObject trail2;

    public GameObject waterTrail1;
    public GameObject waterTrail2;


    private bool escWasDown = false;


    /// <summary>
    /// Lets the first Update register the load once and return early.
    /// </summary>
    private bool didRegister = false;
    private int crashCounter = 0;

    private int frameCount = 0;

    bool had_a_small_period_where_nothing_was_getting_touched = false;

    private bool lastThrottleDown = false;
    
    private bool paused = false;
    private bool hasShownLanding = false;

    private bool lastOnGround = false;
    private bool lastOnWater = false;
    public bool onGround = false;
    public bool onWater = false;

    /// <summary>
    /// Counts fixed steps in the air and resets on contact; the camera uses it to delay the switch
    /// to the flight view.
    /// </summary>
    int timeOffGround = 0;

    bool shownHint = false;
    bool shownHint2 = false;
    bool shownHint3 = false;

    float last_altitude = 0;

    int fixedFrameCount = 0;

    /// <summary>
    /// -1 means idle; it is set to 51 to start the low-altitude warning sequence.
    /// </summary>
    int low_alt_timer = -1;
    int last_state = 0;

    bool overWater = false;

    bool has_been_high = false;

}
