/*
 * Registers itself with LevelScript when started, and switches its Animation between the walk and
 * idle clips on request.
 */
using UnityEngine;

public class Passenger : MonoBehaviour {

	void Start () {
	
        LevelScript.registerPassenger(this);
	
	}
	
	void Update () {
	
	}

    public void walk()
    {
        myAnim.Play("walk");
        myAnim["walk"].speed = animScale;
        // walk records the height at the moment walking starts.
        startHeight = gameObject.transform.position.y;
    }

    public void idle()
    {
        myAnim.Play("idle");
    }

    public bool boarded = false;

    public Animation myAnim;

    public float startHeight = 0f;

    public float walkScale = 1f;

    public float animScale = 1.2f;
}
