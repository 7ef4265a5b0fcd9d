using UnityEngine;

/// <summary>
/// Main camera: eases toward camPosTarget looking at camLookTarget, or holds its menu view in
/// oldMode.
/// </summary>
public class CameraFollow2D : MonoBehaviour {
	
	public static CameraFollow2D self;
	
	public GameObject camPosTarget;
	public Transform camLookTarget;
	public bool oldMode = false;
	
	public Vector3 menuPosition;
	public Quaternion menuRotation;
	
	void Awake() {
		self = this;
		menuPosition = transform.position;
		menuRotation = transform.rotation;
	}
	
	public static void setCamPos() {
		if(self != null) {
			self.transform.position = self.menuPosition;
			self.transform.rotation = self.menuRotation;
		}
	}
	
	public static void instantUpdate() {
		if(self != null) {
			if(self.camPosTarget != null) {
				self.transform.position = self.camPosTarget.transform.position;
			}
			if(self.camLookTarget != null) {
				self.transform.LookAt(self.camLookTarget);
			}
		}
	}
	
	void LateUpdate() {
		if(!oldMode && camPosTarget != null) {
			// Closes a tenth of the gap each frame.
			Vector3 pos = transform.position;
			transform.position = pos + (camPosTarget.transform.position - pos) * 0.1f;
			if(camLookTarget != null) {
				transform.LookAt(camLookTarget);
			}
		}
	}
}
