// The game's two scenes as Unity loads them: the old scene goes, then each object comes with the values that its scene
// file holds, built under an inactive root and woken together. No game logic lives here: that is in src/.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Sets the object's own active flag first; a null parent leaves it at the top level, and
	/// SetParent with false keeps the local position as given.
	/// </summary>
	public static GameObject node (string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject (name);
		go.SetActive (active);
		if (parent != null)
			go.transform.SetParent (parent, false);
		return go;
	}

	/// <summary>
	/// Each component gets its own new, active child object with the given name, under parent.
	/// </summary>
	public static T add<T> (string name, Transform parent) where T : Component
	{
		return node (name, parent).AddComponent<T> ();
	}

	/// <summary>
	/// Screen object under owner, named after it with Screen appended, e.g. PauseScreen; shown sets
	/// whether it starts visible.
	/// </summary>
	private static GameObject container (Component owner, bool shown)
	{
		return node (owner.name + "Screen", owner.transform, shown);
	}

	/// <summary>
	/// The menu sound object, built the same way in both scenes.
	/// </summary>
	private static void sound (Transform root)
	{
		MenuSoundController sound = add<MenuSoundController> ("MenuSound", root);
		// Clip order follows AudioType, because playFromPool indexes clips by its value: click
		// first, purchase second.
		sound.clips = new[] { new AudioClip { name = "click", length = 0.2f }, new AudioClip { name = "purchase", length = 0.5f } };
		// Two sources, so two sounds can overlap; playFromPool drops a third while both are
		// playing.
		sound.pool = new[] { sound.gameObject.AddComponent<AudioSource> (), sound.gameObject.AddComponent<AudioSource> () };
	}

	// Level select: garage, shared menus, mode select and the level menu with its panel of eight reused items.
	public static LevelMenuController menu ()
	{
		// Destroys the previous scene's top-level objects that were not kept, before anything new
		// is built.
		Application.LoadLevel ("menu");
		// Everything is built under this inactive root, so no component wakes before its fields
		// are set.
		Transform root = node ("Menu", null, false).transform;
		sound (root);
		GarageController garage = add<GarageController> ("Garage", root);
		garage.containerGO = container (garage, false);
		SharedMenusController shared = add<SharedMenusController> ("SharedMenus", root);
		// The centre background starts shown; the garage and mode select start hidden.
		shared.centerBGGO = container (shared, true);
		ModeSelectController modeSelect = add<ModeSelectController> ("ModeSelect", root);
		modeSelect.containerGO = container (modeSelect, false);
		LevelMenuController levelMenu = add<LevelMenuController> ("LevelMenu", root);
		levelMenu.containerGO = container (levelMenu, true);
		// The default picture is named snow, like the one level listed at start.
		levelMenu.DefautTexLevel = new Texture2D (128, 128, TextureFormat.ARGB32, false) { name = "snow" };
		levelMenu.desaturatedLevelMaterial = new Material { name = "desaturated" };
		levelMenu.levels.Add (new LevelData { id = "snow" });
		GridAndLoop grid = add<GridAndLoop> ("LevelPanelList", levelMenu.containerGO.transform);
		levelMenu.LevelPanelList = grid.transform;
		// Eight items side by side, each itemSize apart along x, starting at zero.
		for (int i = 0; i < 8; i++) {
			LevelItem item = add<LevelItem> ("LevelItem" + i, grid.transform);
			item.transform.localPosition = new Vector3 (i * grid.itemSize, 0f, 0f);
			// Program finds the img, Name and Tips children by these names.
			add<RawImage> ("img", item.transform);
			add<Text> ("Name", item.transform).text = "snow";
			node ("Tips", item.transform);
			// The three badges start hidden.
			item.Download = node ("Download", item.transform, false);
			item.Updating = node ("Updating", item.transform, false);
			item.Release = node ("Release", item.transform, false);
		}
		// Activating the root last wakes the whole tree at once.
		root.gameObject.SetActive (true);
		return levelMenu;
	}

	// The race: settings, sound, the game's controllers and screens, the player's and an AI car, the camera, a track of
	// three tile types with a dark zone in the tunnel, the input controller with a layout for each control and
	// acceleration mode, and the night light. The game controller is racing.
	public static InputController race ()
	{
		Application.LoadLevel ("race");
		Transform root = node ("Race", null, false).transform;
		add<DataController> ("Data", root);
		sound (root);
		add<GameController> ("Game", root);
		add<InGameController> ("InGame", root);
		PauseController pause = add<PauseController> ("Pause", root);
		pause.containerGO = container (pause, false);
		GameOverController gameOver = add<GameOverController> ("GameOver", root);
		gameOver.containerGO = container (gameOver, false);
		TutorialController tutorial = add<TutorialController> ("Tutorial", root);
		tutorial.containerGO = container (tutorial, false);

		CarController car = add<CarController> ("Car", root);
		// In the stub, NameToLayer gives each new layer name its own number.
		car.gameObject.layer = LayerMask.NameToLayer ("PLAYER");
		car.gameObject.AddComponent<Collider> ();
		add<Renderer> ("Body", car.transform);
		AIController ai = add<AIController> ("AICar", root);
		// The AI car starts 3 units to the side and 30 units ahead of the origin.
		ai.transform.position = new Vector3 (3f, 0f, 30f);
		add<Renderer> ("Body", ai.transform);
		add<Collider> ("Front", ai.transform).gameObject.layer = LayerMask.NameToLayer ("AI_FRONT");
		add<Collider> ("Back", ai.transform).gameObject.layer = LayerMask.NameToLayer ("AI_BACK");
		// One offset per camera mode, in the order the CameraController field lists them: top,
		// hood, back.
		add<CameraController> ("Camera", root).offsets = new[] { new Vector3 (0f, 30f, -5f), new Vector3 (0f, 1.2f, 0.5f), new Vector3 (0f, 4f, -9f) };

		LevelController level = add<LevelController> ("Level", root);
		level.fogColor = new Color (0.6f, 0.7f, 0.8f);
		level.lightmapTexture = new Texture2D (256, 256, TextureFormat.ARGB32, false);
		level.lightprobes = new LightProbes ();
		level.lightZoneTransform = node ("LightZone", level.transform).transform;
		level.darkZoneTransform = node ("DarkZone", level.transform).transform;
		// Arguments are type, the types that may follow, least and most repeats, and length;
		// Straight (type 0) may be followed by Curve or Tunnel.
		tile (level, "Straight", 0, new[] { 1, 2 }, 2, 4, 40f);
		tile (level, "Curve", 1, new[] { 0 }, 1, 3, 30f);
		// The dark-zone trigger sits on the Tunnel tile.
		add<lightProbeTrigger> ("DarkZoneTrigger", tile (level, "Tunnel", 2, new[] { 0, 1 }, 1, 2, 50f).transform);

		InputController input = add<InputController> ("Input", root);
		input.carContainerTransform = car.transform;
		input.carBodyTransform = car.transform.Find ("Body");
		input.pauseButtonGO = node ("PauseButton", input.transform);
		input.steeringWheelCameraGO = node ("SteeringWheelCamera", input.transform, false);
		input.steeringWheelTransform = node ("SteeringWheel", input.steeringWheelCameraGO.transform).transform;
		List<ControlModeMapping> mappings = new List<ControlModeMapping> ();
		// One inactive layout for every pair of control mode and acceleration mode, named like
		// "BUTTONS AUTO", each with its own gas, brake and slow-motion parts.
		foreach (ControlMode controlMode in Enum.GetValues (typeof (ControlMode)))
			foreach (AccelerationMode accelerationMode in Enum.GetValues (typeof (AccelerationMode))) {
				Transform layout = node (controlMode + " " + accelerationMode, input.transform, false).transform;
				mappings.Add (new ControlModeMapping {
					controlMode = controlMode, accelerationMode = accelerationMode, rootGO = layout.gameObject,
					gasSprite = add<Image> ("Gas", layout), brakeSprite = add<Image> ("Brake", layout),
					slowMotionBGGO = node ("SlowMotionBG", layout), slowMotionFGGO = add<Image> ("SlowMotionFG", layout).gameObject,
					slowMotionClickArea = node ("SlowMotionClickArea", layout)
				});
			}
		input.controlModeMappings = mappings.ToArray ();
		// Colours for a full, half-full and empty slow-motion budget.
		input.slowMotionFullColor = new Color (0.28f, 0.62f, 0.14f);
		input.slowMotionHalfColor = new Color (1f, 0.8f, 0f);
		input.slowMotionEmptyColor = new Color (0.9f, 0.1f, 0.1f);
		// The night light's object starts inactive.
		add<LightActive> ("NightLight", root).light = node ("Light", root, false);
		// Set before the root wakes, so components that start up already see a race in progress.
		GameController.gameStatus = GameStatus.INGAME;
		root.gameObject.SetActive (true);
		return input;
	}

	// A tile whose ground mesh, half as long as the tile, is stretched twice along z.
	private static LevelTile tile (LevelController level, string name, int type, int[] next, int minRepeat, int maxRepeat, float length)
	{
		LevelTile tile = add<LevelTile> (name, level.transform);
		tile.tileType = type;
		tile.nextTileTypes = next;
		tile.minRepeat = minRepeat;
		tile.maxRepeat = maxRepeat;
		tile.tileGround = add<MeshFilter> ("Ground", tile.transform);
		// The mesh bounds span half the tile's length, and the z scale of 2 restores it, e.g.
		// Straight: 40 / 2 = 20, times 2 = 40.
		tile.tileGround.sharedMesh = new Mesh { bounds = new Bounds { size = new Vector3 (12f, 0f, length / 2f) } };
		tile.tileGround.transform.localScale = new Vector3 (1f, 1f, 2f);
		return tile;
	}
}
