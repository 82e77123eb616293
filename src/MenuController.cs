using UnityEngine;

public class MenuController : MonoBehaviour
{
	public static MenuState menuState;
}
