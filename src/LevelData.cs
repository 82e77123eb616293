/*
 * Serializable per-level record. LevelMenuController.ParseAB_SceneJsonData fills id, sceneBg,
 * Subpkg and SubVersion from the scene JSON. The lowercased id plus SubVersion names the level's
 * bundle file. Fields marked HideInInspector are not shown in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LevelData 
{
	public string id;
	public GameObject containerGO;
	public bool streamed;
	public int price;
	[HideInInspector]
	public WWW downloader;
	[HideInInspector]
	public GameObject lockIcon;
	[HideInInspector]
	public GameObject lockInfo;
	[HideInInspector]
	public GameObject developmentInfo;
	[HideInInspector]
	public GameObject downloadIcon;
	[HideInInspector]
	public Image downloadProgress;
	[HideInInspector]
	public Text downloadLabel;
	[HideInInspector]
	public RawImage image;
	[HideInInspector]
	public Text priceText;
	public bool isUnlocked;
	public bool isReleased;
	public bool isDownloaded;
	public Text titlename;
	public Image BG;
	public Sprite[] Background;
	public string[] Name;
	public string sceneBg;
	public string Subpkg;
	public string SubVersion;
}
