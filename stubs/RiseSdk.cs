// Stand-in for RiseSdk, the Android SDK for ads, server config and cross-promotion: not the SDK. It answers from what
// its host sets on it (config values, the installed packages, the server's extra data) and records and logs the
// requests to fetch or open another app. After Init() it hands the extra data to its listeners on a later frame,
// as the real SDK calls back later.
using System;
using System.Collections.Generic;
using UnityEngine;

public class RiseSdk : MonoBehaviour
{
	public Dictionary<string, string> configs = new Dictionary<string, string> ();	// "id" for this app, "package/id" for another
	public HashSet<string> installedApps = new HashSet<string> ();
	public List<string> requests = new List<string> ();
	public string extraData;
	private bool sendExtraData;
	private static RiseSdk _instance;

	public event Action<string> onReceiveServerExtra;

	public static RiseSdk Instance {
		get {
			if (_instance == null) {
				GameObject obj = new GameObject ("RiseSdk");
				DontDestroyOnLoad (obj);
				_instance = obj.AddComponent<RiseSdk> ();
			}
			return _instance;
		}
	}

	public void Init ()
	{
		sendExtraData = true;
	}

	void Update ()
	{
		if (sendExtraData && extraData != null && onReceiveServerExtra != null) {
			sendExtraData = false;
			onReceiveServerExtra (extraData);
		}
	}

	public string GetConfig (int id)
	{
		return GetConfig (null, id);
	}

	public string GetConfig (string package, int id)
	{
		string value;
		return configs.TryGetValue (package == null ? id.ToString () : package + "/" + id, out value) ? value : "";
	}

	public bool HasApp (string package)
	{
		return installedApps.Contains (package);
	}

	public void GetApp (string packageAndReferrer)
	{
		record ("GetApp " + packageAndReferrer);
	}

	public void LaunchApp (string package)
	{
		record ("LaunchApp " + package);
	}

	private void record (string request)
	{
		requests.Add (request);
		Debug.Log ("RiseSdk: " + request);
	}
}
