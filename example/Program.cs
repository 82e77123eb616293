// The example host: plays Unity's part, and only that. It loads a scene (Scenes.cs), gives what a device and the store
// would give, delivers clicks and input, runs frames and prints what the game shows. Usage: menu | race
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Step for each ordinary frame, thirty to a game second; menu uses it for its first three
	/// frames and race for all three hundred.
	/// </summary>
	private const float frame = 1f / 30f;

	/// <summary>
	/// Returns 0 after a scene has run; any argument other than exactly menu or race, including
	/// none or two, prints the usage text and returns 2.
	/// </summary>
	public static int Main (string[] args)
	{
		string scene = args.Length == 1 ? args [0] : "";
		if (scene == "menu")
			menu ();
		else if (scene == "race")
			race ();
		else {
			Console.WriteLine ("usage: menu | race");
			return 2;
		}
		return 0;
	}

	// The device and the store as an earlier start left them, and the server's config and extra data: five extra scenes,
	// one in each state (name, version on the server, version kept, installed, bundle extracted); forest has no picture yet.
	public static void device ()
	{
		// Fills RiseSdk.Instance and PlayerPrefs before any scene exists; menu calls this first,
		// before Scenes.menu builds the level menu.
		RiseSdk sdk = RiseSdk.Instance;
		sdk.configs ["1"] = "menu";
		sdk.configs ["10"] = "levelselect";
		// Pictures go to a fixed folder under the system temp path, and scenes collects one JSON
		// object per scene for the extra data.
		string art = Path.Combine (Path.GetTempPath (), "racefever-art"), scenes = "";
		Directory.CreateDirectory (art);
		// The bundle folder has to exist before any bundle file below is written into it.
		Directory.CreateDirectory (LevelMenuController.SD_card_ABPath);
		// For "canyon 1 1 yes no", version 1 is saved, com.racefever.scene.canyon is added to
		// installedApps, and any file canyon1 in the bundle folder is deleted and not written
		// again.
		foreach (string line in new[] { "desert 1 - no no", "harbor 1 1 yes yes", "canyon 1 1 yes no", "forest 1 1 no no", "citynight 2 1 no no" }) {
			string[] scene = line.Split (' ');
			string picture = Path.Combine (art, scene [0] + ".png"), package = "com.racefever.scene." + scene [0];
			// Deleting first clears files left by an earlier run, so forest really ends up with no
			// picture; File.Delete does not throw when the file is absent.
			File.Delete (picture);
			if (scene [0] != "forest")
				File.WriteAllBytes (picture, new byte[256]);	// blank placeholder art
			// With "-", as for desert, no version is written here, and PlayerPrefs keeps whatever
			// it already held for that scene.
			if (scene [2] != "-")
				DataController.SaveLoadSceneVersion (scene [0], scene [2]);
			if (scene [3] == "yes")
				sdk.installedApps.Add (package);
			// The bundle file name is the scene name followed by the server version, e.g. harbor1
			// or citynight2.
			File.Delete (LevelMenuController.SD_card_ABPath + scene [0] + scene [1]);
			if (scene [4] == "yes")
				File.WriteAllBytes (LevelMenuController.SD_card_ABPath + scene [0] + scene [1], new byte[16]);
			// The comma is skipped before the first object, so two scenes give {...},{...}.
			scenes += (scenes == "" ? "" : ",") + "{\"SceneBg\":\"file:///" + picture + "\",\"SubPackage\":\"" + package
				+ "\",\"SceneName\":\"" + scene [0] + "\",\"Subversion\":\"" + scene [1] + "\"}";
		}
		// One car and five scenes; menu later prints the car count that newAbCarMag holds.
		sdk.extraData = "{\"cars\":[{\"name\":\"jeep\"}],\"scenes\":[" + scenes + "]}";
	}

	private static void menu ()
	{
		device ();
		LevelMenuController levelMenu = Scenes.menu ();
		// Three frames pass before anything is read from the menu.
		for (int i = 0; i < 3; i++)
			Host.RunFrame (frame);
		Console.WriteLine (levelMenu.levels.Count + " levels, " + newAbCarMag.Instance.cars.Count + " car from the server:");
		for (int i = 0; i < levelMenu.levels.Count; i++) {
			LevelItem shown = item (levelMenu, i);
			RawImage img = shown.transform.Find ("img").GetComponent<RawImage> ();
			Transform name = shown.transform.Find ("Name");
			// One row per level: the Name text only when that child is active, the picture judged
			// by comparing its texture with the default one, greyed when any material is set, and
			// coming soon when Tips is active.
			Console.WriteLine ("  {0}: {1,-10} {2,-24} {3,-12} badge {4}", shown.name, name.gameObject.activeSelf ? name.GetComponent<Text> ().text : "",
				(img.texture == null ? "no picture" : img.texture == levelMenu.DefautTexLevel ? "default picture" : "scene picture") + (img.material != null ? ", greyed" : ""),
				shown.transform.Find ("Tips").gameObject.activeSelf ? "coming soon" : "", badge (shown));
		}
		// Clicks items 1, 6, 0 and 2 in that order; reopening the menu and clearing selectedLevel
		// before each click makes every line show only what that click changed.
		foreach (int i in new[] { 1, 6, 0, 2 }) {
			levelMenu.display ();
			ApplicationController.selectedLevel = "";
			item (levelMenu, i).buttonLevelClicked ();
			// The first source still playing gives the clip that the click started, or none.
			AudioSource playing = MenuSoundController.instance.pool.FirstOrDefault (source => source.isPlaying);
			Console.WriteLine ("LevelItem{0} clicked: selected level '{1}' (AB level {2}), level menu shown {3}, mode select shown {4}, sound {5}", i, ApplicationController.selectedLevel,
				ApplicationController.IsABLevel, levelMenu.containerGO.activeSelf, ModeSelectController.instance.containerGO.activeSelf, playing != null ? playing.clip.name : "none");
			// A one-second frame between clicks, longer than either menu clip (0.2 and 0.5
			// seconds).
			Host.RunFrame (1f);
		}
		// Badges of items 1, 3 and 5; each line prints the last request the SDK recorded after
		// that click.
		foreach (int i in new[] { 1, 3, 5 }) {
			item (levelMenu, i).OnClickItem ();
			Console.WriteLine ("badge of LevelItem" + i + " clicked: RiseSdk." + RiseSdk.Instance.requests.Last ());
		}
		levelMenu.display ();
		Console.WriteLine ("display: level menu shown " + levelMenu.containerGO.activeSelf + ", menu state " + MenuController.menuState + ", sign-in active " + SharedMenusController.instance.signInActive
			+ ", centre background " + SharedMenusController.instance.centerBGGO.activeSelf);
		levelMenu.buttonBackClicked ();
		Console.WriteLine ("back: level menu shown " + levelMenu.containerGO.activeSelf + ", centre background "
			+ SharedMenusController.instance.centerBGGO.activeSelf + ", garage shown " + GarageController.instance.containerGO.activeSelf);
	}

	/// <summary>
	/// Items are found by the names LevelItem0 to LevelItem7 that Scenes.menu gives them; any other
	/// index finds nothing, and GetComponent then throws.
	/// </summary>
	public static LevelItem item (LevelMenuController levelMenu, int index)
	{
		return levelMenu.LevelPanelList.Find ("LevelItem" + index).GetComponent<LevelItem> ();
	}

	public static string badge (LevelItem item)
	{
		// Checks the badges in the order Download, Updating, Release and names the first active
		// one, or "-" when none is active.
		return item.Download.activeSelf ? "Download" : item.Updating.activeSelf ? "Updating" : item.Release.activeSelf ? "Release" : "-";
	}

	// Three hundred frames; the host's physics moves the car along the track at 25 units a second.
	private static void race ()
	{
		InputController input = Scenes.race ();
		DataController data = DataController.instance;
		// These setters write PlayerPrefs and raise DataController's change events, so values
		// saved by an earlier run are replaced before the first frame.
		data.controlMode = ControlMode.ACCELEROMETER;
		data.accelerationMode = AccelerationMode.AUTO;
		data.sensitivity = 0.5f;
		data.cameraMode = CameraMode.TOP;
		Transform car = CarController.instance.transform;
		// A sideways tilt for accelerometer steering; it stays set for the whole run.
		Input.acceleration = new Vector3 (0.8f, 0f, 0f);
		for (int f = 1; f <= 300; f++) {
			// Input for frame f goes in before that frame runs, and said is null on frames without
			// input.
			string said = give (data, input, f);
			Host.RunFrame (frame);
			// Moves the car after each frame by 25 units per second of Time.deltaTime, e.g. about
			// 0.83 units for a 1/30 second frame.
			car.position += new Vector3 (0f, 0f, 25f * Time.deltaTime);
			// Prints on frames that had input and on every 30th frame.
			if (said != null || f % 30 == 0)
				Console.WriteLine ("frame {0,3} {1,-28} {2,-14} {3,-6} steering {4,5:F2} gas {5,-5} brake {6,-5} slow motion {7,-5} ({8:F1}s left) paused {9,-5} pause button {10,-5} camera {11} {12}",
					f, said, data.controlMode, data.accelerationMode, InputController.steeringAngle, InputController.isGasPressed, InputController.isBrakePressed,
					InputController.isSlowMotionActive, GameController.slowmotionTimeLeft, PauseController.isOpen, input.pauseButtonGO.activeSelf,
					data.cameraMode, CameraController.instance.transform.position);
			// Every 100th frame shows the car's z and each active tile's name with its z position.
			if (f % 100 == 0)
				Console.WriteLine ("  car at z " + car.position.z.ToString ("F1") + ", track: "
					+ string.Join (" ", LevelController.instance.activeTiles.Select (tile => tile.name + "@" + tile.transform.position.z)));
		}
	}

	// The player's input at frame f, and what it was.
	private static string give (DataController data, InputController input, int f)
	{
		// Only the listed frames give input; frames 120 and 130 both press Escape, and frames 240
		// and 250 both press C.
		switch (f) {
		case 60: data.controlMode = ControlMode.BUTTONS; input.steerRightPressed (true); return "buttons: right held";
		case 75: input.steerRightPressed (false); return "buttons: right let go";
		case 90: data.controlMode = ControlMode.JOYSTICK; data.accelerationMode = AccelerationMode.PEDALS;
			Input.axes ["Horizontal"] = -0.5f; Input.axes ["Vertical"] = -1f; Input.keysDown.Add (KeyCode.Space); return "joystick: left, brake, Space";
		case 105: Input.axes ["Vertical"] = 1f; return "joystick: gas";
		case 120: case 130: Input.keysDown.Add (KeyCode.Escape); return "Escape";
		case 150: data.controlMode = ControlMode.STEERING_WHEEL; input.steerPressed (true);
			input.steerDragged (new PointerEventData { delta = new Vector2 (320f, 0f) }); return "wheel: dragged right";
		case 160: input.steerPressed (false); input.gasPressed (); return "wheel: let go, gas pedal";
		case 240: case 250: Input.keysDown.Add (KeyCode.C); return "C";
		case 270: input.gasReleased (); input.brakePressed (); return "pedals: gas let go, brake";
		}
		return null;
	}
}
