/*
 * Runs a level as a forward-only state machine stepped from FixedUpdate. The player drives to a
 * pickup zone and the plane is pulled into line with the pickup trigger. Registered passengers
 * then walk aboard and are parented to the plane. The player flies to the exit zone, the plane is
 * lined up again, the passengers walk off and the level is reported complete. All progress lives
 * in static fields shared with other scripts, so clearMe has to reset them between attempts;
 * pinchTowardsTrigger is the alignment routine both docking phases share, and once-only
 * shown/hidden flag pairs drive the tutorial hints on levels 1 and 2.
 */
using UnityEngine;
using System.Collections.Generic;

//equivalent of _LevelScript_AS

public class LevelScript : MonoBehaviour {
    /// <summary>
    /// FixedUpdate only advances through these in numeric order and clearMe returns to STARTING:
    /// STARTING goes to PINCHING on stopping in the pickup zone, then to BOARDING once lined up, to
    /// FLIGHT once every passenger is aboard, to PINCHING2 on stopping in the exit zone, to
    /// ALIGHTING once lined up, and to FINISHED once every passenger has walked clear.
    /// </summary>
    public const int STATE_STARTING		= 0;
    public const int STATE_PINCHING		= 1;
    public const int STATE_BOARDING     = 2;
    public const int STATE_FLIGHT       = 3;
    public const int STATE_PINCHING2    = 4;
    public const int STATE_ALIGHTING    = 5;
    public const int STATE_FINISHED     = 6;

    //level script is a singleton
    public static LevelScript self;

    /// <summary>
    /// Read by other scripts as well; LoopScript only treats a loop as current while this is
    /// STATE_FLIGHT.
    /// </summary>
    public static int state = STATE_STARTING;
    /// <summary>
    /// The zone flags are read each physics step, and the last* copies hold the previous step's
    /// values, copied at the end of FixedUpdate, so a difference between the two marks the step the
    /// plane entered or left a zone.
    /// </summary>
    public static bool inPickupArea = false;
    public static bool lastInPickupArea = false;
    public static bool inExitArea = false;
    public static bool lastInExitArea = false;

    /// <summary>
    /// The pickup trigger is used from STARTING through BOARDING and the exit trigger from FLIGHT
    /// on; each supplies the position and forward axis that pinchTowardsTrigger lines the plane up
    /// with.
    /// </summary>
    public static GameObject pickupTrigger = null;
    public static GameObject exitTrigger = null;
    /// <summary>
    /// Filled by registerPassenger; the same list is walked on and then off the plane, and clearMe
    /// replaces it with a new one.
    /// </summary>
    public static List<Passenger> passengers = new List<Passenger>();

    /// <summary>
    /// Each hint has a shown flag and, for most, a hidden flag, so it is displayed once and removed
    /// once per attempt; the throttle pair is reset on entering BOARDING and FLIGHT so that one
    /// pair can carry a different hint in each phase.
    /// </summary>
    private static bool shown_hint_throttle = false;
    private static bool hidden_hint_throttle = false;

    private static bool shown_hint_speed = false;
    private static bool hidden_hint_speed = false;

    private static bool shown_hint_takeoff = false;
    private static bool hidden_hint_takeoff = false;

    private static bool shown_hint_waypoint = false;

    private static bool shown_hint_reverse = false;
    private static bool hidden_hint_reverse = false;

    private static bool shown_hint_reduce = false;
    private static bool hidden_hint_reduce = false;



    private static bool was_in_trigger_area = false;
    /// <summary>
    /// Counts every FixedUpdate call regardless of state; the level 1 and level 2 opening hints
    /// wait until it passes 60.
    /// </summary>
    private static int script_frame_count = 0;

    /// <summary>
    /// numPassengers grows once per successful registration; passengersBoarded is recounted from
    /// zero on each BOARDING and ALIGHTING step and compared against it.
    /// </summary>
    private static int numPassengers = 0, passengersBoarded = 0;
    /// <summary>
    /// Written by every pinchTowardsTrigger call; PINCHING2 reads it to turn and mirror the
    /// passengers when the plane docked tail first.
    /// </summary>
    public static bool planeIsBackwards = false;
    /// <summary>
    /// Counts BOARDING steps, and on levels above 1 boarding can be skipped after 20 of them; in
    /// this class only clearMe sets it back to zero.
    /// </summary>
    private static int pinchCount = 0;

