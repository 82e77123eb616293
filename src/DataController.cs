/*
 * Keeps the player's settings, coins, unlocks and each level's download state and version in
 * PlayerPrefs, so the component itself holds none of them. The setters for control mode,
 * acceleration mode and sensitivity write first and then raise a static event, so listeners read
 * the new value through the getters; camera mode raises no event. Defaults apply when a key was
 * never written: ACCELEROMETER, AUTO, 0.5, TOP, 0 coins, Error, and the version "error". The
 * load-state and version helpers are static and need no instance.
 */
using UnityEngine;

public class DataController : MonoBehaviour
{
	public delegate void controlChangedDelegate ();
	public delegate void accelerationChangedDelegate ();
	public delegate void sensitivityChangedDelegate (float newSensitivity);
	private static DataController _instance;

	/// <summary>
	/// Static events, so a listener needs no DataController instance; each setter raises its event
	/// only when something has subscribed.
	/// </summary>
	public static event DataController.controlChangedDelegate controlChanged;

	public static event DataController.accelerationChangedDelegate accelerationChanged;

	public static event DataController.sensitivityChangedDelegate sensitivityChanged;

	public ControlMode controlMode {
		get { return (ControlMode)PlayerPrefs.GetInt ("controlMode", (int)ControlMode.ACCELEROMETER); }
		set {
			PlayerPrefs.SetInt ("controlMode", (int)value);
			if (DataController.controlChanged != null) {
				DataController.controlChanged ();
			}
		}
	}

	public AccelerationMode accelerationMode {
		get { return (AccelerationMode)PlayerPrefs.GetInt ("accelerationMode", (int)AccelerationMode.AUTO); }
		set {
			PlayerPrefs.SetInt ("accelerationMode", (int)value);
			if (DataController.accelerationChanged != null) {
				DataController.accelerationChanged ();
			}
		}
	}

	public float sensitivity {
		get { return PlayerPrefs.GetFloat ("sensitivity", 0.5f); }
		set {
			PlayerPrefs.SetFloat ("sensitivity", value);
			if (DataController.sensitivityChanged != null) {
				// Only sensitivity's event carries the new value.
				DataController.sensitivityChanged (value);
			}
		}
	}

	public CameraMode cameraMode {
		get { return (CameraMode)PlayerPrefs.GetInt ("cameraMode", (int)CameraMode.TOP); }
		set { PlayerPrefs.SetInt ("cameraMode", (int)value); }
	}

	public int coins {
		get { return PlayerPrefs.GetInt ("coins", 0); }
	}

	public void removeCoins (int amount)
	{
		// Reads the stored count and writes it back less amount.
		PlayerPrefs.SetInt ("coins", this.coins - amount);
	}

	public void unlockLevel (string levelID)
	{
		// Each level's unlock is a key of its own, e.g. unlocked_snow.
		PlayerPrefs.SetInt ("unlocked_" + levelID, 1);
	}

	public static ABLevelItemState GetLoadState (string levelID)
	{
		// The key is e.g. loadState_snow; a level that was never saved reads as Error.
		return (ABLevelItemState)PlayerPrefs.GetInt ("loadState_" + levelID, (int)ABLevelItemState.Error);
	}

	public static void SaveLoadState (string levelID, ABLevelItemState state)
	{
		PlayerPrefs.SetInt ("loadState_" + levelID, (int)state);
	}

	public static string GetLoadSceneVersion (string levelID)
	{
		return PlayerPrefs.GetString ("loadSceneVersion_" + levelID, "error");
	}

	public static void SaveLoadSceneVersion (string levelID, string version)
	{
		PlayerPrefs.SetString ("loadSceneVersion_" + levelID, version);
	}

	public static DataController instance {
		get {
			if (DataController._instance == null) {
				DataController._instance = (DataController)UnityEngine.Object.FindObjectOfType (typeof(DataController));
			}
			return DataController._instance;
		}
	}
}
