using UnityEngine;

/// <summary>
/// Marks the on-screen mobile controls object held by Menu_LevelSelect.
/// </summary>
public class mobileControlsCS : MonoBehaviour {
}
