/*
 * Fetches a JSON advert list and keeps the adverts whose images have loaded. reset destroys all
 * advert objects and requests the list again. Update parses the list once the download completes,
 * creates a pending IASAdvert for each slot, and moves each one to downloadedAdverts when its
 * image is ready. Callers pick a slot by name through getRandomSlot and fetch it with
 * advertFromID, which resets everything once the list is over 30 minutes old. All of this state is
 * static and shared, and an instance's Update drives the progress.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class IASConnect : MonoBehaviour
{
	/// <summary>
	/// True from the request until the list arrives; pending adverts are not moved across in the
	/// meantime.
	/// </summary>
	static bool waitingForJSON = false;

	public static WWW jsonWWW;

	/// <summary>
	/// Set once any advert's image has finished; cleared by every reset.
	/// </summary>
	public static bool has_downloaded_adverts;

	public static List<IASAdvert> downloadedAdverts;
	public static List<IASAdvert> pendingAdverts;
	static float lastUpdateTime;

	public static bool do_display_when_available = false;
	public static bool do_display_when_available_bottom_left = false;
	
	static bool initialised = false;
	
	void Start ()
	{
		clearDownloadedAdverts();
	}

	static void quickDebug(string inString)
	{
	}

	public static void reset()
	{
		clearDownloadedAdverts();
		initialised = false;
		downloadJSON();
	}

	static void clearDownloadedAdverts()
	{
		has_downloaded_adverts = false;
		if(downloadedAdverts != null)
		{
			// Destroys the GameObjects of adverts created earlier before the lists are replaced.
			for(int i = downloadedAdverts.Count - 1; i > -1; i--)
			{
				if(downloadedAdverts[i] != null)
				{
					Destroy (downloadedAdverts[i].gameObject);
				}
			}
		}

		if(pendingAdverts != null)
		{
			for(int i  = pendingAdverts.Count - 1; i > -1; i--)
			{
				if(pendingAdverts[i] != null)
				{
					Destroy (pendingAdverts[i].gameObject);	
				}
			}
		}

		downloadedAdverts = new List<IASAdvert>();
		pendingAdverts = new List<IASAdvert>();
	}

	void Awake()
	{
		// When IAS is disabled, nothing is requested and the lists stay null until Start creates
		// them empty.
		if(Persistent.disableIAS == false)
		{
			reset();
		}
	}

	static void downloadJSON()
	{
		if(Persistent.disableIAS == false)
		{
			// Only one request runs at a time. reset clears initialised, so a new request can be
			// made.
			if(initialised == false)
			{
				jsonWWW = new WWW("http://ads.example/ad/" + StaticBits.IASID + ".json");
			
				initialised = true;
				waitingForJSON = true;
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if(initialised == true)
		{
			if(jsonWWW != null)
			{
				if(waitingForJSON == true)
				{
					// Progress reaching 1 marks the download as done; the text is then parsed and
					// the age timer used by advertFromID starts.
					if(jsonWWW.progress == 1)
					{
						initialised = true;
						waitingForJSON = false;
						quickDebug("IASConnect - downloaded JSON data");
						parseJSON(jsonWWW.text);
						lastUpdateTime = Time.time;
					}
				}
			}
			if(waitingForJSON == false)
			{
				if(pendingAdverts != null)
				{
					// Walks backwards so that removing entries does not skip any.
					for(int i = pendingAdverts.Count - 1; i > -1; i--)
					{
						if((pendingAdverts[i].finished() == true) && (pendingAdverts[i].added == false))
						{
							IASAdvert myAd = pendingAdverts[i];
								myAd.added = true;
								downloadedAdverts.Add(myAd);
								pendingAdverts.Remove(myAd);
								has_downloaded_adverts = true;
						}
					}
				}
			}
		}
	}
	
	static void parseJSON(string inString)
	{
		quickDebug("IASConnect - parsing data " + inString);
		AdList myList =  JsonMapper.ToObject<AdList>(inString);
		// A list with no slots creates no adverts. Update has already cleared waitingForJSON, so
		// nothing is requested again until reset runs.
		if((myList != null)&&(myList.slots != null)&&(myList.slots.Count > 0))
		{
			waitingForJSON = false;
			foreach (AdStruct dum in myList.slots)
			{
				downloadAdvert(dum);
			}
		}
		else
		{
			quickDebug("IASConnect - JSON Parsing failed. Oh noes.");
		}
	}

	static void downloadAdvert(AdStruct inStruct)
	{
		quickDebug("Downloading adver: " + inStruct.slotid);
		// Each slot gets its own GameObject, named after the slot, holding the IASAdvert that
		// downloads its image.
		GameObject newLoader = new GameObject ("Adloader" + inStruct.slotid);
		newLoader.AddComponent<IASAdvert>();
		newLoader.GetComponent<IASAdvert>().init(inStruct);
		pendingAdverts.Add(newLoader.GetComponent<IASAdvert>());
	}

	public static bool isSlotAvailable(string inString)
	{
		foreach(IASAdvert dum in downloadedAdverts)
		{
			// Matches by case-insensitive substring, so "1" also matches "1a" or "11". Only
			// adverts whose images are ready are searched.
			if(dum.getSlotName().ToLower().IndexOf(inString.ToLower()) > -1)
			{
				return true;
			}
		}
		// A lookup before the list was ever requested starts its download; one already running is
		// left to finish.
		if(initialised == false)
		{
			reset();
		}
		return false;
	}

	public static bool simpleAdvert(bool mainScreen = false)
	{
		// The main screen looks for slots containing "1"; other screens look for "3".
		string slotToUse = getRandomSlot(mainScreen == true ? "1" : "3");

		if((slotToUse != null)&&(slotToUse != ""))
		{
			IASAdvert inAdvert = advertFromID(slotToUse);
			
			if(inAdvert != null)
			{
				// Needs AdvertButton.self to be set. The advert's texture and link are applied,
				// and the button is placed at (0.2, 0.5) on the main screen or (0.5, 0.65)
				// otherwise.
				AdvertButton.self.setTexture(inAdvert.getTexture());
				
				GUITexture myTex = AdvertButton.self.adTexture;

				if(mainScreen == true)
				{
					myTex.transform.localPosition = new Vector3(.2f, .5f, 0);
				}
				else
				{
					myTex.transform.localPosition = new Vector3(.5f, .65f, 0);
				}
				
				MenuButton.adURL = inAdvert.getLinkURL();

				return true;
			}
			else
			{
				Debug.Log ("SimpleAdvert - slot name returned correctly but null IASAdvert");
			}
		}

		// Without a usable advert, the button is hidden and false is returned.
		AdvertButton.hide();
		return false;
	}

	public static string getRandomSlot(string inString)
	{
		List<string> foundSlots = new List<string>();

		// Tries the bare name and the suffixes a to g, each through isSlotAvailable, then picks
		// one at random. For example, with "1" and "1b" found, Random.Range(0, 2) returns 0 or 1.
		if(isSlotAvailable(inString))
		{
			foundSlots.Add(inString);
		}

		if(isSlotAvailable(inString + "a"))
		{
			foundSlots.Add(inString + "a");
		}

		if(isSlotAvailable(inString + "b"))
		{
			foundSlots.Add(inString + "b");
		}

		if(isSlotAvailable(inString + "c"))
		{
			foundSlots.Add(inString + "c");
		}

		if(isSlotAvailable(inString + "d"))
		{
			foundSlots.Add(inString + "d");
		}

		if(isSlotAvailable(inString + "e"))
		{
			foundSlots.Add(inString + "e");
		}

		if(isSlotAvailable(inString + "f"))
		{
			foundSlots.Add(inString + "f");
		}

		if(isSlotAvailable(inString + "g"))
		{
			foundSlots.Add(inString + "g");
		}

		if(foundSlots.Count > 0)
		{
			int rand = Random.Range(0, foundSlots.Count);
			quickDebug ("getRandomSlot - returning index " + rand + " of " + foundSlots.Count + " : " +foundSlots[rand]);
			return foundSlots[rand];
		}
	
		// An empty string means no slot was found, which simpleAdvert treats the same as null.
		return "";
	}

	public static IASAdvert advertFromID(string inString)
	{
		// 30*60 seconds: once more than half an hour has passed since the list was parsed, all
		// adverts are destroyed, the list is requested again and null is returned.
		if(Time.time > (lastUpdateTime) + (30*60))
		{
			reset();
			quickDebug("IASConnect resetting");
			return null;
		}
		else
		{
			IASAdvert returnAd = null;
			foreach(IASAdvert dum in downloadedAdverts)
			{
				// When several adverts match, the last one in the list wins.
				if(dum.getSlotName().ToLower().IndexOf(inString.ToLower()) > -1)
				{
					returnAd = dum;
				}
			}
			if(returnAd != null)
			{
				return returnAd;
			}
			else
			{
				quickDebug("IASConnect - Requested advert does not exist: " + inString);
			}
			return null;
		}
	}
}
