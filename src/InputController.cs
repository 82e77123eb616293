/*
 * Turns touch, keyboard, joystick and tilt input into shared static driving state (steering angle,
 * gas, brake) and relays menu button clicks as static events. Start and the DataController change
 * events pick one ControlModeMapping and show its UI root. Update then reads the device for the
 * chosen control mode each frame and redraws the slow-motion gauge from GameController's timer.
 * Tutorial and screen-timer events hide or show the pause button and the slow-motion controls of
 * the current mapping. OnEnable and OnDisable add and remove the same handlers, so the two lists
 * must stay in step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class InputController : MonoBehaviour 
{
	/// <summary>
	/// Parameterless delegates for the static events below. Each click method checks its event for
	/// null first, so firing with no subscriber does nothing.
	/// </summary>
	public delegate void slowmotionPressedHandler ();
	public delegate void pausePressedHandler ();
	public delegate void highScoresPressedHandler ();
	public delegate void settingsPressedHandler ();
	public delegate void resumePressedHandler ();
	public delegate void homePressedHandler ();
	public delegate void restartPressedHandler ();
	public Transform carContainerTransform;
	public Transform carBodyTransform;
	public ControlMode controlMode;
	public AccelerationMode accelerationMode;
	public ControlModeMapping[] controlModeMappings;
	public ControlModeMapping currentMapping;
	public GameObject steeringWheelCameraGO;
	public Transform steeringWheelTransform;
	public GameObject pauseButtonGO;
	/// <summary>
	/// Driving state is kept in statics, so it is shared across every instance and can be read
	/// without an instance reference. Update overwrites gas every frame in AUTO mode, and
	/// overwrites both gas and brake in JOYSTICK mode.
	/// </summary>
	public static bool isBrakePressed;
	public static bool isGasPressed;
	public static bool isSlowMotionActive;
	/// <summary>
	/// Hold flags written by the steer button callbacks and read only in Update, for the BUTTONS
	/// and STEERING_WHEEL modes.
	/// </summary>
	private static bool isSteerLeftPressed;
	private static bool isSteerPressed;
	private static bool isSteerRightPressed;
	/// <summary>
	/// Every writer here keeps this in -1..1, by clamping, by MoveTowards toward -1, 0 or 1, or by
	/// taking the joystick axis.
	/// </summary>
	public static float steeringAngle;
	public Color slowMotionFullColor = new Color (72f, 157f, 36f);
	public Color slowMotionHalfColor = new Color (72f, 157f, 36f);
	public Color slowMotionEmptyColor = new Color (72f, 157f, 36f);
	/// <summary>
	/// Multiplier for tilt and button steering, loaded in Start and replaced by sensitivityChanged.
	/// </summary>
	private float sensitivity = 0.5f;
	private static InputController _instance;
	private static float steeringStartPositionX;

	public static event InputController.slowmotionPressedHandler slowmotionPressed;

	public static event InputController.pausePressedHandler pausePressed;

	public static event InputController.highScoresPressedHandler highScoresPressed;

	public static event InputController.settingsPressedHandler settingsPressed;

	public static event InputController.resumePressedHandler resumePressed;

	public static event InputController.homePressedHandler homePressed;

	public static event InputController.restartPressedHandler restartPressed;

	/// <summary>
	/// Dims the brake sprite to 40% alpha as press feedback. The null check lets mappings without a
	/// brake sprite still brake. brakeReleased restores full alpha.
	/// </summary>
	public void brakePressed ()
	{
		isBrakePressed = true;
		if (this.currentMapping.brakeSprite != null) {
			this.currentMapping.brakeSprite.color = new Color (1f, 1f, 1f, 0.4f);
		}
	}

	public void brakeReleased ()
	{
		isBrakePressed = false;
		if (this.currentMapping.brakeSprite != null) {
			this.currentMapping.brakeSprite.color = new Color (1f, 1f, 1f, 1f);
		}
	}

	private void controlOrAccelerationChanged ()
	{
		this.controlMode = DataController.instance.controlMode;
		this.accelerationMode = DataController.instance.accelerationMode;
		this.enableSelectedControlGameObject ();
	}

	/// <summary>
	/// Clears gas and brake so a held input does not carry over. It then shows the root of the one
	/// mapping that matches both modes and hides all the others. The foreground Image is fetched
	/// for every mapping, not only the chosen one, so each mapping has its image cached. If no
	/// mapping matches, currentMapping keeps its earlier value. The steering wheel camera is shown
	/// only in STEERING_WHEEL mode.
	/// </summary>
	private void enableSelectedControlGameObject ()
	{
		InputController.isGasPressed = false;
		InputController.isBrakePressed = false;
		foreach (ControlModeMapping controlModeMapping in this.controlModeMappings) {
			controlModeMapping.slowMotionFGImage = controlModeMapping.slowMotionFGGO.GetComponent<Image> ();
			if (this.controlMode == controlModeMapping.controlMode && this.accelerationMode == controlModeMapping.accelerationMode) {
				this.currentMapping = controlModeMapping;
				controlModeMapping.rootGO.SetActive (true);
			} else {
				controlModeMapping.rootGO.SetActive (false);
			}
		}
		if (this.controlMode == ControlMode.STEERING_WHEEL) {
			this.steeringWheelCameraGO.SetActive (true);
		} else {
			this.steeringWheelCameraGO.SetActive (false);
		}
	}

	/// <summary>
	/// Requires currentMapping.gasSprite to be set. The sprite is dimmed to 40% alpha while gas is
	/// held and restored on release.
	/// </summary>
	public void gasPressed ()
	{
		isGasPressed = true;
		this.currentMapping.gasSprite.color = new Color (1f, 1f, 1f, 0.4f);
	}

	public void gasReleased ()
	{
		isGasPressed = false;
		this.currentMapping.gasSprite.color = new Color (1f, 1f, 1f, 1f);
	}

	public void highScoresClicked ()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		if (InputController.highScoresPressed != null) {
			InputController.highScoresPressed ();
		}
	}

	public void homeClicked ()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		if (InputController.homePressed != null) {
			InputController.homePressed ();
		}
	}

	private void OnDisable ()
	{
		DataController.controlChanged -= new DataController.controlChangedDelegate (this.controlOrAccelerationChanged);
		DataController.accelerationChanged -= new DataController.accelerationChangedDelegate (this.controlOrAccelerationChanged);
		DataController.sensitivityChanged -= new DataController.sensitivityChangedDelegate (this.sensitivityChanged);
		TutorialController.tutorialVisibilityChanged -= new TutorialController.tutorialVisibilityChangedDelegate (this.tutorialVisibilityChanged);
		InGameController.screenTimerBegan -= new InGameController.screenTimerBeganHandler (this.screenTimerBegan);
		InGameController.screenTimerEnded -= new InGameController.screenTimerEndedHandler (this.screenTimerEnded);
	}

	/// <summary>
	/// Subscribes to settings, tutorial and screen timer events. OnDisable removes the same six
	/// handlers, so a disabled controller is not called back.
	/// </summary>
	private void OnEnable ()
	{
		DataController.controlChanged += new DataController.controlChangedDelegate (this.controlOrAccelerationChanged);
		DataController.accelerationChanged += new DataController.accelerationChangedDelegate (this.controlOrAccelerationChanged);
		DataController.sensitivityChanged += new DataController.sensitivityChangedDelegate (this.sensitivityChanged);
		TutorialController.tutorialVisibilityChanged += new TutorialController.tutorialVisibilityChangedDelegate (this.tutorialVisibilityChanged);
		InGameController.screenTimerBegan += new InGameController.screenTimerBeganHandler (this.screenTimerBegan);
		InGameController.screenTimerEnded += new InGameController.screenTimerEndedHandler (this.screenTimerEnded);
	}

	/// <summary>
	/// Acts only while the pause button is visible, which also blocks pausing during the screen
	/// timer and most tutorial steps, since those hide it. Hides the pause button and the
	/// slow-motion controls before raising pausePressed. screenTimerEnded or the NONE tutorial step
	/// shows them again.
	/// </summary>
	public void pauseClicked ()
	{
		if (this.pauseButtonGO.activeSelf) {
			MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
			this.pauseButtonGO.SetActive (false);
			this.currentMapping.slowMotionBGGO.SetActive (false);
			this.currentMapping.slowMotionFGGO.SetActive (false);
			this.currentMapping.slowMotionClickArea.SetActive (false);
			if (InputController.pausePressed != null) {
				InputController.pausePressed ();
			}
		}
	}

	public void restartClicked ()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		if (InputController.restartPressed != null) {
			InputController.restartPressed ();
		}
	}

	public void resumeClicked ()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		if (InputController.resumePressed != null) {
			InputController.resumePressed ();
		}
	}

	/// <summary>
	/// Hides the pause and slow-motion controls while the screen timer runs. screenTimerEnded
	/// reverses exactly these four objects.
	/// </summary>
	private void screenTimerBegan ()
	{
		this.pauseButtonGO.SetActive (false);
		this.currentMapping.slowMotionBGGO.SetActive (false);
		this.currentMapping.slowMotionFGGO.SetActive (false);
		this.currentMapping.slowMotionClickArea.SetActive (false);
	}

	private void screenTimerEnded ()
	{
		this.pauseButtonGO.SetActive (true);
		this.currentMapping.slowMotionBGGO.SetActive (true);
		this.currentMapping.slowMotionFGGO.SetActive (true);
		this.currentMapping.slowMotionClickArea.SetActive (true);
	}

	private void sensitivityChanged (float newSensitivity)
	{
		this.sensitivity = newSensitivity;
	}

	public void settingsClicked ()
	{
		MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
		if (InputController.settingsPressed != null) {
			InputController.settingsPressed ();
		}
	}

	/// <summary>
	/// Unlike the other buttons, this one plays no click sound.
	/// </summary>
	public void slowmotionClicked ()
	{
		if (InputController.slowmotionPressed != null) {
			InputController.slowmotionPressed ();
		}
	}

	private void Start ()
	{
		this.controlMode = DataController.instance.controlMode;
		this.accelerationMode = DataController.instance.accelerationMode;
		this.enableSelectedControlGameObject ();
		this.sensitivity = DataController.instance.sensitivity;
	}

	/// <summary>
	/// Converts a horizontal drag into steering relative to screen width. On a 1000 px wide screen,
	/// a 25 px drag adds 25 / 1000 * 20 = 0.5, and the result is clamped to -1..1.
	/// </summary>
	public void steerDragged (BaseEventData pData)
	{
		InputController.steeringAngle = Mathf.Clamp (InputController.steeringAngle + ((PointerEventData)pData).delta.x / Screen.width * 20f, -1f, 1f);
	}

	/// <summary>
	/// These three store the hold state from UI pointer events; the angle itself changes only in
	/// Update.
	/// </summary>
	public void steerLeftPressed (bool isPressed)
	{
		InputController.isSteerLeftPressed = isPressed;
	}

	public void steerPressed (bool isPressed)
	{
		InputController.isSteerPressed = isPressed;
	}

	public void steerRightPressed (bool isPressed)
	{
		InputController.isSteerRightPressed = isPressed;
	}

	/// <summary>
	/// Cycles TOP → HOOD → BACK → TOP, and any other mode goes back to TOP. Update binds this to
	/// the C key.
	/// </summary>
	public void toggleCamera ()
	{
		if (DataController.instance.cameraMode == CameraMode.TOP) {
			DataController.instance.cameraMode = CameraMode.HOOD;
		} else if (DataController.instance.cameraMode == CameraMode.HOOD) {
			DataController.instance.cameraMode = CameraMode.BACK;
		} else {
			DataController.instance.cameraMode = CameraMode.TOP;
		}
	}

	/// <summary>
	/// The SLOWMOTION step hides only the pause button and leaves the slow-motion controls as they
	/// were. NONE shows everything. Any other step hides pause but shows the slow-motion controls.
	/// </summary>
	private void tutorialVisibilityChanged (TutorialStep step)
	{
		if (step == TutorialStep.SLOWMOTION) {
			this.pauseButtonGO.SetActive (false);
			return;
		}
		if (step == TutorialStep.NONE) {
			this.pauseButtonGO.SetActive (true);
			this.currentMapping.slowMotionBGGO.SetActive (true);
			this.currentMapping.slowMotionFGGO.SetActive (true);
			this.currentMapping.slowMotionClickArea.SetActive (true);
			return;
		}
		this.pauseButtonGO.SetActive (false);
		this.currentMapping.slowMotionBGGO.SetActive (true);
		this.currentMapping.slowMotionFGGO.SetActive (true);
		this.currentMapping.slowMotionClickArea.SetActive (true);
	}

	private void Update ()
	{
		if (Input.GetKeyDown (KeyCode.C)) {
			this.toggleCamera ();
		}
		// Escape handles the topmost open layer first: tutorial, then game over (goes home), then
		// pause (resumes), and otherwise it pauses.
		if (Input.GetKeyDown(KeyCode.Escape)){
			
			if(TutorialController.isOpen){
				TutorialController.closeActiveTutorial ();
			}else if(GameOverController.isOpen){
				this.homeClicked ();
			}else if(PauseController.isOpen){
				this.resumeClicked ();
			}else{
				this.pauseClicked ();
			}
		}
		// JOYSTICK sets every value each frame from the axes. With AUTO and a negative vertical
		// axis, gas and brake are both true.
		if (this.controlMode == ControlMode.JOYSTICK) {
			InputController.steeringAngle = Input.GetAxis ("Horizontal");
			if (Input.GetKeyDown (KeyCode.Space) && InputController.slowmotionPressed != null) {
				InputController.slowmotionPressed ();
			}
			if (this.accelerationMode == AccelerationMode.AUTO || Input.GetAxis ("Vertical") > 0f) {
				InputController.isGasPressed = true;
			} else {
				InputController.isGasPressed = false;
			}
			if (Input.GetAxis ("Vertical") < 0f) {
				InputController.isBrakePressed = true;
			} else {
				InputController.isBrakePressed = false;
			}
		} else if (this.controlMode == ControlMode.ACCELEROMETER) {
			// Tilt steering: an x acceleration of 0.8 with sensitivity 0.5 gives 0.4. Outside
			// AUTO, gas is left to the gas button handlers.
			InputController.steeringAngle = Mathf.Clamp (Input.acceleration.x * this.sensitivity, -1f, 1f);
			if (this.accelerationMode == AccelerationMode.AUTO) {
				InputController.isGasPressed = true;
			}
		} else if (this.controlMode == ControlMode.BUTTONS) {
			// Steers at 2 * sensitivity per second, so with 0.5 a full lock from centre takes one
			// second. Releasing both buttons recentres at 20 per second, in about 0.05 s from full
			// lock.
			if (InputController.isSteerLeftPressed) {
				InputController.steeringAngle = Mathf.MoveTowards (InputController.steeringAngle, -1f, 2f * this.sensitivity * Time.deltaTime);
			} else if (InputController.isSteerRightPressed) {
				InputController.steeringAngle = Mathf.MoveTowards (InputController.steeringAngle, 1f, 2f * this.sensitivity * Time.deltaTime);
			} else {
				InputController.steeringAngle = Mathf.MoveTowards (InputController.steeringAngle, 0f, 20f * Time.deltaTime);
			}
			if (this.accelerationMode == AccelerationMode.AUTO) {
				InputController.isGasPressed = true;
			}
		} else if (this.controlMode == ControlMode.STEERING_WHEEL) {
			// While the wheel is not held, the angle eases back to 0 at 5 per second. The wheel
			// graphic turns -60 degrees per unit, so full right shows -60 about z.
			if (!InputController.isSteerPressed) {
				InputController.steeringAngle = Mathf.MoveTowards (InputController.steeringAngle, 0f, 5f * Time.deltaTime);
			}
			this.steeringWheelTransform.localEulerAngles = new Vector3 (0f, 0f, -60f * InputController.steeringAngle);
			if (this.accelerationMode == AccelerationMode.AUTO) {
				InputController.isGasPressed = true;
			}
		}
		// Without a cached foreground image, the gauge update is skipped.
		if (this.currentMapping.slowMotionFGImage == null) {
			return;
		}
		// Fill is linear in the remaining fraction and reaches 0.734 when full, so half the time
		// left gives 0.367. Colour blends empty→half over the lower half and half→full over the
		// upper half. At 25% left, t = 0.5 between empty and half; at 75% left, t = 0.5 between
		// half and full.
		this.currentMapping.slowMotionFGImage.fillAmount = 0.734f * GameController.slowmotionTimeLeft / GameController.slowmotionTotalTime;
		if (GameController.slowmotionTimeLeft / GameController.slowmotionTotalTime < 0.5f) {
			this.currentMapping.slowMotionFGImage.color = Color.Lerp (this.slowMotionEmptyColor, this.slowMotionHalfColor, GameController.slowmotionTimeLeft / GameController.slowmotionTotalTime * 2f);
		} else {
			this.currentMapping.slowMotionFGImage.color = Color.Lerp (this.slowMotionHalfColor, this.slowMotionFullColor, GameController.slowmotionTimeLeft * 2f / GameController.slowmotionTotalTime - 1f);
		}
	}

	/// <summary>
	/// Lazily finds and caches the scene's InputController. It returns null while none exists and
	/// searches again on each call until one does.
	/// </summary>
	public static InputController instance {
		get {
			if (InputController._instance == null) {
				InputController._instance = (InputController)UnityEngine.Object.FindObjectOfType (typeof(InputController));
			}
			return InputController._instance;
		}
	}
}
