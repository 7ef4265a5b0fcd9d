/*
 * Registers the pickup and exit triggers, found by tag, with LevelScript and the radar on start.
 * On objects with isLocation set, it updates LevelScript's in-area flags as tagged triggers enter
 * and leave.
 */
using UnityEngine;

public class BoardingTriggers : MonoBehaviour
{
	public bool isLocation;
	
	public GameObject[] beacons;
	void Start ()
	{
		// Each Boarding_1 object overwrites pickupTrigger, so if there are several, only the last
		// one to start is kept; the enter handler logs when a different one is touched.
		if(gameObject.tag == "Boarding_1")
		{
			LevelScript.pickupTrigger = gameObject;
			MeshRadar.registerTarget(gameObject, true);
		}
		
		if(gameObject.tag == "Boarding_2")
		{
			LevelScript.exitTrigger = gameObject;
			MeshRadar.registerTarget(gameObject, false);
		}
	}
	
	public void clearBeacons()
	{
		foreach(GameObject beacon in beacons)
		{
			beacon.SetActive(false);
		}	
		// Hiding the beacons also removes this object from the radar; showBeacons does not add it
		// back.
		MeshRadar.removeTarget(gameObject);
	}
	
	public void showBeacons()
	{
		foreach(GameObject beacon in beacons)
		{
			beacon.SetActive(true);
		}	
	}
	
	void OnTriggerExit(Collider obj)
	{
		if(isLocation)
		{
			if(obj.gameObject.tag == "Boarding_1")
			{
				LevelScript.inPickupArea = false;
			}
			if(obj.gameObject.tag == "Boarding_2")
			{
				LevelScript.inExitArea = false;
			}
		}
	}
	
	void OnTriggerEnter(Collider obj)
	{
		if(isLocation)
		{
			if(obj.gameObject.tag == "Boarding_1")
			{
				LevelScript.inPickupArea = true;
				if(LevelScript.pickupTrigger != obj.gameObject)
				{
					Debug.Log ("duplicate pickup trigger");
				}
			}
			if(obj.gameObject.tag == "Boarding_2")
			{
				LevelScript.inExitArea = true;
				if(LevelScript.exitTrigger != obj.gameObject)
				{
					Debug.Log ("duplicate exit trigger");
				}
			}
		}
	}
}
