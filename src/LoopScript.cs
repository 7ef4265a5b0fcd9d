/*
 * Loops are ring waypoints passed in ascending id order, tracked by the shared static currentId,
 * which holds the id to hit next. Non-beacon loops start deactivated and raise highestId. During
 * FLIGHT the loop whose id equals currentId becomes current: it is activated, highlighted on the
 * radar, and its outer ring pulses and spins. Contact with the current loop deactivates it and
 * increments currentId, handing over to the next id. Beacons only register on the radar at start.
 */
using UnityEngine;

public class LoopScript : MonoBehaviour {

    public GameObject innerRing;
    public GameObject outerRing;

    public static int currentId = 0;
    public static int highestId = 0;
    //watch out for these sorts of things after a restart
    public static void reset() {
        // Clears the shared progress so the next attempt starts at id 0; highestId is rebuilt as
        // the loops run Start.
        currentId = 0;
        did_get_all_loops = false;
        highestId = 0;
    }

    public int id = 0;
    public bool isLast = false;
    public bool isLanding = false;
    public bool isBeacon = false;

    [HideInInspector]
    public bool isCurrent = false;

    public static bool did_get_all_loops = false;

    void Start() {
        if ( isBeacon ) {
            MeshRadar.registerTarget( gameObject, false );
        } else {
            deactivateMe();
            // Non-beacon loops begin hidden, and highestId ends as the largest id among them.
            if (id > highestId) highestId = id;
        }
    }
    
    float scaleVal = 1;
    float totalTime = 0;
    
    bool lastCurrent = false;
    
    public bool checkCurrent() {
        return currentId == id && LevelScript.state == LevelScript.STATE_FLIGHT;
    }
    
    bool shownReverseHint = false;

    void FixedUpdate() {
        if (!isBeacon) {
            // Current is recomputed each step and compared with the previous step's value. On the
            // step a loop becomes current it is activated and re-registered as highlighted on the
            // radar; on the step it stops, it is deactivated and removed from the radar.
            isCurrent = checkCurrent();

            if ( isCurrent && !lastCurrent) {
                activateMe();
                MeshRadar.removeTarget( gameObject );
                MeshRadar.registerTarget( gameObject, true );
            } else if ( lastCurrent && !isCurrent) {
                deactivateMe();
                MeshRadar.removeTarget( gameObject );
            }
            
            if (isCurrent && outerRing != null) {
                totalTime += Time.fixedDeltaTime;
                // Pulses between scale 1 and 1.2 and spins 30 degrees per second; at 0.785
                // seconds, sin(1.57) is 1, giving 1.2.
                scaleVal = 1 + Mathf.Abs(Mathf.Sin(totalTime * 2) * 0.2f);
                outerRing.transform.localScale = new Vector3(scaleVal, scaleVal, 1);
                outerRing.transform.localEulerAngles = new Vector3( 0, 0, totalTime * 30);
            }
        }
        lastCurrent = isCurrent;
    }

    void activateMe() {
        if ( outerRing ) {
            outerRing.SetActive( true );
            if ( outerRing.renderer && outerRing.renderer.material && LoopManager.self ) {
                outerRing.renderer.material = LoopManager.self.mat_loop_enabled;
            }
        }
        if ( innerRing && innerRing.renderer && innerRing.renderer.material && LoopManager.self ) {
            innerRing.renderer.material = LoopManager.self.mat_loop_enabled;
            foreach ( Transform t in innerRing.transform ) {
                if ( t.renderer && LoopManager.self ) {
                    t.renderer.material = LoopManager.self.mat_loop_enabled;
                }
            }
        }
    }

    void deactivateMe() {
        if ( outerRing ) {
            outerRing.SetActive( false );
            if ( outerRing.renderer && outerRing.renderer.material && LoopManager.self ) {
                outerRing.renderer.material = LoopManager.self.mat_loop_disabled;
            }
        }
        if (innerRing) {
            if (!isBeacon) {
                if (innerRing && innerRing.renderer && innerRing.renderer.material && LoopManager.self != null) {
                    innerRing.renderer.material = LoopManager.self.mat_loop_disabled;
                    foreach (Transform t in innerRing.transform) {
                        if (t.renderer && LoopManager.self) {
                            t.renderer.material = LoopManager.self.mat_loop_disabled;
                        }
                    }
                }
            } else {
                innerRing.transform.localScale *= 0.2f;
            }
            if ( innerRing.particleSystem ) {
                innerRing.particleSystem.enableEmission = false;
            }
            if (innerRing.particleSystem) {
                innerRing.particleSystem.Stop();
            }
            if ( innerRing.particleEmitter ) {
                innerRing.particleEmitter.enabled = false;
            }
        }
    }

    void Update() {
        // Also refreshed every frame, so planeContact sees the current state between physics
        // steps; lastCurrent only changes in FixedUpdate, so state changes are detected there.
        isCurrent = checkCurrent();
    }

    public void planeContact() {
        if ( isBeacon ) {
        } else {
            // Only the current loop counts; hitting it plays the pop sound, hides it and
            // increments currentId.
            if (isCurrent && Motorcycle_Controller.self != null) {
                SoundHandler.playClip( SoundHandler.self.clip_pop, true, 1);
                deactivateMe();

                if (isLast) {
                    // Evaluated before the increment, so it is true when the last loop is hit
                    // while current in FLIGHT; reaching that requires every lower id to have been
                    // passed first.
                    did_get_all_loops = checkCurrent();
                }

                currentId++;
            }
        }
    }
}
