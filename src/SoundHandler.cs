using UnityEngine;

/// <summary>
/// Holds the game's sound clips and plays them through this object's AudioSource.
/// </summary>
public class SoundHandler : MonoBehaviour {
	
	public static SoundHandler self;
	
	public AudioClip clip_typewriter;
	public AudioClip clip_button;
	public AudioClip clip_pop;
	public AudioClip clip_touch;
	public AudioClip clip_gear_up;
	public AudioClip clip_gear_down;
	public AudioClip clip_stall;
	
	void Awake() {
		self = this;
	}
	
	/// <summary>
	/// Plays the clip once at the given volume, or stops this source's sound when play is false.
	/// </summary>
	public static void playClip(AudioClip clip, bool play, float volume) {
		if(self == null) {
			return;
		}
		AudioSource source = self.GetComponent<AudioSource>();
		if(source == null) {
			return;
		}
		if(play) {
			if(clip != null) {
				source.PlayOneShot(clip, volume);
			}
		} else {
			source.Stop();
		}
	}
}