    void Start() {
        self = this;    //collect a reference
        Menu_LevelSelect.RegisterLevelDidLoad();
    }

    /// <summary>
    /// Adds a passenger once; a repeat registration or a null list only logs, so numPassengers
    /// stays equal to the number of distinct passengers added since the last clearMe.
    /// </summary>
    public static void registerPassenger( Passenger inPassenger ) {
        if (passengers != null) {
            if (!passengers.Contains(inPassenger) ) {
                passengers.Add(inPassenger);
                numPassengers++;
            } else {
                Debug.Log("trying to add passenger twice");
            }
        } else {
            Debug.Log("null passenger list");
        }
    }

    /// <summary>
    /// Gate for every state branch except FLIGHT: nothing advances unless a level is playing, the
    /// controller exists, it has not crashed and the finish flag is not set.
    /// </summary>
    static bool validState() {
        //is there a race condition with level complete? = no, because level is always put incomplete when the level is loaded
        return Menu_LevelSelect.playing &&
            Motorcycle_Controller.self != null &&
            !Motorcycle_Controller.crash &&
            !BodyTrigger.finish;
    }

    /// <summary>
    /// Wraps an angle into [-180, 180] by whole turns, however many are needed; for example 270
    /// becomes -90 and -200 becomes 160.
    /// </summary>
    float normalisedRotation( float inRotation ) {
        float outVal = inRotation;
        while ( outVal < -180 ) outVal += 360;
        while ( outVal >  180 ) outVal -= 360;
        return outVal;
    }

    //return true if ready to board
    public bool pinchTowardsTrigger( GameObject inTrigger, Rigidbody planeBody ) {
        // Both yaws are wrapped before subtracting and the difference is wrapped again, so diff is
        // the signed shortest turn from trigger to plane; trigger 350 and plane 10 become -10 and
        // 10, giving diff 20.
        float triggerRot = normalisedRotation(inTrigger.transform.eulerAngles.y);
        float planeRot = normalisedRotation(planeBody.transform.eulerAngles.y);
        
        float diff = normalisedRotation(planeRot - triggerRot);
        
        float rotationForce = 0;    // The force to apply to align correctly
        bool matchDirection = true; // Set to true if plane is heading inwards to triggerGO
        float lineRot = triggerRot;
        // Beyond 90 degrees off, the plane is steered to face exactly opposite the trigger rather
        // than turning round. For diff 170, rotationForce is 170 - 180 = -10, flipped to 10
        // because diff is positive, which pushes diff toward 180; diff -170 keeps -10 and pushes
        // toward -180. Within 90 degrees, diff 10 gives -10 and pushes toward 0.
        if (Mathf.Abs(diff) > 90 ) {
            matchDirection = false;
            // plane either backwards (90 -> 180) or backwards off to side (180 -> 270)
            rotationForce = Mathf.Abs(diff) - 180;
            if (diff > 0) rotationForce *= -1;
        } else {   
            matchDirection = true;
            rotationForce = -diff;
        }

        // Global bit for "engine offset" adjustment in motorcycle_controller
        planeIsBackwards = !matchDirection;
        
        // Yaw is corrected by adding to angular velocity about world up in proportion to the
        // error, 0.01 per degree, so a diff of 10 adds 0.1 on every call.
        planeBody.angularVelocity += Quaternion.identity * Vector3.up * (rotationForce * 0.01f);
        
        // Compute whether plane is aligned to entry point
        bool alignedToTrigger = false;
        // Facing the same way as the trigger counts as aligned within 1 degree; facing away counts
        // within 2 degrees of exactly opposite.
        if (matchDirection) alignedToTrigger = (Mathf.Abs(diff) < 1);
        if (!matchDirection) alignedToTrigger = (Mathf.Abs(diff) > 178);
        
        
        // Compute whether plane is touching within the line extending from the entry point

        // Compute Target Position
        Vector3 lineTarget = inTrigger.transform.position;
        // The homing point is 0.15 units along the trigger's forward axis when the plane faces the
        // same way, and 0.15 units against it when the plane is reversed.
        if (matchDirection) {
            lineTarget += inTrigger.transform.forward * 0.15f;
        } else {
            lineTarget += inTrigger.transform.forward * -0.15f;
        }
        // The offset to the homing point drives a spring-like pull of 1.9 times the offset, or 7.8
        // times in total with hints disabled. The pull is applied on each call for as long as the
        // caller keeps calling.
        Vector3 diffToTarget = lineTarget - planeBody.transform.position;
        
        // Apply a force to draw the object toward the target homing point
        planeBody.AddForce( (diffToTarget) * 1.9f );

        // with hints disabled, pull harder so the pickup happens faster
        if (Persistent.disableHints) {
            planeBody.AddForce( (diffToTarget) * 5.9f );            
        }        

        
        // Docking succeeds only when the heading test and a distance under 0.1 units from the
        // homing point both hold in the same call.
        return (alignedToTrigger && diffToTarget.magnitude < 0.1f) ; //aligned to trigger and close enough to endpoint
    }

