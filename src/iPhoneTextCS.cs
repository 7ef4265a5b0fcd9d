using UnityEngine;

/// <summary>
/// HUD text on this object's GUIText with a shadow copy on subFont.
/// </summary>
public class iPhoneTextCS : MonoBehaviour {
	
	public static iPhoneTextCS self;
	
	public GameObject subFont;
	
	void Awake() {
		self = this;
	}
	
	public static void setText(string s) {
		if(self == null) {
			return;
		}
		GUIText text = self.GetComponent<GUIText>();
		if(text != null) {
			text.text = s;
		}
		if(self.subFont != null) {
			GUIText shadow = self.subFont.GetComponent<GUIText>();
			if(shadow != null) {
				shadow.text = s;
			}
		}
	}
	
	public static void clearMe() {
		setText(string.Empty);
	}
}
