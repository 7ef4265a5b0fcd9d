/*
 * Draws a radar on a quad held near the right edge of the screen. Each registered target gets a
 * pooled sphere child, stored in texes at the same index as its target in targetList. While the
 * plane is controllable and the run is on, each frame rotates the quad by the plane's heading and
 * places each dot from the target's offset in the x-z plane. removeTarget and clearTargets keep
 * the two lists aligned.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshRadar : MonoBehaviour {
	
	public static List<GameObject> texes = new List<GameObject>();
	public static List<GameObject> targetList = new List<GameObject>();
	
	public static MeshRadar self;
	
	public static float boundaryScalar = 0.4f;
	public static float dotScale = 0.05f;
	
	public Material mat_yellow;
	public Material mat_green;
	public Material mat_white;
	public Material mat_red;
	public Material mat_grey;
	
	
	
	public static Vector2 staticPosition;
	
	Rect defaultRect;
	
	public static int frameCount = 0;
	
	// Use this for initialization
	void Start () {
		self = this;
	}
	
	void Awake() {
		self = this;
	}
	
	public static void setPos() {
		if(self != null && Camera.main != null) {
			// The screen point sits at 90.45% of the width and 66.6% of the height, 0.666 units in
			// front of the camera.
			self.transform.position = Camera.main.ScreenToWorldPoint(new Vector3((Screen.width*0.9045f), Screen.height*0.666f, 0.666f));
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Motorcycle_Controller.self != null && Motorcycle_Controller.isControllable && !BodyTrigger.finish && !Motorcycle_Controller.crash) {
			
			setPos();
			
			transform.localEulerAngles = new Vector3(0,0,Motorcycle_Controller.self.body.transform.eulerAngles.y);
			
			for(int i=0;i<targetList.Count;i++) {
				if(targetList[i] != null) {
					Vector2 bikePos = new Vector2(Motorcycle_Controller.self.body.position.x, Motorcycle_Controller.self.body.position.z);
					Vector2 meshVector = new Vector2(targetList[i].transform.position.x, targetList[i].transform.position.z)-bikePos;
					// Offsets are scaled so 120 units maps to 1. For example, a target 60 units
					// away gives 0.5; sin(0.5·π/2) ≈ 0.707 scales it to 0.354, and boundaryScalar
					// 0.4 places the dot at 0.141.
					meshVector/=120;
					// Targets beyond 120 units are clamped to the rim at 0.4 and drawn at 80% of
					// the normal size.
					if(meshVector.magnitude > 1) {
						meshVector = meshVector.normalized;
						texes[i].transform.localScale = new Vector3(1,1,1)*dotScale*0.8f;
					} else {
						texes[i].transform.localScale = new Vector3(1,1,1)*dotScale;
					}
					meshVector*=Mathf.Sin(meshVector.magnitude * Mathf.PI/2);
					meshVector *= boundaryScalar;
					texes[i].transform.localPosition = new Vector3(meshVector.x, meshVector.y, 0);
				}
			}
		}
		
		frameCount++;
	}
	
	public static void registerTarget (GameObject inObj, bool forceGreen = false) {
		
		// If Awake has not run yet, the component is taken from Persistent's radar quad.
		if(self == null) {
			self = Persistent.self.radar_quad.GetComponent<MeshRadar>();
		}
		if(self != null) {
			
			GameObject go = PoolManager.make("radarsphere");
			
			go.transform.parent = self.transform;
			targetList.Add(inObj);
			texes.Add(go);
			go.transform.localPosition = new Vector3(0,0,-0.04f);
			go.transform.localScale = new Vector3(1,1,1)*dotScale;
			go.transform.localEulerAngles = new Vector3(0,0,0);
			
			// Beacon loops are drawn white and other loops grey, and forceGreen overrides both.
			// Other targets keep the pooled sphere's own material.
			LoopScript script = inObj.GetComponent<LoopScript>();
			if(script != null) {
				if(script.isBeacon) {
					go.renderer.material = self.mat_white;
				} else {
					go.renderer.material = self.mat_grey;
				}
			}
			if(forceGreen) {
				go.renderer.material = self.mat_green;
			}
			
		}
	}
	
	public static void removeTarget(GameObject inObj) {
		// The same index is used for both lists, which keeps them aligned.
		int index = targetList.IndexOf(inObj);
		if(index > -1) {
			GameObject t = texes[index];
			if(t != null) {
				Destroy(t);
			}
			targetList.RemoveAt(index);
			texes.RemoveAt(index);
		}
	}
	
	public static void clearTargets() {
		frameCount = 0;
		if(targetList != null) {
			// Walks backwards because removeTarget shrinks the list on each call.
			for(int i = targetList.Count-1; i >= 0; i--) {
				removeTarget(targetList[i]);
			}
		}
		targetList = new List<GameObject>();
		texes = new List<GameObject>();
	}
}
