using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A fire in a level; each registers itself so a cleared level can remove them all.
/// </summary>
public class Fire : MonoBehaviour {
	
	static List<Fire> fires = new List<Fire>();
	
	void Start () {
		fires.Add(this);
	}
	
	public static void clearList() {
		foreach(Fire f in fires) {
			if(f != null) {
				Destroy(f.gameObject);
			}
		}
		fires.Clear();
	}
}
