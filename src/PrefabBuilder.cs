using UnityEngine;

/// <summary>
/// The prefabs, built in code: one plain layout for every level, the plane rig and the radar dot.
/// A level runs along +z from the start point: the pickup pier, three rings, the exit pier, and past
/// it, off the course, a no-fly zone.
/// </summary>
public static class PrefabBuilder {

	/// <summary>
	/// Height of the plane's body when it floats; the piers' centres sit there.
	/// </summary>
	const float dockHeight = 0.15f;

	static GameObject zone(string name, string tag, GameObject parent, float z, GameObject beacon) {
		GameObject go = GameStart.scaled(GameStart.obj(name, parent, 0, dockHeight, z), 2, 1, 2);
		go.tag = tag;
		GameStart.mesh(go);
		GameStart.box(go, true);
		go.AddComponent<BoardingTriggers>().beacons = new GameObject[] { beacon };
		go.AddComponent<HideMesh>();
		return go;
	}

	public static GameObject level(int number) {
		GameObject root = GameStart.obj("lev_" + number);
		root.AddComponent<LevelScript>();

		GameObject water = GameStart.scaled(GameStart.obj("Water", root, 0, -0.5f, 0), 400, 1, 400);
		water.tag = "Water";
		water.layer = 4;
		GameStart.mesh(water, "water");
		GameStart.box(water);

		GameStart.obj("StartPoint", root).AddComponent<StartPoint>();

		zone("Pickup", "Boarding_1", root, 5, GameStart.obj("PickupBeacon", root, 0, 1, 5));
		for(int i = 0; i < 2; i++) {
			GameObject passenger = GameStart.obj("Passenger", root, -0.7f, dockHeight, 4.9f + 0.4f * i);
			passenger.AddComponent<Passenger>().myAnim = passenger.AddComponent<Animation>();
		}

		for(int id = 0; id < 3; id++) {
			GameObject ring = GameStart.scaled(GameStart.obj("Ring" + id, root, 0, 0.5f, 9 + 4 * id), 3, 2, 0.5f);
			GameStart.box(ring, true);
			LoopScript loop = ring.AddComponent<LoopScript>();
			loop.id = id;
			loop.isLast = id == 2;
			loop.innerRing = GameStart.obj("Inner", ring);
			GameStart.mesh(loop.innerRing);
			loop.outerRing = GameStart.obj("Outer", ring);
			GameStart.mesh(loop.outerRing);
		}

		GameObject exitBeacon = GameStart.obj("ExitBeacon", root, 0, 1, 21);
		exitBeacon.SetActive(false);
		zone("Exit", "Boarding_2", root, 21, exitBeacon);

		GameObject noFly = GameStart.scaled(GameStart.obj("NoFly", root, 0, 5, 150), 200, 20, 200);
		noFly.tag = "NoFly";
		GameStart.mesh(noFly);
		GameStart.box(noFly, true);
		noFly.AddComponent<HideMesh>();
		return root;
	}

	/// <summary>
	/// The body is drawn at a twentieth of its model size, so its children sit in model units.
	/// </summary>
	public static GameObject plane() {
		GameObject rig = GameStart.obj(Menu_LevelSelect.bikeString);
		GameObject body = GameStart.scaled(GameStart.obj("Body", rig, 0, dockHeight, 0), 0.05f, 0.05f, 0.05f);
		Rigidbody rigidbody = body.AddComponent<Rigidbody>();
		GameStart.box(body).size = new Vector3(20, 6, 40);
		body.AddComponent<BodyTrigger>();
		body.AddComponent<BoardingTriggers>().isLocation = true;
		body.AddComponent<AudioSource>();
		GameStart.mesh(body, "plane");

		Motorcycle_Controller plane = GameStart.obj("Controller", rig).AddComponent<Motorcycle_Controller>();
		plane.body = rigidbody;
		plane.wheel_front_left = wheel("WheelFL", body, -6, 10);
		plane.wheel_front_right = wheel("WheelFR", body, 6, 10);
		plane.wheel_rear_left = wheel("WheelRL", body, -6, -10);
		plane.wheel_rear_right = wheel("WheelRR", body, 6, -10);
		plane.trail1 = GameStart.obj("Trail1", body, -10, 0, -20);
		plane.trail2 = GameStart.obj("Trail2", body, 10, 0, -20);
		plane.waterTrail1 = GameStart.obj("WaterTrail1", body, -6, -3, -20);
		plane.waterTrail2 = GameStart.obj("WaterTrail2", body, 6, -3, -20);
		plane.jetiTarget = GameStart.obj("JetiTarget", body, -4, 0, 0);
		plane.camTargPos = GameStart.obj("CamTarget", body, 0, 30, -80);
		plane.camTargPosUP = GameStart.obj("CamTargetUp", body, 0, 50, -70);
		plane.camTargPosLeft = GameStart.obj("CamTargetLeft", body, -60, 20, 0);
		plane.camtargPosRight = GameStart.obj("CamTargetRight", body, 60, 20, 0);
		plane.flap_left = new GameObject[0];
		plane.flap_right = new GameObject[0];
		plane.fold_left = new GameObject[0];
		plane.fold_right = new GameObject[0];
		plane.fold_mid = new GameObject[0];
		return rig;
	}

	/// <summary>
	/// Wheels hang 0.1 under the body's centre, 0.05 over the water when it floats.
	/// </summary>
	static WheelCollider wheel(string name, GameObject body, float x, float z) {
		WheelCollider wheel = GameStart.obj(name, body, x, -2, z).AddComponent<WheelCollider>();
		wheel.radius = 2;
		return wheel;
	}

	public static GameObject radarSphere() {
		GameObject dot = GameStart.obj("radarsphere");
		GameStart.mesh(dot, "radar_dot");
		return dot;
	}
}