    /// <summary>
    /// Returns the static fields to their level-start values. Statics outlive scene loads, so this
    /// has to run before a level is replayed, or a stale state, hint flag or passenger count would
    /// carry over. planeIsBackwards is left as is and is rewritten by the next pinchTowardsTrigger
    /// call.
    /// </summary>
    public static void clearMe() {
        state = STATE_STARTING;
        inPickupArea = false;
        lastInPickupArea = false;
        inExitArea = false;
        lastInExitArea = false;

        passengers = new List<Passenger>();

        shown_hint_throttle = false;
        hidden_hint_throttle = false;

        shown_hint_speed = false;
        hidden_hint_speed = false;

        shown_hint_takeoff = false;
        hidden_hint_takeoff = false;

        shown_hint_waypoint = false;

        shown_hint_reverse = false;
        hidden_hint_reverse = false;

        shown_hint_reduce = false;
        hidden_hint_reduce = false;

        was_in_trigger_area = false;
        script_frame_count = 0;

        numPassengers = 0;
        passengersBoarded = 0;
        if (passengers != null) {
            for (int i = passengers.Count - 1; i >= 0; i--) {
                if (passengers[i] != null) {
                    Destroy(passengers[i]);
                }
                passengers.RemoveAt(i);
            }

        }
        pinchCount = 0;
    }

