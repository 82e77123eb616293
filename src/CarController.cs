/*
 * Switches every renderer on the player car to LevelController's dark-zone or light-zone anchor;
 * setLightProbeAnchor serves the AI car too, and the instance is found with FindObjectOfType and
 * cached.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{
	private static CarController _instance;

	public void enterDarkZone ()
	{
		CarController.setLightProbeAnchor (this, LevelController.instance.darkZoneTransform);
	}

	public void enterLightZone ()
	{
		CarController.setLightProbeAnchor (this, LevelController.instance.lightZoneTransform);
	}

	public static void setLightProbeAnchor (Component car, Transform anchor)
	{
		// GetComponentsInChildren covers the car's own object and all its descendants, so the Body
		// child's renderer is included.
		foreach (Renderer renderer in car.GetComponentsInChildren<Renderer> ()) {
			renderer.probeAnchor = anchor;
		}
	}

	public static CarController instance {
		get {
			if (CarController._instance == null) {
				CarController._instance = (CarController)UnityEngine.Object.FindObjectOfType (typeof(CarController));
			}
			return CarController._instance;
		}
	}
}
