/*
 * Sets the program going: register() tells Engine how to build scene 0, scene 1 and the named
 * prefabs, then scene 0 is loaded and Device.Run reads commands from standard input. The obj,
 * scaled, mesh and box helpers below are the building blocks the scene and prefab builders use.
 */
using UnityEngine;

/// <summary>
/// The start: registers the scene and prefab builders, loads scene 0 and runs the device, which
/// reads the player's commands from standard input.
/// </summary>
public static class GameStart {

	static void Main(string[] args) {
		register();
		Application.LoadLevel(0);
		Device.Run(System.Console.In);
	}

	public static void register() {
		Engine.RegisterScene(0, buildLoadingScene);
		Engine.RegisterScene(1, SceneBuilder.build);
		for(int i = 1; i <= 20; i++) {
			// The for loop's counter is copied so each lambda keeps its own number, giving lev_1
			// to lev_20.
			int level = i;
			Engine.RegisterPrefab("lev_" + level, () => PrefabBuilder.level(level));
		}
		Engine.RegisterPrefab(Menu_LevelSelect.bikeString, PrefabBuilder.plane);
		Engine.RegisterPrefab("radarsphere", PrefabBuilder.radarSphere);
	}

	static void buildLoadingScene() {
		obj("Loading").AddComponent<LoadingScript>();
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are relative to the parent, or world
	/// coordinates when there is none. Scale always starts at one; call scaled afterwards.
	/// </summary>
	public static GameObject obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		if(parent != null) {
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static GameObject scaled(GameObject go, float x, float y, float z) {
		go.transform.localScale = new Vector3(x, y, z);
		return go;
	}

	public static MeshRenderer mesh(GameObject go, string materialName = "blank") {
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		r.material = new Material(materialName);
		return r;
	}

	public static BoxCollider box(GameObject go, bool isTrigger = false) {
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.isTrigger = isTrigger;
		return c;
	}
}