    /// <summary>
    /// Each state has its own branch, but the branches are separate ifs checked in order. A
    /// transition made in one branch can therefore let the next branch run in the same physics
    /// step, for example STARTING switching to PINCHING and the first pull toward the trigger
    /// happening at once.
    /// </summary>
    public void FixedUpdate() {
        //driving around
        if (state == STATE_STARTING) {
            // Holding B moves the plane straight onto the pickup trigger.
            if (Input.GetKey(KeyCode.B)) {
                Motorcycle_Controller.self.body.transform.position = pickupTrigger.transform.position;
            }
        
            if (validState()) {
                float vel = Motorcycle_Controller.self.body.velocity.magnitude;
                // Below 1 unit per second counts as stopped; with hints disabled no stop is needed
                // and being in the zone is enough.
                bool almostStopped = vel < 1;
                if (inPickupArea) {
                    //go into pinch mode
                    if( (almostStopped|| Persistent.disableHints) ) {
                        BatteryIndicator.hideAll();

                        pickupTrigger.GetComponent<BoardingTriggers>().clearBeacons();
                        LevelScript.state = LevelScript.STATE_PINCHING;
                    }
                } 

                // Level 2 opener: after 60 physics steps the radar hint appears, and the first
                // throttle, vertical or horizontal input above 0.1 removes it. The state check
                // keeps it from firing on a step that has just switched to PINCHING.
                if (state == STATE_STARTING && Menu_LevelSelect.currentLevelID == 2 && !Persistent.disableHints) {
                    if (!shown_hint_throttle) {
                        if (script_frame_count > 60) {
                            shown_hint_throttle = true;
                            BatteryIndicator.flashIndefinite( "Find pickup on radar (Green Dot)", false, false, false, true );
                        }
                    } else if (!hidden_hint_throttle) {
                        if (ControlHandler.throttleAmount > 0.1f || ControlHandler.vertAmount > 0.1f || ControlHandler.horzAmount > 0.1f) {
                            hidden_hint_throttle = true;
                            BatteryIndicator.hideAll();
                        }
                    }
                }
                
                // The level 1 opener works the same way, but it waits for throttle above 0.55.
                if  (state == STATE_STARTING && Menu_LevelSelect.currentLevelID == 1 && !Persistent.disableHints) { 
                    if (!shown_hint_throttle) {
                        if (script_frame_count > 60) {
                            shown_hint_throttle = true;
                            BatteryIndicator.flashIndefinite( "Throttle up to the boarding area.", true, false, false, false );
                        }
                    } else if (!hidden_hint_throttle) {
                        if (ControlHandler.throttleAmount > 0.55f) {
                            hidden_hint_throttle = true;
                            BatteryIndicator.hideAll();
                        }
                    }
                    
                    //hide the hint to slow down BEFORE the point of return
                    if (!shown_hint_speed) {
                        // Fires on the step the plane leaves the pickup zone while on water. It
                        // also marks the throttle hint as shown and hidden, so the throttle check
                        // cannot show that hint again or call hideAll over this one.
                        if (!inPickupArea && lastInPickupArea) {
                            if (Motorcycle_Controller.self.onWater) {
                                shown_hint_speed = true;
                                shown_hint_throttle = true;
                                hidden_hint_throttle = true;
                                BatteryIndicator.flashIndefinite( "Reverse if you overshoot", false, false, true, false );
                            }
                        }
                    } else if (!hidden_hint_speed) {
                        // Removed once the plane stops inside the zone, the indicator shows
                        // reverse, or the brake is held.
                        if (((inPickupArea && almostStopped) || (!BatteryIndicator.goingForward || ControlHandler.brakeDown) )) {
                            hidden_hint_speed = true;
                            BatteryIndicator.hideAll();
                        }
                    }
                }
            }
        }

        // PINCH THAT SHIT!
        if (state == STATE_PINCHING) {
            if (validState()) {
                // Player input is zeroed on every docking step while pinchTowardsTrigger steers
                // the plane.
                ControlHandler.resetJoysticks();
                bool lineUpSuccess = this.pinchTowardsTrigger( pickupTrigger, Motorcycle_Controller.self.body );
                if (lineUpSuccess) {
                    if (Menu_LevelSelect.currentLevelID == 1) {
                        BatteryIndicator.flash( "Passengers are boarding...", false, false, false, false );
                    }

                    if (Menu_LevelSelect.currentLevelID == 2) {
                        BatteryIndicator.flash( "Wiggle to skip...", false, true, false, false );
                    }

                    // Once docked, every passenger starts walking and the throttle hint pair is
                    // freed for the flight phase.
                    LevelScript.state = LevelScript.STATE_BOARDING;
                    foreach ( Passenger aPassenger in LevelScript.passengers ) {
                        aPassenger.walk();
                    }
                    shown_hint_throttle = false;//actually it already was false
                    hidden_hint_throttle = false;
                }
            }
        }

        //FLY ANYWAY!
        if (state == STATE_BOARDING) {
            if (validState()) {
                if (Menu_LevelSelect.currentLevelID == 1) {
                    ControlHandler.resetJoysticks();
                }

                //keep pressing into the plane for safety's sake
                this.pinchTowardsTrigger( pickupTrigger, Motorcycle_Controller.self.body );	

                //wait for all passengers to board..
                passengersBoarded = 0;
                if (passengersBoarded <= numPassengers) {
                    foreach ( Passenger aPassenger in LevelScript.passengers ) {
                        // Each passenger is turned to face the plane's boarding target on yaw only
                        // and then moves by its horizontal distance from it. Within 0.1 it counts
                        // as boarded and is hidden; within 0.25 it also rises 0.003 per step to
                        // climb in; beyond that it walks 0.003 times its walkScale. With hints
                        // disabled the distance is forced to 0, so everyone boards in one step.
                        aPassenger.transform.LookAt(Motorcycle_Controller.self.jetiTarget.transform);
                        aPassenger.transform.eulerAngles = new Vector3( 0, aPassenger.transform.eulerAngles.y, 0);

                        //walk toward plane, despawn on touch... sortof
                        Vector3 diffToTarget = Motorcycle_Controller.self.jetiTarget.transform.position - aPassenger.transform.position;
                        diffToTarget = new Vector3( diffToTarget.x, 0 , diffToTarget.z);
                        float distanceToTarget = diffToTarget.magnitude;

                        if(Persistent.disableHints)
                            distanceToTarget = 0;

                        if (distanceToTarget < 0.1f) {
                            aPassenger.boarded = true;
                            aPassenger.gameObject.SetActive( false );
                            passengersBoarded += 1;
                        } else {
                            if (distanceToTarget < 0.25f) {
                                aPassenger.transform.position += new Vector3(0, 0.003f, 0);
                                aPassenger.transform.position += aPassenger.transform.forward * 0.003f;
                            } else {
                                aPassenger.transform.position += aPassenger.transform.forward * 0.003f * aPassenger.walkScale;
                            }
                        }
                    }

                    pinchCount++;	//we actually leave this mode after a certain number of steps in a level specific way
                    // On levels above 1, after 20 boarding steps, any throttle or stick input
                    // above 0.1 places every passenger on the plane at once and sets the count to
                    // full. That triggers the move to FLIGHT below in the same step.
                    if (Menu_LevelSelect.currentLevelID > 1) {
                        if (pinchCount > 20 ) {//see if they leave before they board
                            if ( 	ControlHandler.throttleAmount > 0.1f || 
                                    ControlHandler.horzAmount > 0.1f || 
                                    ControlHandler.vertAmount > 0.1f ) 
                            {
                                foreach ( Passenger aPassenger in passengers )
                                {
                                    aPassenger.transform.parent = Motorcycle_Controller.self.body.transform;
                                    aPassenger.transform.localPosition = new Vector3( -5f, 16.9f, -6.8f);//if they just went off a launch ramp this doesn't work out so well
                                    aPassenger.transform.localEulerAngles = new Vector3( 0, - 90, 0 );
                                }
                                passengersBoarded = numPassengers;
                                BatteryIndicator.hideAll();
                            }
                        }
                    }
                    
                    // The count is rebuilt from zero each step, so the move to FLIGHT needs every
                    // passenger counted in the same step; with no passengers registered, this
                    // already holds on the first BOARDING step.
                    if (passengersBoarded == numPassengers) {
                        LevelScript.state = LevelScript.STATE_FLIGHT;
                        foreach ( Passenger aPassenger in LevelScript.passengers ) {
                            // Passengers are parented to the plane body at a fixed local offset
                            // and turned -90 degrees, so they travel with it through the flight.
                            aPassenger.transform.parent = Motorcycle_Controller.self.body.transform;
                            aPassenger.transform.localPosition = new Vector3( -5f, 16.9f, -6.8f);//if they just went off a launch ramp this doesn't work out so well
                            aPassenger.transform.localEulerAngles = new Vector3( 0, - 90, 0 );
                        }
                        // The exit beacons are shown only if an exit trigger is assigned.
                        if (exitTrigger) {
                            exitTrigger.GetComponent<BoardingTriggers>().showBeacons();
                        }
                        // The throttle pair is freed for the flight hints, and the direction
                        // indicator is set back to forward and refreshed.
                        shown_hint_throttle = false;
                        hidden_hint_throttle = false;

                        //setup show level driving forwards
                        BatteryIndicator.goingForward = true;
                        BatteryIndicator.force_update();
                    } 
                }
            }
        }

        //take your passengers to their destination
        if (state == STATE_FLIGHT) {
            // Holding B moves the plane onto the exit trigger.
            if (Input.GetKey(KeyCode.B)) {
                Motorcycle_Controller.self.body.transform.position = exitTrigger.transform.position;
            }

            // Unlike the other branches, this one runs without validState. Stopping below 1 unit
            // per second in the exit zone, or merely being in it with hints disabled, clears the
            // exit beacons and starts the second docking.
            float vel2 = Motorcycle_Controller.self.body.velocity.magnitude;
            bool almostStopped2 = vel2 < 1;
            if (inExitArea ) {
                if( (almostStopped2|| Persistent.disableHints) ) {
                    BatteryIndicator.hideAll();

                    exitTrigger.GetComponent<BoardingTriggers>().clearBeacons();
                    LevelScript.state = LevelScript.STATE_PINCHING2;
                }
            } 
            
            if (state == STATE_FLIGHT && !Persistent.disableHints) { 
                // on first level (intro 1)
                if  (Menu_LevelSelect.currentLevelID == 1) {
                    // Level 1 flight hints: the throttle hint shows at once and goes when throttle
                    // passes 0.8.
                    if (!shown_hint_throttle) {
                        shown_hint_throttle = true;
                        BatteryIndicator.flashIndefinite( "Throttle up to max speed!", true, false, false, false );
                    } else if (!hidden_hint_throttle) {
                        if (ControlHandler.throttleAmount > 0.8f) {
                            hidden_hint_throttle = true;
                            BatteryIndicator.hideAll();
                        }
                    }

                    //the require the player to actually follow these hints
                    if (hidden_hint_throttle) {
                        // The takeoff hint waits until the throttle hint has been dismissed and
                        // engine power is above half. It goes when the stick is pulled past -0.4
                        // or down is held.
                        if (!shown_hint_takeoff) {
                            if (Motorcycle_Controller.self.enginePercent > 0.5f) {
                                shown_hint_takeoff = true;
                                BatteryIndicator.flashIndefinite( "Pull back the flight stick to take off!", false, true, false, false );
                            }
                        } else if (!hidden_hint_takeoff) {
                            if (ControlHandler.vertAmount < -0.4f || ControlHandler.downDown) {
                                hidden_hint_takeoff = true;
                                BatteryIndicator.hideAll();
                            }
                        }
                    }

                    //wait, then ...

                    if (!shown_hint_waypoint) {
                        // Climbing above altitude 2 shows the waypoint message and marks the
                        // takeoff hint as shown and hidden, so it cannot appear once the plane is
                        // airborne.
                        if (Motorcycle_Controller.altitude > 2) {
                            shown_hint_takeoff = true;
                            
                            hidden_hint_takeoff = true;
                            
                            shown_hint_waypoint = true;
                            BatteryIndicator.flash( "Hit every waypoint for full score!", false, false, false, false );
                        }
                    }

                    //... slow down to land and park 
                    if (!shown_hint_reduce) {
                        // Shown while the loop with id 5 is the current target and throttle is
                        // still above 0.2; removed once throttle drops to 0.2 or lower.
                        if (LoopScript.currentId == 5 && ControlHandler.throttleAmount > 0.2f) {
                            shown_hint_reduce = true;
                            BatteryIndicator.flashIndefinite( "Start reducing speed!", true, false, false, false );
                        }
                    } else if (!hidden_hint_reduce) {
                        if (ControlHandler.throttleAmount <= 0.2f) {
                            hidden_hint_reduce = true;
                            BatteryIndicator.hideAll();
                        }
                    }

                    if (!shown_hint_reverse) {
                        // Shown when the plane stops in the exit zone or the indicator already
                        // shows reverse, and removed when it shows reverse. If it first appeared
                        // while reversing, it is therefore hidden on the next step.
                        if ((inExitArea && almostStopped2) || !BatteryIndicator.goingForward) {
                            shown_hint_reverse = true;
                            BatteryIndicator.flashIndefinite( "Reverse if you overshoot!", false, false, true, false );
                        }
                    } else if (!hidden_hint_reverse) {
                        if (!BatteryIndicator.goingForward) {
                            hidden_hint_reverse = true;
                            BatteryIndicator.hideAll();
                        }
                    }
                }
            }
        }

        //STOP!
        if (state == STATE_PINCHING2) {
            if (validState()) {
                // The same docking as in PINCHING, this time against the exit trigger.
                ControlHandler.resetJoysticks();
                bool lineUpSuccess2 = pinchTowardsTrigger(exitTrigger, Motorcycle_Controller.self.body);
                if (lineUpSuccess2) {
                    LevelScript.state = LevelScript.STATE_ALIGHTING;
                    foreach (Passenger aPassenger in LevelScript.passengers) {
                        // When the plane docked tail first, each passenger is turned 180 degrees
                        // and its local x is mirrored, which keeps it on the same world side of
                        // the reversed plane.
                        if (planeIsBackwards) {
                            Debug.Log( "the plane is backwards (exit)" );
                            aPassenger.transform.localEulerAngles += new Vector3(0, 180, 0);
                            aPassenger.transform.localPosition = new Vector3(aPassenger.transform.localPosition.x * -1, aPassenger.transform.localPosition.y, aPassenger.transform.localPosition.z);
                        }
                        // Passengers hidden during boarding are shown again before walking off.
                        aPassenger.gameObject.SetActive(true);
                        aPassenger.walk();
                    }
                }
            }
        }

        //LEAVE!
        if (state == STATE_ALIGHTING) {
            if (validState()) {
                ControlHandler.resetJoysticks();
                // The plane keeps being pulled to the exit trigger while passengers leave.
                this.pinchTowardsTrigger( exitTrigger, Motorcycle_Controller.self.body );

                //wait for passengers to alight
                passengersBoarded = 0;
                if (passengersBoarded <= numPassengers) {
                    // Passengers keep their heading and move by their horizontal distance from the
                    // boarding target. Within 0.25 they step down 0.003 while above its height and
                    // move forward 0.003; up to 1 they walk at walkScale speed; from 1 on they
                    // idle and count as off. With hints disabled the distance is forced to 3, so
                    // all count as off in one step.
                    foreach ( Passenger aPassenger in LevelScript.passengers ) {
                        //walk away from plane
                        Vector3 diffToTarget = Motorcycle_Controller.self.jetiTarget.transform.position - aPassenger.transform.position;
                        diffToTarget = new Vector3( diffToTarget.x, 0 , diffToTarget.z);
                        float distanceToTarget = diffToTarget.magnitude;

                        if(Persistent.disableHints)
                            distanceToTarget = 3;

                        if (distanceToTarget < 0.25f) {
                            if (aPassenger.transform.position.y > Motorcycle_Controller.self.jetiTarget.transform.position.y) {
                                aPassenger.transform.position -= new Vector3(0, 0.003f, 0);
                            } else {
                            }
                            aPassenger.transform.position += aPassenger.transform.forward * 0.003f;
                        } else if (distanceToTarget < 1) {//this is to approximate "alight"
                            aPassenger.transform.position += aPassenger.transform.forward * 0.003f * aPassenger.walkScale;
                        } else {
                            aPassenger.idle();
                            passengersBoarded += 1;
                        }
                    }

                    // As with boarding, the count is rebuilt each step; when it matches, the state
                    // becomes FINISHED, so the completion call is made a single time.
                    if (passengersBoarded == numPassengers) {
                        LevelScript.state = LevelScript.STATE_FINISHED;
                        Menu_LevelSelect.LevelComplete();
                    }
                }
            }
        }

        // Counted after all branches, on every step and in every state.
        script_frame_count++;

        if (inExitArea && !lastInExitArea) {
            Debug.Log("trigger exit area");
        }
        // Copied last so that the next step's edge checks compare against this step.
        lastInPickupArea = inPickupArea;
        lastInExitArea = inExitArea;
    }

}
