/*
 * Streams an endless track along +z from a pool of LevelTile objects. Start gathers the child
 * tiles, clones each one enough times to cover its repeats, and parks them all far behind. While
 * the game is starting or running, Update places tiles ahead of the car and returns tiles behind
 * the camera to the pool. Tile choice follows each tile's type, its allowed next types and a
 * random run length.
 */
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
	/// <summary>
	/// activeTiles is ordered by z, oldest first, and usableTiles is the pool. Tiles move between
	/// the two lists rather than being destroyed.
	/// </summary>
	public List<LevelTile> activeTiles;
	public List<LevelTile> usableTiles;
	private Transform _carTransform;
	private static LevelController _instance;
	/// <summary>
	/// Run length state: how many tiles of the current type have been placed, and how many are
	/// wanted.
	/// </summary>
	private int currentRepeatCount;
	private int totalRepeatCount;
	/// <summary>
	/// Holds the start z of the newest placed tile, despite its name. The next tile starts at this
	/// value plus that tile's length.
	/// </summary>
	private float currentZEnd = -20f;

	public Color adjustedColor (Color originalColor)
	{
		return originalColor;
	}

	private LevelTile getLastTile ()
	{
		return this.activeTiles [this.activeTiles.Count - 1];
	}

	/// <summary>
	/// Keeps repeating the last type until the run is used up. It then picks a successor type,
	/// falls back to the same type, and rolls a new run with integer Random.Range, whose upper
	/// bound is exclusive: minRepeat 1 and maxRepeat 3 give 1 or 2. When no tile is active yet, it
	/// returns the first pooled tile.
	/// </summary>
	private LevelTile getNextTile ()
	{
		if (this.activeTiles.Count == 0) {
			return this.usableTiles [0];
		}
		LevelTile lastTile = this.getLastTile ();
		if (this.currentRepeatCount < this.totalRepeatCount) {
			return this.getUsableTileWithType (lastTile.tileType);
		}
		LevelTile levelTile = this.getNextTileWithTypes (lastTile.nextTileTypes);
		if (levelTile == null) {
			levelTile = this.getUsableTileWithType (lastTile.tileType);
		}
		this.totalRepeatCount = UnityEngine.Random.Range (levelTile.minRepeat, levelTile.maxRepeat);
		this.currentRepeatCount = 0;
		return levelTile;
	}

	/// <summary>
	/// Shuffles the tile's own nextTileTypes array in place (Fisher–Yates), so later calls see a
	/// new order. Returns the first pooled tile of any listed type. If none is pooled, it clones an
	/// active tile of such a type into the pool, or else returns null.
	/// </summary>
	private LevelTile getNextTileWithTypes (int[] tileTypes)
	{
		for (int i = 0; i < tileTypes.Length; i++) {
			int tileType = tileTypes [i];
			int swapIndex = UnityEngine.Random.Range (i, tileTypes.Length);
			tileTypes [i] = tileTypes [swapIndex];
			tileTypes [swapIndex] = tileType;
		}
		foreach (int tileType in tileTypes) {
			foreach (LevelTile usableTile in this.usableTiles) {
				if (usableTile.tileType == tileType) {
					return usableTile;
				}
			}
		}
		foreach (LevelTile activeTile in this.activeTiles) {
			foreach (int tileType in tileTypes) {
				if (activeTile.tileType == tileType) {
					GameObject tileGO = UnityEngine.Object.Instantiate (activeTile.gameObject);
					tileGO.name = activeTile.name;
					tileGO.transform.SetParent (base.transform, false);
					this.usableTiles.Add (tileGO.GetComponent<LevelTile> ());
					return tileGO.GetComponent<LevelTile> ();
				}
			}
		}
		return null;
	}

	private LevelTile getUsableTileWithType (int tileType)
	{
		foreach (LevelTile usableTile in this.usableTiles) {
			if (usableTile.tileType == tileType) {
				return usableTile;
			}
		}
		foreach (LevelTile activeTile in this.activeTiles) {
			if (activeTile.tileType == tileType) {
				GameObject tileGO = UnityEngine.Object.Instantiate (activeTile.gameObject);
				tileGO.name = activeTile.name;
				tileGO.transform.SetParent (base.transform, false);
				this.usableTiles.Add (tileGO.GetComponent<LevelTile> ());
				return tileGO.GetComponent<LevelTile> ();
			}
		}
		return null;
	}

	/// <summary>
	/// The first tile starts at -20. If the last tile starts at -20 and is 50 long, the next one
	/// starts at 30.
	/// </summary>
	private void prepareNewTile ()
	{
		LevelTile nextTile = this.getNextTile ();
		this.currentRepeatCount++;
		this.usableTiles.Remove (nextTile);
		float zStart;
		if (this.activeTiles.Count > 0) {
			zStart = this.activeTiles [this.activeTiles.Count - 1].tileLength + this.currentZEnd;
		} else {
			zStart = -20f;
		}
		this.currentZEnd = zStart;
		this.activeTiles.Add (nextTile);
		nextTile.transform.position = new Vector3 (0f, -0.01f, zStart);
	}

	/// <summary>
	/// Moves every active tile back to the pool and parks all pooled tiles at z = -2000. The repeat
	/// counters are not reset.
	/// </summary>
	public void resetLevel ()
	{
		foreach (LevelTile activeTile in this.activeTiles) {
			this.usableTiles.Add (activeTile);
		}
		this.activeTiles.Clear ();
		foreach (LevelTile usableTile in this.usableTiles) {
			usableTile.transform.position = new Vector3 (0f, -0.01f, -2000f);
		}
		this.currentZEnd = 0f;
	}

	/// <summary>
	/// Each source tile gets max(maxRepeat, 2) clones, so a run can place several tiles of one type
	/// without cloning during play.
	/// </summary>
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
		List<LevelTile> copies = new List<LevelTile> ();
		foreach (LevelTile tile in base.GetComponentsInChildren<LevelTile> ()) {
			this.usableTiles.Add (tile);
		}
		foreach (LevelTile usableTile in this.usableTiles) {
			int maxRepeat = Mathf.Max (usableTile.maxRepeat, 2);
			for (int j = 0; j < maxRepeat; j++) {
				GameObject tileGO = UnityEngine.Object.Instantiate (usableTile.gameObject);
				tileGO.name = usableTile.name;
				tileGO.transform.SetParent (base.transform, false);
				copies.Add (tileGO.GetComponent<LevelTile> ());
				Debug.Log ("obj2NGUI_pos=" + tileGO.transform.localPosition);
			}
		}
		foreach (LevelTile copy in copies) {
			this.usableTiles.Add (copy);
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
		// Adds tiles until the newest one starts at least 250 units ahead of the car. Then it
		// recycles front tiles whose far end is behind the camera's near limit, always keeping
		// one.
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
