/*
 * Shows an advert image as a GUITexture and rescales it every frame so it keeps its shape on the
 * current screen. The component with isMain set registers itself as the static instance used by
 * hide, show and the IAS code.
 */
using UnityEngine;

public class AdvertButton : MonoBehaviour
{
	public GUITexture adTexture;
	public bool isMain;
	
	public static AdvertButton self;
	public static string adURL = "";
	
	void start()
	{
		if(isMain)
		{
			self = this;
		}
	}
	
	void Awake()
	{
		if(isMain)
		{
			self = this;
		}
	}
	
	public static void hide()
	{
		if(self != null)
		{
			self.gameObject.SetActive(false);
		}
	}
	
	public static void show()
	{
		if(self != null)
		{
			self.gameObject.SetActive(true);
		}
	}
	
	public void setTexture(Texture inTexture)
	{
		GUITexture tex = GetComponent<GUITexture>();
		if(tex != null)
		{
			tex.texture = inTexture;
		}
	}
	
	public void forceUpdate()
	{
		Update();
	}
	
	void Update()
	{
		GUITexture tex = GetComponent<GUITexture>();
		if(tex != null)
		{
			Texture newTex = tex.texture;
			if(newTex != null)
			{
				// Scale y is absSize times (texture height / screen height) / (texture width /
				// screen width). For example, a 200x100 texture on a 1000x500 screen gives a ratio
				// of 1, so a main button at 0.35 becomes 0.35 by 0.35.
				float oldRatio = (float)newTex.width / Screen.width;
				float newRatio = (float)newTex.height / Screen.height;

				float absSize = 0.35f;

				if(isMain)
				{
					// On level 20, once the level is finished, the main button shrinks to 0.3 and
					// moves to (0.5, 0.7).
					if(BodyTrigger.finish && Menu_LevelSelect.currentLevelID == 20)
					{
						absSize = 0.3f;
						transform.localPosition = new Vector3(.5f, .7f, 0);
					}

					if(Menu_LevelSelect.currentLevelID == 0)
					{
						absSize = 0.3f;
					}
				}
				else
				{
					absSize = 0.25f;	
				}

				tex.transform.localScale = new Vector3(absSize, absSize * (newRatio/oldRatio), 1);	
			}
		}
	}
}
