/*
 * When InputController raises resumePressed, starts a coroutine that raises screenTimerBegan,
 * waits screenTimerSeconds (3 by default), then raises screenTimerEnded. Each press starts its own
 * coroutine, so two presses give two begin events and two end events.
 */
using System.Collections;
using UnityEngine;

public class InGameController : MonoBehaviour
{
	public delegate void screenTimerBeganHandler ();
	public delegate void screenTimerEndedHandler ();
	public float screenTimerSeconds = 3f;

	public static event InGameController.screenTimerBeganHandler screenTimerBegan;

	public static event InGameController.screenTimerEndedHandler screenTimerEnded;

	private void OnEnable ()
	{
		InputController.resumePressed += new InputController.resumePressedHandler (this.resumePressed);
	}

	private void OnDisable ()
	{
		InputController.resumePressed -= new InputController.resumePressedHandler (this.resumePressed);
	}

	private void resumePressed ()
	{
		base.StartCoroutine (this.screenTimer (this.screenTimerSeconds));
	}

	public IEnumerator screenTimer (float seconds)
	{
		if (InGameController.screenTimerBegan != null) {
			InGameController.screenTimerBegan ();
		}
		yield return new WaitForSeconds (seconds);
		if (InGameController.screenTimerEnded != null) {
			InGameController.screenTimerEnded ();
		}
	}
}
