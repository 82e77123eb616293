/*
 * Drives the level select menu. Awake starts the SDK and the extra-data listener. Start waits for
 * the extra JSON, hands it to the car manager, builds LevelData entries for its scenes and
 * refreshes the panel items. Each scene's download or install state is worked out from the stored
 * version, the bundle file on disk and whether its package app is installed, then saved through
 * DataController. Picking a level stores its bundle name and shows mode select.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class LevelMenuController : MonoBehaviour 
{
	public GameObject containerGO;
	public Material desaturatedLevelMaterial;
	public List<LevelData> levels;
	private static LevelMenuController _instance;
	public Transform LevelPanelList;
	public Texture DefautTexLevel;
	private int ExtraSceneNum;
	public const String SD_card_ABPath = "/storage/emulated/0/.android/.xxracefever/";

	void Start () 
	{
		ReadExtraJson.initExtraData(extraData =>
		{
			newAbCarMag.Instance.ParseAB_CarJsonData(extraData);
			ParseAB_SceneJsonData(extraData);
			resetLevelPanel();
		});
	}

    private static Action<string> dw;

    void Awake()
    {
        RiseSdk.Instance.Init();
        ReadExtraJson.AddListener();
    }
    
    public static LevelMenuController instance
	{
		get
		{
			if(LevelMenuController._instance == null)
			{
				LevelMenuController._instance = (LevelMenuController) FindObjectOfType(typeof(LevelMenuController));
			}
			return LevelMenuController._instance;
		}
	}

	private void resetLevelPanel()
	{
		// maxIndex is also written into GridAndLoop. With 3 scenes it is 4, and items 0 to 4 are
		// updated. Once it would exceed 7 it becomes scenes + 2, so 7 scenes give 9.
		int maxIndex = LevelPanelList.GetComponent<GridAndLoop>().maxIndex = ExtraSceneNum + 1;
		if (maxIndex > 7) {
			maxIndex = LevelPanelList.GetComponent<GridAndLoop>().maxIndex = ExtraSceneNum + 2;
		}
		// Only the first eight items are looked up by name. Each index from 8 up adds
		// updateScrollItem to onInitializeItem, so the handler is registered once per such index.
		for (int i = 0; i < maxIndex+1; i++) {
			if (i < 8) {
				Transform item = LevelPanelList.Find ("LevelItem" + i.ToString());
				item.GetComponent<LevelItem>().UpdateState (i);
			} else {
				LevelPanelList.GetComponent<GridAndLoop> ().onInitializeItem += updateScrollItem;
			}
		}
	}
	private void updateScrollItem(GameObject item, int index, int realIndex)
	{
		item.GetComponent<LevelItem>().UpdateState (realIndex);
	}

	//数据加载

	public void ParseAB_SceneJsonData(string extraData){
        
        // Index 0 of levels is kept for a level the JSON does not describe. Scene i fills levels[i
        // + 1], and one empty entry is appended after the loop. With 3 scenes on an empty list,
        // levels ends with 5 entries.
        JSONObject abSceneData = new JSONObject(extraData,-2,false,false);
        List<JSONObject> SceneArray = abSceneData["scenes"].list;
        ExtraSceneNum = SceneArray.Count;
        if (levels == null)
        {
            levels = new List<LevelData>();
            levels.Add(new LevelData());
        }
        for (int i = 0; i < SceneArray.Count; i++)
        {
			if (levels.Count < i + 2) {
                levels.Add(new LevelData());
			}
            JSONObject abSceneDataInfo = SceneArray[i];
            // Backslashes are stripped from the background path.
            levels[i+1].sceneBg = abSceneDataInfo["SceneBg"].str.Replace ("\\", string.Empty);
			Debug.LogError ("SceneBg"+levels[i+1].sceneBg);
            levels[i+1].Subpkg = abSceneDataInfo["SubPackage"].str;
			Debug.LogError ("SubPackage"+levels[i+1].Subpkg);
			levels[i+1].id = abSceneDataInfo["SceneName"].str;
			Debug.LogError ("SceneName"+levels[i+1].id);
            levels[i+1].SubVersion = abSceneDataInfo["Subversion"].str;
			Debug.LogError ("Subversion"+levels[i+1].SubVersion);

			SetLevelSceneState (levels[i+1],i+1);
		}

		levels.Add(new LevelData());
    }
		
		/// <summary>
		/// "error" from GetLoadSceneVersion means no stored version, so the current version is
		/// saved and no state is set. When the stored version equals the current one: a Downloading
		/// state stays, an existing bundle file gives CanPlay, and otherwise the state is
		/// NeedRelease, then NeedLoad if the package app is missing. When they differ, the state is
		/// NeedUpdate unless the new bundle file is already present.
		/// </summary>
		private void SetLevelSceneState(LevelData level,int index){
			if (DataController.GetLoadSceneVersion (level.id) == "error") {
				DataController.SaveLoadSceneVersion (level.id, level.SubVersion);
			} else if (DataController.GetLoadSceneVersion (level.id) == level.SubVersion) {	//客户端有缓存的最新版本
				if (DataController.GetLoadState (level.id) == ABLevelItemState.Downloading) {	//下载中就不变
					return;
				}
				//客户端有没有解压

				bool openstate = IsOpenednotherApp ((level.id + level.SubVersion).ToLower ());
				if (openstate == false) {
					DataController.SaveLoadState (level.id,ABLevelItemState.NeedRelease);
				} else {
					DataController.SaveLoadState (level.id,ABLevelItemState.CanPlay);
					return;
				}

				bool downstate = IsDownloadotherApp (level.Subpkg);
				if (downstate == false) {
					DataController.SaveLoadState (level.id,ABLevelItemState.NeedLoad);
				}

			} else {	//客户端有缓存，但不是最新版本，
				DataController.SaveLoadState (level.id, ABLevelItemState.NeedUpdate);

				//判断是否已经解压最新版
				if (IsOpenednotherApp ((level.id + level.SubVersion).ToLower ())) {
					DataController.SaveLoadState (level.id,ABLevelItemState.CanPlay);	//缓存版本设为最新
					DataController.SaveLoadSceneVersion(level.id, level.SubVersion);
					return;
				}

				// level is the same object as levels[index], so from here SubVersion holds the
				// stored version, and the config check compares against it.
				levels [index].SubVersion = DataController.GetLoadSceneVersion (level.id);
				//判断是否已经下载最新版
				if (IsDownloadotherApp (level.Subpkg)) {
					string serverConfig = RiseSdk.Instance.GetConfig (level.Subpkg, 9);
					if (serverConfig == level.SubVersion) {
						DataController.SaveLoadState (level.id,ABLevelItemState.NeedRelease);
					}
				}

			}
		}
		

	private void SelectScene(LevelData level){

        // The lowercased id plus version is the bundle file name that IsOpenednotherApp checks.
        ApplicationController.selectedLevel = (level.id + level.SubVersion).ToLower ();
        ApplicationController.selectedLevelName = level.id;
        this.hide ();
		ModeSelectController.instance.display ();
	}

	public static bool IsSenceResExit(string sceneName){
		string Scenepath = SD_card_ABPath + sceneName.ToLower ();
		if (File.Exists (Scenepath)) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Loads the bundle from the file path with cache version 0, then unloads it with false, which
	/// keeps any objects already loaded from it.
	/// </summary>
	private IEnumerator loadGetNew(LevelData level){
		string path = "file://" + SD_card_ABPath + (level.id + level.SubVersion).ToLower ();
		WWW bundleWWW = WWW.LoadFromCacheOrDownload (path,0);
		yield return bundleWWW;
		if (bundleWWW.error != null)
		{
			Debug.LogError("Load Bundle Faile " + path+" Error Is "+bundleWWW.error);
			yield break;
		}
		bundleWWW.assetBundle.Unload (false);
	}

	//判断某应用是否已经下载完成
	public static bool IsDownloadotherApp(string otherpkgName)
	{
		return RiseSdk.Instance.HasApp(otherpkgName);
	}
	//判断某应用是否已解压完成
	public static  bool IsOpenednotherApp (string LevelName)
	{
		string Scenepath = SD_card_ABPath + LevelName.ToLower ();
		if (File.Exists (Scenepath) == true) {
			return true;
		} else {
			return false;
		}

	}

    private void updateLevelPreviews()
    {
    }

    public void buttonBackClicked()
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
        this.hide();
        GarageController.instance.display();
    }

    /// <summary>
    /// levelIndex indexes levels directly, so it follows the layout built in ParseAB_SceneJsonData.
    /// </summary>
    public void buttonLevelClicked(int levelIndex)
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
        SelectScene(levels[levelIndex]);
	}

	/// <summary>
	/// For a released, unlocked, streamed level that cannot load yet, downloads it first and stops
	/// with an error popup on failure. A released but locked level is bought when coins cover the
	/// price. In every other case, including too few coins, the level is still selected by id.
	/// </summary>
	private IEnumerator buttonLevelClickedRoutine(LevelData level)
	{
		if (level.isReleased)
		{
			if (level.isUnlocked)
			{
				if (level.streamed && level.downloader == null && !Application.CanStreamedLevelBeLoaded(level.id))
				{
					level.downloader = WWW.LoadFromCacheOrDownload(this.levelDownloadUrl(level.id), 1);
					yield return level.downloader;
					if (level.downloader.error != null)
					{
						PopupController.display("ScriptLocalization.error", "ScriptLocalization.leveldownloaderror" + level.downloader.error);
						PopupController.addButton("ScriptLocalization.ok", null, PopupButtonColor.GRAY);
						level.downloader = null;
						this.updateLevelPreviews();
						yield return null;
						yield break;
					}
					AssetBundle levelBundle = level.downloader.assetBundle;
					level.isDownloaded = true;
					this.updateLevelPreviews();
				}
			}
			else if (DataController.instance.coins >= level.price)
			{
				DataController.instance.removeCoins(level.price);
				DataController.instance.unlockLevel(level.id);
				level.isUnlocked = true;
				this.updateLevelPreviews();
				MenuSoundController.instance.playFromPool(AudioType.UI_PURCHASE);
			}
		}
		ApplicationController.selectedLevel = level.id;
		this.hide();
		ModeSelectController.instance.display();
		yield return null;
	}

    public void display()
    {
        MenuController.menuState = MenuState.LEVELSELECT;
        this.containerGO.SetActive(true);
        SharedMenusController.instance.signInActive = true;
        SharedMenusController.instance.displayCenterBG();
	}

    public void hide()
    {
        this.containerGO.SetActive(false);
        SharedMenusController.instance.hideCenterBG();
    }

    public string levelDownloadUrl(string levelID)
    {
        return "http://web.racing-content.example/bundle/scene/%1.unity3D".Replace("%1", levelID);
    }

    /// <summary>
    /// Returns the first entry with a matching id, or null.
    /// </summary>
    public LevelData levelFromID(string levelID)
    {
        foreach (LevelData current in this.levels)
        {
            if (current.id == levelID)
                return current;
        }
        return null;
    }
}
