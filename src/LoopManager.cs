/*
 * Exposes the enabled and disabled loop materials through a static instance.
 */
using UnityEngine;

public class LoopManager : MonoBehaviour {
	public static LoopManager self;

	public Material mat_loop_enabled;
	public Material mat_loop_disabled;
    
	void Start() {
        self = this;
	}

	void Update() {
	}

}
