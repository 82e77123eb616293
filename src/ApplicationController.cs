/*
 * Static selection state shared by components; selectedLevel starts empty.
 */
using UnityEngine;

public class ApplicationController : MonoBehaviour
{
	public static string selectedLevel = "";
	public static string selectedLevelName;
	public static bool IsABLevel;
}
