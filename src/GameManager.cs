/*
 * Downloads a fixed JSON advert list on Start. Each slot's link and image URL go into one of four
 * indexes, chosen by the last character of its slotid. The four images are then downloaded one
 * after another. PreBanner calls instantiate to make sure an instance exists, then polls the
 * getters until the textures arrive.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class GameManager : MonoBehaviour
{
		private const string preCloseUrl = "http://ads.example/ad/23.json";
	
		private string[] preBannerURL = new string[4] {string.Empty, string.Empty, string.Empty, string.Empty};
		private string[] preBannerImageURL = new string[4]{string.Empty, string.Empty, string.Empty, string.Empty};
		private Texture[] preBannerTextures = new Texture[4];
	
		public static GameManager Instance;
	
		void Start ()
		{
			Instance = this;
			StartCoroutine("FetchPreCloseBannerData");
	}
	
	public static void instantiate()
	{
		if(Instance == null)
		{
			Instance = new GameObject("GameManager").AddComponent<GameManager>();
		}
	}
	
		/// <summary>
		/// IDs out of range give an empty string instead of throwing.
		/// </summary>
		public string GetPreAdURL(int bannerID = 0)
		{
				if((bannerID > -1) && (bannerID < preBannerURL.Length))
				{
						return preBannerURL[bannerID];
				}
				return string.Empty;
		}
	
		/// <summary>
		/// Returns null until the image for that index has downloaded, or when the ID is out of
		/// range.
		/// </summary>
		public Texture GetPreBannerTexture(int bannerID = 0)
		{
				if((bannerID > -1) && (bannerID < preBannerTextures.Length))
				{
						return preBannerTextures[bannerID];
				}
				return null;
		}
	
		IEnumerator FetchPreCloseBannerData()
		{
				WWW wwwJSON = new WWW(preCloseUrl);
				yield return wwwJSON;
	
				var rootNode = JSON.Parse(wwwJSON.text);
				var slots = rootNode["slots"].AsArray;
		
				foreach (SimpleJSON.JSONNode node in slots)
				{
						string slotid = (string)node["slotid"];
						if(string.IsNullOrEmpty(slotid))
						{
								continue;
						}
						int bannerID;
						// A slotid ending in a digit picks the index; for example, "pre2" goes to
						// index 2. Any other last character, or a digit above 3, skips the entry.
						if(!int.TryParse(new string(slotid[slotid.Length - 1], 1), out bannerID)
							|| bannerID < 0 || bannerID >= preBannerURL.Length
							|| bannerID >= preBannerImageURL.Length)
						{
								continue;
						}
						preBannerURL[bannerID] = (string)node["adurl"];
						preBannerImageURL[bannerID] = (string)node["imgurl"];
						// The query string is cut from the image URL before the URL is stored for
						// download.
						int queryIndex = preBannerImageURL[bannerID].IndexOf("?");
						if(queryIndex > -1)
						{
								preBannerImageURL[bannerID] = preBannerImageURL[bannerID].Substring(0, queryIndex);
						}
				}
		wwwJSON.Dispose();
	
		// The images of all four indexes 0 to 3 are downloaded.
		for(int i = 0; i <= 3; i++)
		{
				WWW wwwImage = new WWW(preBannerImageURL[i]);
				yield return wwwImage;
				preBannerTextures[i] = wwwImage.texture;	
				wwwImage.Dispose();	
		}
	}
}
