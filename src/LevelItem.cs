/*
 * Drives one entry of a level list, which UpdateState binds to a position in
 * LevelMenuController.instance.levels. Index 0 shows a default picture, and the last index is a
 * desaturated coming-soon placeholder. Every other index downloads its background through
 * AsyncImageDownload and shows a Download, Release or Updating marker based on the state in
 * DataController. A click either opens a CanPlay level through the menu controller or passes the
 * level's Subpkg to RiseSdk to fetch or launch it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;

public class LevelItem : MonoBehaviour {

	public GameObject Download;
	public GameObject Updating;
	public GameObject Release;
	/// <summary>
	/// This is the texture fetched for the current index, and it is reused while the index stays
	/// the same.
	/// </summary>
	Texture leveltex;
	private string levelName = "snow";
    private int levelIndex;
	private bool isComingSoon;
	
	// Update is called once per frame
	void Update () {
		
	}

	public void buttonLevelClicked(){
        if(isComingSoon)
        {
            return;
        }
        if (levelIndex==0)
        {
			// Level 0 is marked CanPlay before its state is read, and IsABLevel is cleared for it.
			DataController.SaveLoadState(levelName, ABLevelItemState.CanPlay);
            ApplicationController.IsABLevel=false;
			//是第一个场景，默认的不是AB包
			if (DataController.GetLoadState(levelName)!=ABLevelItemState.CanPlay)
			{
				return;
			}
			
        }
        else
        {
			ApplicationController.IsABLevel=true;
			//不是第一个;不可点击
			if (DataController.GetLoadState(levelName)!=ABLevelItemState.CanPlay)
			{
				return;
			}
        }
        LevelMenuController.instance.buttonLevelClicked(levelIndex);
    }

    public void UpdateState(int index)
    {
        // A new index drops the cached texture, so a reused item never shows the previous level's
        // picture.
        if (index != levelIndex) leveltex = null;
        levelIndex = index;
        // All three markers are hidden first, and UpdateLoadState then turns on at most one.
        Download.SetActive(false);
        Release.SetActive(false);
        Updating.SetActive(false);
        if (index == 0)
        {
            transform.Find("img").GetComponent<RawImage>().texture = LevelMenuController.instance.DefautTexLevel;
            isComingSoon = false;
            transform.Find("Tips").gameObject.SetActive(false);
            transform.Find("img").GetComponent<RawImage>().material = null;
            transform.FindChild("Name").gameObject.SetActive(true);
            transform.FindChild("Name").GetComponent<Text>().text = LevelMenuController.instance.levels[index].id;
            levelName = LevelMenuController.instance.levels[index].id;
        }
        else if (index == LevelMenuController.instance.levels.Count - 1)
        {
            isComingSoon = true;
            transform.Find("Tips").gameObject.SetActive(true);
            transform.Find("img").GetComponent<RawImage>().material = LevelMenuController.instance.desaturatedLevelMaterial;
            transform.FindChild("img").GetComponent<RawImage>().texture = LevelMenuController.instance.DefautTexLevel;
            transform.FindChild("Name").gameObject.SetActive(false);
        }
        else
        {
            Debug.LogError("设置开始");
            isComingSoon = false;
            transform.Find("Tips").gameObject.SetActive(false);
            transform.Find("img").GetComponent<RawImage>().material = null;
            Debug.LogError("设置开始================================ LevelMenuController.instance.levels[index].id=" + LevelMenuController.instance.levels[index].id);
            transform.FindChild("Name").GetComponent<Text>().text = LevelMenuController.instance.levels[index].id;
            levelName = LevelMenuController.instance.levels[index].id;

            if (leveltex == null)
            {
                // Only a non-null texture replaces the image. The callback may run later, or at
                // once on a memory-cache hit.
                AsyncImageDownload.Instance.downloadImage(LevelMenuController.instance.levels[index].sceneBg, (string filePath, Texture texture) =>
                {
                    if (texture != null)
                    {
                        //为了提高下载效率，应该将图片保持为128*128
                        transform.FindChild("img").GetComponent<RawImage>().texture = texture;
                        leveltex = texture;
                    }
                });
            }
            else
            {
                transform.FindChild("img").GetComponent<RawImage>().texture = leveltex;
            }
            UpdateLoadState(index);
        }

    }
    /// <summary>
    /// 给每个item设置状态
    /// </summary>
    /// <param name="index"></param>
    public void UpdateLoadState(int index)
    {
		// This local variable shadows the field, so the field keeps the name set by UpdateState.
		string levelName = LevelMenuController.instance.levels [index].id;
		
		ABLevelItemState state = DataController.GetLoadState (levelName);

		// Error is saved back as NeedLoad, so a failed level shows the download marker again.
		if ( state == ABLevelItemState.Error || state == ABLevelItemState.NeedLoad) {
			DataController.SaveLoadState(levelName,ABLevelItemState.NeedLoad);
			Download.SetActive (true);
		}else if (state == ABLevelItemState.NeedRelease) {
			Release.SetActive (true);
		}else if (state == ABLevelItemState.NeedUpdate) {
			Updating.SetActive (true);
		}
    }


    /// <summary>
    /// 每个Item被点击
    /// </summary>
    public void OnClickItem()
    {
		ABLevelItemState state = DataController.GetLoadState (levelName);
		// 场景是需要下载或者需要更新
		if (state == ABLevelItemState.NeedUpdate ||state == ABLevelItemState.NeedLoad) {
			string ch = RiseSdk.Instance.GetConfig(1);
			string suchannel = RiseSdk.Instance.GetConfig(10);
			// The referrer's utm_source is From_ followed by both config values joined by "_",
			// with "=" written as %3D. For example, Subpkg "x" with values "a" and "b" gives
			// x&referrer=utm_source%3DFrom_a_b.
			string param = LevelMenuController.instance.levels[levelIndex].Subpkg+"&referrer=utm_source%3DFrom_"+ch + "_" + suchannel;
			RiseSdk.Instance.GetApp(param);
		} else if (state == ABLevelItemState.NeedRelease) {
			RiseSdk.Instance.LaunchApp(LevelMenuController.instance.levels[levelIndex].Subpkg);
		}
    }
}
