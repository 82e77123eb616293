/*
 * Runs the slow-motion budget. A press from InputController turns slow motion on only while time
 * is left. Update then drains the budget by real, unscaled time and sets Time.timeScale to
 * slowmotionTimeScale, 0.5 by default, while slow motion lasts, and to 1 otherwise. Awake refills
 * the budget and clears the flag, because both are static and persist beyond a single scene.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
	public static GameStatus gameStatus;
	public static float slowmotionTotalTime = 5f;
	public static float slowmotionTimeLeft = 5f;
	public float slowmotionTimeScale = 0.5f;

	private void Awake ()
	{
		GameController.slowmotionTimeLeft = GameController.slowmotionTotalTime;
		InputController.isSlowMotionActive = false;
	}

	private void OnEnable ()
	{
		InputController.slowmotionPressed += new InputController.slowmotionPressedHandler (this.slowmotionPressed);
	}

	private void OnDisable ()
	{
		InputController.slowmotionPressed -= new InputController.slowmotionPressedHandler (this.slowmotionPressed);
	}

	private void slowmotionPressed ()
	{
		if (GameController.slowmotionTimeLeft > 0f) {
			InputController.isSlowMotionActive = true;
		}
	}

	private void Update ()
	{
		if (InputController.isSlowMotionActive) {
			// The budget is clamped at zero: with 0.02 s left and a 0.033 s frame it becomes 0,
			// and the next line ends slow motion.
			GameController.slowmotionTimeLeft = Mathf.Max (GameController.slowmotionTimeLeft - Time.unscaledDeltaTime, 0f);
			InputController.isSlowMotionActive = GameController.slowmotionTimeLeft > 0f;
		}
		Time.timeScale = InputController.isSlowMotionActive ? this.slowmotionTimeScale : 1f;
	}
}
