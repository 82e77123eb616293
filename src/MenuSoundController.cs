/*
 * Plays a menu sound on the first idle source of the pool, with the clip indexed by the
 * AudioType's value; when every source is busy, the sound is dropped.
 */
using UnityEngine;

public class MenuSoundController : MonoBehaviour
{
	public AudioClip[] clips;
	public AudioSource[] pool;
	private static MenuSoundController _instance;

	public void playFromPool (AudioType type)
	{
		foreach (AudioSource source in this.pool) {
			if (!source.isPlaying) {
				source.clip = this.clips [(int)type];
				source.Play ();
				return;
			}
		}
	}

	public static MenuSoundController instance {
		get {
			if (MenuSoundController._instance == null) {
				MenuSoundController._instance = (MenuSoundController)UnityEngine.Object.FindObjectOfType (typeof(MenuSoundController));
			}
			return MenuSoundController._instance;
		}
	}
}
