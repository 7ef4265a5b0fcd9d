/*
 * Rescales the object's y to follow the screen's aspect ratio and leaves x as it is.
 */
using UnityEngine;

public class FixRatio : MonoBehaviour
{
	float originalRatio;
	float originalX;
	float originalY;
	int frameCount;
	
	void Start ()
	{
		originalRatio = transform.localScale.y / transform.localScale.x;	
		originalX = transform.localScale.x;
		originalY = transform.localScale.y;
	}
	
	void Update ()
	{
		if(frameCount % 5 == 0)
		{
			float currentScreenRatio = (float)Screen.width/Screen.height;
			
			// originalY / originalRatio equals the original x, so an object first scaled 2 by 1 on
			// a 16:9 screen gets a y of about 3.56.
			float newSize = originalY / originalRatio * currentScreenRatio;
			
			transform.localScale = new Vector3(transform.localScale.x, newSize, 1);
		}
	}
}
