/*
 * Shows one of GameManager's four pre-banner textures on this object's AdvertButton, polling each
 * frame until it arrives, and opens the matching link on click.
 */
using UnityEngine;

public class PreBanner : MonoBehaviour
{
		public int bannerID = 1;
		public GameObject myStar;
		private bool textureSet;
	
		void Start () 
		{
			GameManager.instantiate();
			LoadTexture();
		}	
	
		void Update () 
		{
				// Keeps retrying every frame while textureSet is false.
				if(!textureSet)
				{
						LoadTexture();
				}
		}
	
		void LoadTexture()
		{
				if(GameManager.Instance != null)
				{
						if(GameManager.Instance.GetPreBannerTexture(bannerID) != null)
						{
								AdvertButton advertButton = GetComponent<AdvertButton>();
								if(advertButton)
								{
										advertButton.setTexture(GameManager.Instance.GetPreBannerTexture (bannerID));
								}
								// The star is shown only once a texture exists for this bannerID.
								myStar.SetActive(true);
						}
						else
						{
								myStar.SetActive(false);
						}
				}
		}
	
		public void OnClick()
		{
				string url = GameManager.Instance.GetPreAdURL(bannerID);
				// Nothing opens while the link for this bannerID is still empty.
				if(url != string.Empty)
				{
						Application.OpenURL(url);
				}
		}
}
