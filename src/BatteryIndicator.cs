/*
 * Drives an on/off direction toggle and a timed message panel. Update polls clicked, which uses
 * touches or the mouse to find a press released over the indicator. A click flips goingForward
 * only while the motorcycle is on the ground in a running level, and leaving the ground forces the
 * direction back to forward. setText, flash and flashIndefinite show text for a fixed number of
 * physics steps counted in FixedUpdate, optionally with one blinking arrow, and hideAll clears
 * everything. The static methods go through self, which Awake sets.
 */
using UnityEngine;

public class BatteryIndicator : MonoBehaviour
{
	public static BatteryIndicator self;
	public GUITexture backPanel;
	public GameObject indicator_on;
	public GameObject indicator_off;
	public GUIText textBit1;
	public GUIText textBit2;
	public static bool goingForward = true;
	
	static int flashSpeed = 20;
	static int textDuration = 200;
	
	GameObject flashTarg;
	
	public GameObject arrow_left;
	public GameObject arrow_stick;
	public GameObject arrow_switch;
	public GameObject arrow_radar;
	
	int clickTimer = 20;
	int textCount = -1;
	
	static string lastString = "";
	
	bool wasDownInside = false;

	int lastNumTouches = 0;
	
	/// <summary>
	/// Clicks are ignored until a frame with no touch or cursor over the indicator has been seen,
	/// so a press already held when the object appears does not count.
	/// </summary>
	bool had_period_where_no_fingers_down = false;
	
	int frameCount;
	int fixedFrameCount;
	
