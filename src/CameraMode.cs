public enum CameraMode
{
	TOP,
	HOOD,
	BACK
}
