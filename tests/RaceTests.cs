/*
 * Drives the race scene through Host.RunFrame one frame at a time and checks how control modes,
 * HUD buttons, keys, slow motion, the camera, track tiles, light probes and the night light
 * behave. The base constructor runs first and clears saved data, the scene and the time scale.
 * This constructor then resets the static input values and loads a fresh race. Each frame advances
 * 0.125 s, so the timings below are counted in eighths of a second. Input values are static fields
 * on Input and InputController, so tests write them directly and read results back from those
 * statics and the DataController singleton.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class RaceTests : SceneTest
{
	private InputController input;
	private DataController data;

	/// <summary>
	/// These statics are not cleared by the base class's scene reset, so a value left by an earlier
	/// test would carry into this one. The empty level name selects the default race, and one frame
	/// runs so the scene has updated once before any assertion.
	/// </summary>
	public RaceTests ()
	{
		Input.axes.Clear ();
		Input.acceleration = new Vector3 (0f, 0f, 0f);
		InputController.steeringAngle = 0f;
		ApplicationController.selectedLevel = "";
		input = Scenes.race ();
		data = DataController.instance;
		frames (1);
	}

	/// <summary>
	/// Marks the key as pressed and runs one frame so the scene's update sees it. Callers that need
	/// a later frame's effect run more frames.
	/// </summary>
	private void press (KeyCode key)
	{
		Input.keysDown.Add (key);
		frames (1);
	}

	/// <summary>
	/// True only when all three slow-motion gauge objects of the active layout are shown. The tests
	/// use this as the HUD's visibility.
	/// </summary>
	private bool hudShown ()
	{
		return input.currentMapping.slowMotionBGGO.activeSelf && input.currentMapping.slowMotionFGGO.activeSelf && input.currentMapping.slowMotionClickArea.activeSelf;
	}

	[Fact]
	public void Steering_follows_each_control_mode ()
	{
		// In the default control mode the device tilt steers: an x tilt of 0.8 at sensitivity 1
		// gives an angle of 0.8, and gas is held without any pedal.
		Input.acceleration = new Vector3 (0.8f, 0f, 0f);
		data.sensitivity = 1f;
		frames (1);
		Assert.Equal (0.8f, InputController.steeringAngle, 4);
		Assert.True (InputController.isGasPressed);

		// Holding the right button for two 0.125 s frames is expected to reach 0.5. Releasing it
		// drops the angle straight to 0 in one frame.
		data.controlMode = ControlMode.BUTTONS;
		InputController.steeringAngle = 0f;
		input.steerRightPressed (true);
		frames (2);
		Assert.Equal (0.5f, InputController.steeringAngle, 4);
		input.steerRightPressed (false);
		frames (1);
		Assert.Equal (0f, InputController.steeringAngle);

		// Joystick axes pass through unscaled. With pedals the vertical axis picks the pedal: -1
		// brakes only and +1 accelerates only.
		data.controlMode = ControlMode.JOYSTICK;
		data.accelerationMode = AccelerationMode.PEDALS;
		Input.axes ["Horizontal"] = -0.3f;
		Input.axes ["Vertical"] = -1f;
		frames (1);
		Assert.Equal (-0.3f, InputController.steeringAngle);
		Assert.True (!InputController.isGasPressed && InputController.isBrakePressed);
		Input.axes ["Vertical"] = 1f;
		frames (1);
		Assert.True (InputController.isGasPressed && !InputController.isBrakePressed);

		// A 32-pixel horizontal drag on the wheel gives an angle of 0.5 and turns the wheel
		// graphic to -30 degrees. Letting go recenters the angle to 0.
		data.controlMode = ControlMode.STEERING_WHEEL;
		data.accelerationMode = AccelerationMode.AUTO;
		InputController.steeringAngle = 0f;
		input.steerPressed (true);
		input.steerDragged (new PointerEventData { delta = new Vector2 (32f, 0f) });
		frames (1);
		Assert.Equal (0.5f, InputController.steeringAngle, 4);
		Assert.Equal (-30f, input.steeringWheelTransform.localEulerAngles.z, 3);
		input.steerPressed (false);
		frames (1);
		Assert.Equal (0f, InputController.steeringAngle);
	}

	[Fact]
	public void Settings_switch_the_layout_and_the_pedals_dim_while_held ()
	{
		// No frame runs between these setters and the checks, so changing the settings must switch
		// the layout at once. Single also fails unless exactly one layout root is active.
		data.controlMode = ControlMode.STEERING_WHEEL;
		data.accelerationMode = AccelerationMode.PEDALS;
		ControlModeMapping shown = input.controlModeMappings.Single (mapping => mapping.rootGO.activeSelf);
		Assert.Same (shown, input.currentMapping);
		Assert.True (shown.controlMode == ControlMode.STEERING_WHEEL && shown.accelerationMode == AccelerationMode.PEDALS);
		Assert.True (input.steeringWheelCameraGO.activeSelf);
		// Both pedals can be held together. A held pedal's sprite drops to alpha 0.4 and goes back
		// to 1 when released.
		input.gasPressed ();
		input.brakePressed ();
		Assert.True (InputController.isGasPressed && InputController.isBrakePressed);
		Assert.Equal (0.4f, shown.brakeSprite.color.a);
		input.gasReleased ();
		Assert.False (InputController.isGasPressed);
		Assert.Equal (1f, shown.gasSprite.color.a);
		// Only the steering wheel layout keeps the wheel camera on.
		data.controlMode = ControlMode.BUTTONS;
		Assert.False (input.steeringWheelCameraGO.activeSelf);
	}

	[Fact]
	public void HUD_buttons_raise_their_events_and_pause_opens_until_the_timer_after_resume ()
	{
		List<string> raised = new List<string> ();
		InputController.pausePressed += () => raised.Add ("pause");
		InputController.resumePressed += () => raised.Add ("resume");
		InputController.homePressed += () => raised.Add ("home");
		InputController.restartPressed += () => raised.Add ("restart");
		InputController.settingsPressed += () => raised.Add ("settings");
		InputController.highScoresPressed += () => raised.Add ("highscores");
		// Pausing hides the pause button and the HUD and plays the first pooled menu sound.
		input.pauseClicked ();
		Assert.True (PauseController.isOpen);
		Assert.False (input.pauseButtonGO.activeSelf || hudShown ());
		Assert.True (MenuSoundController.instance.pool [0].isPlaying);
		// This second pause click comes while already paused and must raise nothing, since the
		// expected list holds only one pause.
		input.pauseClicked ();
		input.resumeClicked ();
		input.homeClicked ();
		input.restartClicked ();
		input.settingsClicked ();
		input.highScoresClicked ();
		Assert.Equal (new[] { "pause", "resume", "home", "restart", "settings", "highscores" }, raised);
		Assert.False (PauseController.isOpen);
		// After resume the pause button stays hidden through 23 frames and returns on the 24th,
		// which is 3 s at 0.125 s a frame.
		frames (23);
		Assert.False (input.pauseButtonGO.activeSelf);
		frames (1);
		Assert.True (input.pauseButtonGO.activeSelf && hudShown ());
	}

	[Fact]
	public void Escape_closes_a_tutorial_then_leaves_game_over_then_resumes_else_pauses ()
	{
		int home = 0;
		InputController.homePressed += () => home++;
		// Stacks pause, game over and a tutorial so that successive Escape presses can show which
		// screen each one handles.
		input.pauseClicked ();
		GameOverController.instance.display ();
		TutorialController.display (TutorialStep.STEERING);
		press (KeyCode.Escape);
		Assert.False (TutorialController.isOpen);
		Assert.Equal (0, home);
		// With the tutorial closed, game over comes next: Escape raises home but leaves the pause
		// screen open.
		press (KeyCode.Escape);
		Assert.Equal (1, home);
		Assert.True (PauseController.isOpen);
		GameOverController.instance.containerGO.SetActive (false);
		press (KeyCode.Escape);
		Assert.False (PauseController.isOpen);
		// Waits out the 24-frame resume delay before the next Escape, which then pauses again.
		frames (24);
		press (KeyCode.Escape);
		Assert.True (PauseController.isOpen);
	}

	[Fact]
	public void C_cycles_the_camera_which_follows_the_car_from_its_place ()
	{
		// In the starting camera mode the near limit sits 5 units behind the car at z 100, giving
		// 95.
		CarController.instance.transform.position = new Vector3 (0f, 0f, 100f);
		frames (1);
		Assert.Equal (95f, CameraController.instance.cameraNearLimit);
		press (KeyCode.C);
		// An extra frame lets the camera recompute. In hood mode the limit is 0.5 ahead of the
		// car, giving 100.5. Each further C press steps on to back, then top.
		frames (1);
		Assert.Equal (CameraMode.HOOD, data.cameraMode);
		Assert.Equal (100.5f, CameraController.instance.cameraNearLimit);
		press (KeyCode.C);
		Assert.Equal (CameraMode.BACK, data.cameraMode);
		press (KeyCode.C);
		Assert.Equal (CameraMode.TOP, data.cameraMode);
	}

	[Fact]
	public void Tutorial_steps_and_the_screen_timer_hide_and_show_the_HUD ()
	{
		// Hiding the gauge background first means the later true check proves that the steering
		// tutorial shows the HUD again, rather than finding it already shown.
		input.currentMapping.slowMotionBGGO.SetActive (false);
		TutorialController.display (TutorialStep.SLOWMOTION);
		Assert.False (input.pauseButtonGO.activeSelf || hudShown ());
		TutorialController.display (TutorialStep.STEERING);
		Assert.False (input.pauseButtonGO.activeSelf);
		Assert.True (hudShown ());
		TutorialController.closeActiveTutorial ();
		Assert.True (input.pauseButtonGO.activeSelf && hudShown ());

		InGameController timer = (InGameController)Object.FindObjectOfType (typeof (InGameController));
		// The one-second screen timer hides the pause button and HUD at once and shows them again
		// after 8 frames.
		timer.StartCoroutine (timer.screenTimer (1f));
		Assert.False (input.pauseButtonGO.activeSelf || hudShown ());
		frames (8);
		Assert.True (input.pauseButtonGO.activeSelf && hudShown ());
	}

	[Fact]
	public void Slow_motion_slows_the_game_and_drains_its_gauge ()
	{
		data.controlMode = ControlMode.JOYSTICK;
		press (KeyCode.Space);
		// Worked example: 8 frames take 1 s off, leaving 4 of 5. The fill is 0.734 × 4/5. Above
		// half, the colour blends half to full at (0.8 − 0.5) × 2 = 0.6.
		frames (8);
		Assert.True (InputController.isSlowMotionActive);
		Assert.Equal (0.5f, Time.timeScale);
		Assert.Equal (4f, GameController.slowmotionTimeLeft, 3);
		Image gauge = input.currentMapping.slowMotionFGImage;
		Assert.Equal (0.734f * 4f / 5f, gauge.fillAmount, 4);
		Assert.Equal (Color.Lerp (input.slowMotionHalfColor, input.slowMotionFullColor, 0.6f).g, gauge.color.g, 4);
		// 24 more frames leave 1 s, a fraction of 0.2, so the colour blends empty to half at 0.2 ×
		// 2 = 0.4. Eight frames later the gauge is empty and normal time returns.
		frames (24);
		Assert.Equal (Color.Lerp (input.slowMotionEmptyColor, input.slowMotionHalfColor, 0.4f).g, gauge.color.g, 4);
		frames (8);
		Assert.False (InputController.isSlowMotionActive);
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void Track_lays_allowed_tiles_end_to_end_ahead_and_recycles_those_behind ()
	{
		LevelController level = LevelController.instance;
		Transform car = CarController.instance.transform;
		// Loading the level also applies its fog, lightmap and light probes.
		Assert.Equal (FogMode.Exponential, RenderSettings.fogMode);
		Assert.Same (level.lightmapTexture, LightmapSettings.lightmaps [0].lightmapFar);
		Assert.Same (level.lightprobes, LightmapSettings.lightProbes);
		Assert.Equal (-20f, level.activeTiles [0].transform.position.z);
		// Tile lengths keyed by prefab name. A tile with any other name makes the lookup throw.
		var lengths = new Dictionary<string, float> { { "Straight", 40f }, { "Curve", 30f }, { "Tunnel", 50f } };
		// 40 steps of 37 units move the car 1480 units in all, so tiles must be laid ahead and
		// recycled many times.
		for (int step = 0; step < 40; step++) {
			List<LevelTile> active = level.activeTiles;
			// Each step checks that the last tile starts at least 250 units past the car, that the
			// first tile still reaches the camera's near limit, and that no active tile is also in
			// the spare pool.
			Assert.True (active [active.Count - 1].transform.position.z >= car.position.z + 250f);
			Assert.True (active [0].transform.position.z + active [0].tileLength >= CameraController.instance.cameraNearLimit);
			Assert.Empty (active.Intersect (level.usableTiles));
			// Every tile must start where the previous one ends, and a change of tile type is
			// allowed only if the previous tile lists the new type.
			for (int i = 1; i < active.Count; i++) {
				LevelTile before = active [i - 1], tile = active [i];
				Assert.Equal (lengths [tile.name], tile.tileLength);
				Assert.Equal (before.transform.position.z + before.tileLength, tile.transform.position.z);
				Assert.True (tile.tileType == before.tileType || before.nextTileTypes.Contains (tile.tileType));
			}
			car.position += new Vector3 (0f, 0f, 37f);
			frames (1);
		}
		// Reset returns every tile to the pool, parked at z -2000.
		level.resetLevel ();
		Assert.Empty (level.activeTiles);
		Assert.All (level.usableTiles, tile => Assert.Equal (-2000f, tile.transform.position.z));
	}

	[Fact]
	public void Dark_zone_triggers_switch_the_cars_light_probe_anchor ()
	{
		LevelController level = LevelController.instance;
		// SendMessage calls the trigger's handlers by name, so no physics step is needed.
		GameObject trigger = ((Component)Object.FindObjectOfType (typeof (lightProbeTrigger))).gameObject;
		Collider player = CarController.instance.GetComponent<Collider> ();
		trigger.SendMessage ("OnTriggerEnter", player);
		// The player's car switches on its own collider: entering sets the dark-zone anchor on its
		// first renderer, and leaving sets the light-zone one.
		Assert.Same (level.darkZoneTransform, CarController.instance.GetComponentsInChildren<Renderer> () [0].probeAnchor);
		trigger.SendMessage ("OnTriggerExit", player);
		Assert.Same (level.lightZoneTransform, CarController.instance.GetComponentsInChildren<Renderer> () [0].probeAnchor);

		Transform ai = ((Component)Object.FindObjectOfType (typeof (AIController))).transform;
		Collider front = ai.Find ("Front").GetComponent<Collider> (), back = ai.Find ("Back").GetComponent<Collider> ();
		// The AI car switches only when its front enters or its back leaves. The mismatched pair
		// here therefore leaves the anchor null.
		trigger.SendMessage ("OnTriggerEnter", back);
		trigger.SendMessage ("OnTriggerExit", front);
		Assert.Null (ai.Find ("Body").GetComponent<Renderer> ().probeAnchor);
		trigger.SendMessage ("OnTriggerEnter", front);
		Assert.Same (level.darkZoneTransform, ai.Find ("Body").GetComponent<Renderer> ().probeAnchor);
		trigger.SendMessage ("OnTriggerExit", back);
		Assert.Same (level.lightZoneTransform, ai.Find ("Body").GetComponent<Renderer> ().probeAnchor);
	}

	[Fact]
	public void Night_light_is_on_only_in_the_citynight_race ()
	{
		// With the default level the night light stays off. Reloading the race after selecting
		// citynight turns it on.
		Assert.False (((LightActive)Object.FindObjectOfType (typeof (LightActive))).light.activeSelf);
		ApplicationController.selectedLevel = "citynight";
		Scenes.race ();
		Assert.True (((LightActive)Object.FindObjectOfType (typeof (LightActive))).light.activeSelf);
	}
}