	bool anyFingersDown()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			foreach(Touch dum in Input.touches)
			{
				if(indicator_on.GetComponent<GUITexture>().HitTest(dum.position))
				{
					return true;
				}
			}
		}
		else
		{
			return indicator_on.GetComponent<GUITexture>().HitTest(Input.mousePosition);
		}
		return false;
	}
	
	bool clicked()
	{
		// No clicks are detected while the second camera is enabled.
		if(Persistent.self.secondCamera.enabled == true)
		{
			return false;
		}

		if(had_period_where_no_fingers_down == false)
		{
			had_period_where_no_fingers_down = !anyFingersDown();	
		}
		else
		{
			// clickTimer is set to 40 after each click and counts down in Update, so further
			// clicks are ignored for about 40 frames.
			if(clickTimer > -1)
			{
				wasDownInside = false;
				return false;
			}
			else
			{
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
				{
					bool touchUp = true;
					int numTouches = Input.touches.Length;
					foreach(Touch dum in Input.touches)
					{
						if(indicator_on.GetComponent<GUITexture>().HitTest(dum.position))
						{
							touchUp =false;
						}
					}
					if(!touchUp)
					{
						wasDownInside = true;
					}
					// On touch devices, a click is a touch over the indicator followed by a frame
					// with fewer touches. lastNumTouches holds the previous frame's touch count.
					if((wasDownInside)&&(lastNumTouches > numTouches))
					{
						
						wasDownInside = false;
						lastNumTouches = numTouches;
						return true;
					}
					if(touchUp)
					{
						wasDownInside = false;
					}
					lastNumTouches = numTouches;
				}
				else
				{
					// With a mouse, the button must go down and come up while the cursor is over
					// the indicator; moving off the indicator cancels the press.
					if(indicator_on.GetComponent<GUITexture>().HitTest(Input.mousePosition))
					{
						if(Input.GetMouseButtonDown(0))
						{
							wasDownInside = true;
						}
						if(Input.GetMouseButtonUp(0))
						{
							if(wasDownInside)
							{
								wasDownInside = false;
								return true;
							}
							else
							{
								wasDownInside = false;
							}
						}
					}
					else
					{
						wasDownInside = false;
					}
				}
				return false;
			}
		}
		
		return false;
	}
	
	void Awake()
	{
		self = this;
	}
	
	void Start ()
	{
		self = this;
	}
	
	public static void force_update()
	{
		if(self != null)
		{
			setForward(goingForward);
		}
	}
	
	public static void setForward(bool isForward = true)
	{
		if(self != null)
		{
			self.indicator_on.SetActive(isForward);
			self.indicator_off.SetActive(!isForward);
		}
	}
	
	void Update ()
	{
		if(clicked())
		{
			clickTimer = 40;
			SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, 1f);
			// The click sound plays even when the toggle is refused.
			if(safeToChange())
			{
				if(grounded())
				{
					goingForward = !goingForward;
					setForward(goingForward);
				}
				else
				{
					setText ("Must be on water!");
				}
			}
		}

		// While the bike is in the air in a running level, the direction is forced back to forward
		// every frame.
		if(Menu_LevelSelect.currentLevelID > 0)
		{
			if(BodyTrigger.finish == false && Motorcycle_Controller.crash == false && Motorcycle_Controller.self != null && Motorcycle_Controller.self.onGround == false)
			{
				goingForward = true;
				setForward(true);
			}	
		}
		
		if(clickTimer > -1)
		{
			clickTimer--;
		}
		frameCount++;
	}
	
	static bool safeToChange()
	{
		return (Menu_LevelSelect.currentLevelID > 0 && 
		        BodyTrigger.finish == false && 
		        Motorcycle_Controller.crash == false && 
		        Motorcycle_Controller.self != null);
	}
	
	static bool grounded()
	{
		if(safeToChange())
		{
			return Motorcycle_Controller.self.onGround;
		}
		return false;
	}

	public void FixedUpdate()
	{
		if(textCount > -1)
		{
			if(flashTarg != null)
			{
				// With flashSpeed 20, the arrow is visible on steps where the counter modulo 20 is
				// 11 to 19, so it blinks with a 20-step period.
				bool enabled = (fixedFrameCount % flashSpeed) > flashSpeed/2;
				if(flashTarg.activeSelf == false)
				{
					flashTarg.SetActive(true);
				}
				if(flashTarg.guiTexture)
				{
					if(flashTarg.guiTexture.enabled != enabled)
					{
						flashTarg.guiTexture.enabled = enabled;
					}
				}
			}
			// Messages from flashIndefinite keep textCount fixed and stay until another call
			// clears them.
			if(indefinite == false)
			{
				textCount --;	
			}
			if(textCount == -1)
			{
				hideAll();
			}

		}
		fixedFrameCount++;
	}
	
	/// <summary>
	/// Always clears the current message first. The new text is only shown while the motorcycle
	/// exists, has not crashed and the level is not finished, and it lasts textDuration (200)
	/// steps.
	/// </summary>
	public static void setText(string inString)
	{
		hideAll();
		
		if(Motorcycle_Controller.self != null)
		{
			if(Motorcycle_Controller.crash == false)
			{
				if(BodyTrigger.finish == false)
				{
					lastString = inString;
		
					self.textCount = textDuration;
					self.textBit1.text = inString;
					self.textBit2.text = inString;

					self.textBit1.gameObject.SetActive(true);
					self.textBit2.gameObject.SetActive(true);
					self.backPanel.gameObject.SetActive(true);
				}
			}
		}
	}
	
	static bool indefinite = false;
	
	public static void hideAll()
	{
		// Resetting lastString lets flash show the same text again after it has been hidden.
		lastString = "...";
		indefinite = false;
		
		self.textBit1.text = "";
		self.textBit2.text = "";

		self.textBit1.gameObject.SetActive(false);
		self.textBit2.gameObject.SetActive(false);
		self.backPanel.gameObject.SetActive(false);
		
		if(self.flashTarg != null)
		{
			self.flashTarg.gameObject.SetActive(false);
			self.flashTarg = null;
		}
		
		Persistent.undoHintPause();
	}
	
	public static void flashIndefinite(string inString, bool leftArrow = false, bool stickArrow = false, bool switchArrow = false, bool radarArrow = false)
	{
		flash(inString, leftArrow, stickArrow, switchArrow, radarArrow);
		// indefinite is set after flash, because the setText call inside flash runs hideAll, which
		// clears the flag.
		indefinite = true;
		Persistent.doHintPause();
	}
	
	public static void flash(string inString, bool leftArrow = false, bool stickArrow = false, bool switchArrow = false, bool radarArrow = false)
	{
		// Repeating the message already shown does nothing, so callers can call flash every frame
		// without restarting the timer or the arrow.
		if(inString != lastString)
		{
			setText(inString);
			// Hides any previous arrow. When several arrow flags are set, only the last one in
			// this order stays shown and blinks.
			flashArrow(null);
			if(leftArrow)
			{
				flashArrow(self.arrow_left);
			}
			if(stickArrow)
			{
				flashArrow(self.arrow_stick);
			}
			if(switchArrow)
			{
				flashArrow(self.arrow_switch);
			}
			if(radarArrow)
			{
				flashArrow(self.arrow_radar);
			}
		}
	}
	
	public static void flashArrow(GameObject go = null)
	{
		if(self.flashTarg != null)
		{
			self.flashTarg.gameObject.SetActive(false);
		}

		self.flashTarg = go;
		
		if(go != null)
		{
			go.gameObject.SetActive(true);
		}
	}
}
