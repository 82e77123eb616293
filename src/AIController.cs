/*
 * Points the AI car's renderers at the level's dark or light lighting anchor, through
 * CarController's shared helper.
 */
using UnityEngine;

public class AIController : MonoBehaviour
{
	public void enterDarkZone ()
	{
		CarController.setLightProbeAnchor (this, LevelController.instance.darkZoneTransform);
	}

	public void enterLightZone ()
	{
		CarController.setLightProbeAnchor (this, LevelController.instance.lightZoneTransform);
	}
}
