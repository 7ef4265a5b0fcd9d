using UnityEngine;

/// <summary>
/// On the plane's body: crashes the plane and passes its trigger contacts to the level.
/// </summary>
public class BodyTrigger : MonoBehaviour {
	
	public static bool finish = false;
	public static BodyTrigger currentTrigger;
	
	void Start () {
		currentTrigger = this;
		finish = false;
	}
	
	/// <summary>
	/// Crashes a plane that is still good to go and opens the crash screen.
	/// </summary>
	public void doCrash() {
		if(Motorcycle_Controller.self != null && Motorcycle_Controller.self.isGoodToGo()) {
			Motorcycle_Controller.crash = true;
			Menu_LevelSelect.LevelCrash();
		}
	}
	
	void OnTriggerEnter(Collider other) {
		LoopScript loop = other.gameObject.GetComponent<LoopScript>();
		if(loop != null) {
			loop.planeContact();
		}
		if(other.gameObject.tag == "NoFly" && Motorcycle_Controller.self != null) {
			Motorcycle_Controller.self.inNoFlyZone();
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "NoFly" && Motorcycle_Controller.self != null) {
			Motorcycle_Controller.self.outNoFlyZone();
		}
	}
}
