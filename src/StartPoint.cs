using UnityEngine;

/// <summary>
/// The level's start point, where the plane is placed.
/// </summary>
public class StartPoint : MonoBehaviour {
	
	public static StartPoint self;
	
	void Awake() {
		self = this;
	}
	
	void Start () {
		self = this;
	}
}
