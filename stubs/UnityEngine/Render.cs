// Stand-in for the game engine's rendering, GUI, camera, sound and animation components (headless
// engine stand-in): they keep their state and draw nothing. Art is a blank placeholder.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Material() { }
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public enum TextureFormat { ARGB32, RGB24 }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void Apply() { }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;

		/// <summary>The screen rect: the position as a viewport point and the scale as a share of
		/// the screen, plus pixelInset.</summary>
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			Rect r = new Rect(p.x * Screen.width - w / 2 + pixelInset.x, p.y * Screen.height - h / 2 + pixelInset.y, w + pixelInset.width, h + pixelInset.height);
			return r.Contains(screenPosition);
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main
		{
			get {
				foreach (Component c in Engine.components) {
					Camera cam = c as Camera;
					if (cam != null && !cam.destroyed && cam.enabled && cam.tag == "MainCamera" && cam.gameObject.activeInHierarchy) return cam;
				}
				return null;
			}
		}

		/// <summary>Tangent of half the vertical field of view.</summary>
		float HalfTan { get { return (float)System.Math.Tan(fieldOfView * Mathf.PI / 360f); } }

		Vector3 ViewDirection(Vector3 screen)
		{
			float nx = screen.x / Screen.width * 2 - 1, ny = screen.y / Screen.height * 2 - 1;
			return new Vector3(nx * HalfTan * Screen.width / Screen.height, ny * HalfTan, 1);
		}

		public Ray ScreenPointToRay(Vector3 screen) { return new Ray(transform.position, transform.rotation * ViewDirection(screen)); }

		public Vector3 ScreenToWorldPoint(Vector3 screen) { return transform.position + transform.rotation * (ViewDirection(screen) * screen.z); }

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float nx = v.x / v.z / (HalfTan * Screen.width / Screen.height), ny = v.y / v.z / HalfTan;
			return new Vector3((nx + 1) / 2 * Screen.width, (ny + 1) / 2 * Screen.height, v.z);
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public void Stop() { enableEmission = false; }
	}

	public class ParticleEmitter : Behaviour { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float pitch = 1f, volume = 1f;
		/// <summary>
		/// These do nothing, so unlike Unity no sound starts or stops.
		/// </summary>
		public void Play() { }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
		public void Stop() { }
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string playing;
		public void Play(string clip) { playing = clip; }

		/// <summary>
		/// Any clip name gives a state, made on first use, whereas Unity gives null for a clip the
		/// Animation does not hold.
		/// </summary>
		public AnimationState this[string clip]
		{
			get {
				if (!states.TryGetValue(clip, out AnimationState s)) states[clip] = s = new AnimationState();
				return s;
			}
		}
	}
}
