using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// The engine's state is global, as on a device: each test starts with no saved data, no scene and time at its normal pace.
public abstract class SceneTest
{
	/// <summary>
	/// xUnit builds one instance per test, so this reset runs before each test.
	/// </summary>
	protected SceneTest ()
	{
		Application.LoadLevel ("");
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Eight default frames make one second; a count of zero or less runs none.
	/// </summary>
	protected static void frames (int count, float seconds = 0.125f)
	{
		for (int i = 0; i < count; i++)
			Host.RunFrame (seconds);
	}
}
