/*
 * Holds a speed gauge at the left edge, in the same screen row as the radar. It turns the needle
 * by forward speed while the second camera is off and the run has not finished or crashed.
 */
using UnityEngine;


public class MeshVelo : MonoBehaviour {
	
	public static MeshVelo self;
	
	public GameObject needleHolder;
	
	// Use this for initialization
	void Start () {
		self = this;
	}
	
	public static void setPos() {
		if(self != null) {
			self.transform.position = Camera.main.ScreenToWorldPoint(new Vector3((Screen.width*0.0955f), Screen.height*0.666f, 0.666f));
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Persistent.self != null && Persistent.self.secondCamera != null && !Persistent.self.secondCamera.enabled && Motorcycle_Controller.self != null && !BodyTrigger.finish && !Motorcycle_Controller.crash) {
			
			setPos();
			if(needleHolder != null) {
				float speed = Motorcycle_Controller.forwardSpeed;
				// The angle is speed·100/700·300: a speed of 7 gives 300 degrees and 3.5 gives
				// 150. Negative speeds clamp to 0. The negative z angle turns the needle
				// clockwise.
				float adj = speed*100/700;
				adj *= 300f;
				if(adj < 0) adj = 0;
				needleHolder.transform.localEulerAngles = new Vector3(0,0, -adj); 
			}
		}
	}
}
