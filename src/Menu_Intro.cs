/*
 * Runs the intro menu. Each frame it aims CameraFollow2D at this menu's look and follow objects,
 * adds the IAS advert once adverts have downloaded, shows the top-right advert once, and checks
 * the escape key. gogo hands control to level select and resets the static advert flags, so both
 * adverts are added again when the intro returns.
 */
using UnityEngine;


public class Menu_Intro : MonoBehaviour {
	
	public GameObject levelSelect;
	public GameObject moreGamesButton;
	public GameObject followObj;
	public GameObject lookObj;
	public static Menu_Intro self = null;
	static bool addedIAS;
	static bool addedAdmob;
	int frameCount = 0;
	int fixedFrameCount = 0;
	int framesSinceIAS = -1;
	
	void Start () {
		self = this;
		this.gameObject.SetActive(true);
		// In testing mode the saved rate-screen flag, medal and best distance are wiped on every
		// start.
		if(Persistent.testing) {
			PlayerPrefs.SetInt("shownRateScreen",0);
			PlayerPrefs.SetInt("medal",0);
			PlayerPrefs.SetFloat("best",0);
			PlayerPrefs.Save();
		}
	}
	
	void FixedUpdate() {
		fixedFrameCount++;
	}
	
	bool escWasDown = false;
	
	// Update is called once per frame
	void Update () {
		
		if(self!=null && CameraFollow2D.self != null) {
			
			CameraFollow2D.self.camLookTarget = self.lookObj.transform;
			CameraFollow2D.self.camPosTarget = self.followObj;
		
		}
			
		if(Persistent.self != null) {
		
			if(!Persistent.disableIAS) {
				if(!addedIAS && IASConnect.has_downloaded_adverts) {
					addedIAS = IASConnect.simpleAdvert(true);
					if(addedIAS) {
						framesSinceIAS = 20;
						if(AdvertButton.self != null) {
							AdvertButton.self.forceUpdate();
						}
					}
				}
			}
			
			if(!Persistent.disableAds) {
				
				if(!addedAdmob) {
					addedAdmob = true;
					AdHandler.showTopRightAdvert(true,false);
				}
				
			}
			
			// The countdown starts at 20 once the IAS advert is added, and the advert button is
			// refreshed each frame. It reaches -1 on the 21st frame, when the button is shown and
			// the block stops running.
			if(addedIAS && framesSinceIAS > -1) {
				framesSinceIAS--;
				if(AdvertButton.self != null) {
					AdvertButton.self.forceUpdate();
				}
				if(framesSinceIAS == -1) {
					AdvertButton.show();
				}
			}
		}
		
		Persistent.checkEscapeKeyForExitScreen();
		
		frameCount++;
	}
	
	/// <summary>
	/// Does nothing if no intro has started yet, since self is only set in Start.
	/// </summary>
	public static void gogo() {
		if(self != null) {
			self.gogogo();
		}
	}
	
	void gogogo() {
		levelSelect.SetActive(true);
		Menu_LevelSelect.show(false);
		this.gameObject.SetActive(false);
		AdvertButton.hide();
		addedIAS = false;
		addedAdmob = false;
		frameCount = 0;
		framesSinceIAS = -1;
	}
	
}
