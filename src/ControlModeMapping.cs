using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ControlModeMapping
{
	public ControlMode controlMode;
	public AccelerationMode accelerationMode;
	public GameObject rootGO;
	public Image gasSprite;
	public Image brakeSprite;
	public GameObject slowMotionBGGO;
	public GameObject slowMotionFGGO;
	public GameObject slowMotionClickArea;
	[HideInInspector]
	public Image slowMotionFGImage;
}
