using UnityEngine;

/// <summary>
/// Makes objects from resources by name.
/// </summary>
public class PoolManager {
	
	public static GameObject make(string name) {
		return (GameObject)Object.Instantiate(Resources.Load(name, typeof(GameObject)));
	}
}
