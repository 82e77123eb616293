using UnityEngine;
using System.Collections.Generic;


public class LevelController : MonoBehaviour 
{
	public Texture2D lightmapTexture;
	public Texture2D skyboxTexture;
	public Color fogColor;
	public LightProbes lightprobes;
	public HSVSettings hsvSettings;
	public Transform lightZoneTransform;
	public Transform darkZoneTransform;
	public List<LevelTile> activeTiles;
	public List<LevelTile> usableTiles;
	private Transform _carTransform;
	private static LevelController _instance;
	private int currentRepeatCount;
	private int totalRepeatCount;
	private float currentZEnd = -20f;

	public Color adjustedColor (Color originalColor)
	{
		return originalColor;
	}

	private LevelTile getLastTile ()
	{
		return this.activeTiles [this.activeTiles.Count - 1];
	}

	private LevelTile getNextTile ()
	{
		if (this.activeTiles.Count == 0) {
			return this.usableTiles [0];
		}
		LevelTile lastTile = this.getLastTile ();
		if (this.currentRepeatCount < this.totalRepeatCount) {
			return this.getUsableTileWithType (lastTile.tileType);
		}
		LevelTile levelTile = this.getNextTilewithTypes (lastTile.nextTileTypes);
		if (levelTile == null) {
			levelTile = this.getUsableTileWithType (lastTile.tileType);
		}
		this.totalRepeatCount = UnityEngine.Random.Range (levelTile.minRepeat, levelTile.maxRepeat);
		this.currentRepeatCount = 0;
		return levelTile;
	}

	private LevelTile getNextTilewithTypes (int[] tileTypes)
	{
		int[] array = tileTypes;
		for (int i = 0; i < array.Length; i++) {
			int num = array [i];
			int num2 = UnityEngine.Random.Range (i, tileTypes.Length);
			tileTypes [i] = tileTypes [num2];
			tileTypes [num2] = num;
		}
		int[] array2 = tileTypes;
		for (int j = 0; j < array2.Length; j++) {
			int num3 = array2 [j];
			foreach (LevelTile current in this.usableTiles) {
				if (current.tileType == num3) {
					return current;
				}
			}
		}
		foreach (LevelTile current2 in this.activeTiles) {
			int[] array3 = tileTypes;
			for (int k = 0; k < array3.Length; k++) {
				int num4 = array3 [k];
				if (current2.tileType == num4) {
					GameObject gameObject = UnityEngine.Object.Instantiate (current2.gameObject);
					gameObject.name = current2.name;
					gameObject.transform.SetParent (base.transform, false);
					this.usableTiles.Add (gameObject.GetComponent<LevelTile> ());
					return gameObject.GetComponent<LevelTile> ();
				}
			}
		}
		return null;
	}

	private LevelTile getUsableTileWithType (int tileType)
	{
		foreach (LevelTile current in this.usableTiles) {
			if (current.tileType == tileType) {
				return current;
			}
		}
		foreach (LevelTile current2 in this.activeTiles) {
			if (current2.tileType == tileType) {
				GameObject gameObject = UnityEngine.Object.Instantiate (current2.gameObject);
				gameObject.name = current2.name;
				gameObject.transform.SetParent (base.transform, false);
				this.usableTiles.Add (gameObject.GetComponent<LevelTile> ());
				return gameObject.GetComponent<LevelTile> ();
			}
		}
		return null;
	}

	private void prepareNewTile ()
	{
		LevelTile nextTile = this.getNextTile ();
		this.currentRepeatCount++;
		this.usableTiles.Remove (nextTile);
		float num;
		if (this.activeTiles.Count > 0) {
			num = this.activeTiles [this.activeTiles.Count - 1].tileLength + this.currentZEnd;
		} else {
			num = -20f;
		}
		this.currentZEnd = num;
		this.activeTiles.Add (nextTile);
		nextTile.transform.position = new Vector3 (0f, -0.01f, num);
	}

	public void resetLevel ()
	{
		foreach (LevelTile current in this.activeTiles) {
			this.usableTiles.Add (current);
		}
		this.activeTiles.Clear ();
		foreach (LevelTile current2 in this.usableTiles) {
			current2.transform.position = new Vector3 (0f, -0.01f, -2000f);
		}
		this.currentZEnd = 0f;
	}

	private void Start ()
	{
		RenderSettings.fogMode = FogMode.Exponential;
		RenderSettings.fogColor = this.fogColor;
		RenderSettings.fogDensity = 0.003f;
		if (this.lightmapTexture != null) {
			base.gameObject.AddComponent<LightProbeGroup> ();
			LightmapData[] array = new LightmapData[] { new LightmapData () };
			array [0].lightmapFar = this.lightmapTexture;
			LightmapSettings.lightProbes = this.lightprobes;
			LightmapSettings.lightmapsMode = LightmapsMode.NonDirectional;
			LightmapSettings.lightmaps = array;
		}

		this._carTransform = CarController.instance.transform;
		List<LevelTile> list = new List<LevelTile> ();
		LevelTile[] componentsInChildren = base.GetComponentsInChildren<LevelTile> ();
		for (int i = 0; i < componentsInChildren.Length; i++) {
			LevelTile item = componentsInChildren [i];
			this.usableTiles.Add (item);
		}
		foreach (LevelTile current in this.usableTiles) {
			int maxRepeat = Mathf.Max (current.maxRepeat, 2);
			for (int j = 0; j < maxRepeat; j++) {
				GameObject gameObject = UnityEngine.Object.Instantiate (current.gameObject);
				gameObject.name = current.name;
				gameObject.transform.SetParent (base.transform, false);
				list.Add (gameObject.GetComponent<LevelTile> ());
				Debug.Log ("obj2NGUI_pos=" + gameObject.transform.localPosition);
			}
		}
		foreach (LevelTile current2 in list) {
			this.usableTiles.Add (current2);
		}
		this.resetLevel ();
	}

	private void Update ()
	{
		if (GameController.gameStatus != GameStatus.INGAME && GameController.gameStatus != GameStatus.STARTING) {
			return;
		}
		if (CarController.instance == null) {
			return;
		}
		while (this.currentZEnd < this._carTransform.position.z + 250f) {
			this.prepareNewTile ();
		}
		while (this.activeTiles.Count > 1 && this.activeTiles [0].transform.position.z + this.activeTiles [0].tileLength < CameraController.instance.cameraNearLimit) {
			this.usableTiles.Add (this.activeTiles [0]);
			this.activeTiles.RemoveAt (0);
		}
	}

	public static LevelController instance {
		get {
			if (LevelController._instance == null) {
				LevelController._instance = (LevelController)UnityEngine.Object.FindObjectOfType (typeof(LevelController));
			}
			return LevelController._instance;
		}
	}
}
