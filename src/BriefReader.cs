using UnityEngine;

/// <summary>
/// Brief screen text: the level's number and its time limit.
/// </summary>
public class BriefReader : MonoBehaviour {
	
	public static BriefReader self;
	
	public GUIText levelText;
	public GUIText timeText;
	
	public static void setValuesForLevel(int level) {
		if(self == null) {
			return;
		}
		if(self.levelText != null) {
			self.levelText.text = "Level " + level;
		}
		if(self.timeText != null && level > 0 && level <= Motorcycle_Controller.timeArray.Length) {
			self.timeText.text = "Time limit: " + Motorcycle_Controller.timeArray[level - 1] + "s";
		}
	}
}
