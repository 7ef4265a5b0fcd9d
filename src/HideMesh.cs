using UnityEngine;

public class HideMesh : MonoBehaviour
{
	/// <summary>
	/// Hides the mesh at start while keeping the object and its colliders active.
	/// </summary>
	void Start ()
	{
		if(renderer)
		{
			renderer.enabled = false;
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
