using UnityEngine;

/// <summary>
/// Player input shared as statics: W is the throttle and the arrows the stick (Down pulls back).
/// </summary>
public class ControlHandler : MonoBehaviour {
	
	public static ControlHandler self;
	
	public GameObject[] controls;
	public GameObject[] bottomControls;
	
	public static float throttleAmount = 0f;
	public static float vertAmount = 0f;
	public static float horzAmount = 0f;
	
	public static bool throttleDown = false;
	public static bool brakeDown = false;
	public static bool upDown = false;
	public static bool downDown = false;
	public static bool leftDown = false;
	public static bool rightDown = false;
	
	/// <summary>
	/// How far an analogue amount moves toward its held value each frame.
	/// </summary>
	const float analogueStep = 0.05f;
	
	void Awake() {
		self = this;
	}
	
	public static void resetJoysticks() {
		throttleAmount = 0f;
		vertAmount = 0f;
		horzAmount = 0f;
		throttleDown = false;
		brakeDown = false;
		upDown = false;
		downDown = false;
		leftDown = false;
		rightDown = false;
	}
	
	static void setActive(GameObject[] objs, bool active) {
		if(objs == null) {
			return;
		}
		foreach(GameObject go in objs) {
			if(go != null) {
				go.SetActive(active);
			}
		}
	}
	
	public static void hideControls() {
		if(self != null) {
			setActive(self.controls, false);
			setActive(self.bottomControls, false);
		}
	}
	
	public static void showControls() {
		if(self != null) {
			setActive(self.controls, true);
			setActive(self.bottomControls, true);
		}
	}
	
	public static void hideBottomControls() {
		if(self != null) {
			setActive(self.bottomControls, false);
		}
	}
	
	/// <summary>
	/// Digital amounts jump to the held value; analogue ones step toward it.
	/// </summary>
	static float moveAmount(float current, bool held) {
		float target = held ? 1f : 0f;
		if(!Persistent.analogue) {
			return target;
		}
		if(current < target) {
			return Mathf.Min(current + analogueStep, target);
		}
		return Mathf.Max(current - analogueStep, target);
	}
	
	void Update () {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			return;
		}
		
		bool throttle = Input.GetKey(KeyCode.W);
		throttleDown = throttle && BatteryIndicator.goingForward;
		brakeDown = throttle && !BatteryIndicator.goingForward;
		
		// Down pulls back (nose up), Up pushes forward; the amounts are magnitudes, the direction
		// comes from the flags.
		upDown = Input.GetKey(KeyCode.UpArrow);
		downDown = Input.GetKey(KeyCode.DownArrow);
		leftDown = Input.GetKey(KeyCode.LeftArrow);
		rightDown = Input.GetKey(KeyCode.RightArrow);
		
		throttleAmount = moveAmount(throttleAmount, throttle);
		vertAmount = moveAmount(vertAmount, upDown || downDown);
		horzAmount = moveAmount(horzAmount, leftDown || rightDown);
	}
}
