/*
 * Downloads one advert image for a slot and turns it into a texture. init copies the slot's fields
 * and, if the image URL contains "http", starts the download coroutine; finished reports when the
 * download is done. The texture is built when first requested, unless convertOnDemand is off.
 */
using UnityEngine;
using System.Collections;

public class IASAdvert : MonoBehaviour
{
	/// <summary>
	/// Static switch shared by all adverts. When false, each advert converts right after its
	/// download instead of on the first getTexture.
	/// </summary>
	public static bool convertOnDemand = true;
	public WWW myLoader;
	public bool hasConverted = false;
	public bool added = false;

	string slotName = "slot_unassigned";
	string imgurl = "img_unassigned";
	string linkurl = "link_unassigned";

	bool mIsReady = false;

	public Texture2D tempTex = null;

	static void quickDebug(string inString)
	{
	}

	IEnumerator DownloadStuff()
	{
		quickDebug("Slot " + slotName + " Attempting to download url - " + imgurl);
		myLoader = new WWW(imgurl);
		yield return myLoader;
		if(!convertOnDemand)
		{
			convert();
		}
		mIsReady = true;
		
	}

	bool isready()
	{
		return mIsReady;
	}

	public void init(AdStruct inStruct)
	{
		parseStruct(inStruct);
		if(imgurl.IndexOf("http") > -1)
		{
			StartCoroutine("DownloadStuff");

		}
	}

	public bool doneLoading()
	{
		if(myLoader != null)
		{
			return myLoader.progress >= 1;
		}
		return false;
	}

	public void parseStruct(AdStruct inStruct)
	{
		slotName = inStruct.slotid;
		imgurl = inStruct.imgurl;
		linkurl = inStruct.adurl;
	}

	public bool finished()
	{
		return mIsReady;
	}

	public void convert()
	{
		if(hasConverted==false)
		{
			// Set before the check, so a failed conversion is not retried and getTexture then
			// returns null.
			hasConverted = true;

			if(myLoader.texture != null)
			{
				// Copies the downloaded image into a new ARGB32 texture without mipmaps.
				tempTex = new Texture2D(myLoader.texture.width, myLoader.texture.height, TextureFormat.ARGB32, false);
				myLoader.LoadImageIntoTexture(tempTex);
				tempTex.Apply();
			}
			else
			{
				Debug.Log("IASAdvert - Loader texture is null : " + slotName);	
			}
		}
	}

	public Texture getTexture()
	{
		if(!hasConverted)
		{
			convert();
		}
		return tempTex;
	}

	public string getSlotName()
	{
		return slotName;
	}

	public string getLinkURL()
	{
		return linkurl;
	}
}
