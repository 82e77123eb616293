using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests : SceneTest
{
	private RiseSdk sdk = RiseSdk.Instance;
	private LevelMenuController menu;

	public LevelSelectTests ()
	{
		sdk.installedApps.Clear ();
		sdk.requests.Clear ();
		sdk.extraData = null;
		Directory.CreateDirectory (LevelMenuController.SD_card_ABPath);
	}

	// The example's device: desert seen first, harbor playable, canyon to release, forest to fetch (no picture), citynight to update.
	private void start ()
	{
		Program.device ();
		menu = Scenes.menu ();
		frames (3);
	}

	private LevelItem item (int index)
	{
		return Program.item (menu, index);
	}

	private RawImage img (int index)
	{
		return item (index).transform.Find ("img").GetComponent<RawImage> ();
	}

	private string shownName (int index)
	{
		Transform name = item (index).transform.Find ("Name");
		return name.gameObject.activeSelf ? name.GetComponent<Text> ().text : null;
	}

	[Fact]
	public void Lists_the_default_level_the_extra_scenes_with_their_badges_and_coming_soon ()
	{
		start ();
		Assert.Single (newAbCarMag.Instance.cars);
		Assert.Equal (new[] { "snow", "desert", "harbor", "canyon", "forest", "citynight", null }, Enumerable.Range (0, 7).Select (shownName));
		Assert.Equal (new[] { "-", "Download", "-", "Release", "Download", "Updating", "-" }, Enumerable.Range (0, 7).Select (i => Program.badge (item (i))));
		Texture[] pictures = new[] { 0, 1, 2, 3, 5 }.Select (i => img (i).texture).ToArray ();
		Assert.Same (menu.DefautTexLevel, pictures [0]);
		Assert.DoesNotContain (null, pictures);
		Assert.Equal (5, pictures.Distinct ().Count ());
		Assert.Null (img (4).texture);
		Assert.True (item (6).transform.Find ("Tips").gameObject.activeSelf);
		Assert.Same (menu.desaturatedLevelMaterial, img (6).material);
		Assert.Same (menu.DefautTexLevel, img (6).texture);
	}

	[Fact]
	public void Scrolling_reuses_items_for_later_levels_up_to_coming_soon ()
	{
		string scenes = string.Join (",", Enumerable.Range (0, 10).Select (i => {
			string picture = Path.Combine (Path.GetTempPath (), "racefever-scroll" + i);
			File.WriteAllBytes (picture, new byte[200 + i]);
			return "{\"SceneBg\":\"file:///" + picture + "\",\"SubPackage\":\"pkg\",\"SceneName\":\"scene" + i + "\",\"Subversion\":\"1\"}";
		}));
		sdk.extraData = "{\"scenes\":[" + scenes + "]}";
		menu = Scenes.menu ();
		frames (3);
		Texture first = img (1).texture;
		for (int x = 1; x <= 6; x++) {
			menu.LevelPanelList.localPosition = new Vector3 (-100f * x - 50f, 0f, 0f);
			frames (2);
		}
		Assert.Equal ("scene8", shownName (1));
		Assert.NotNull (img (1).texture);
		Assert.NotSame (first, img (1).texture);
		Assert.Equal ("Download", Program.badge (item (1)));
		Assert.True (item (3).transform.Find ("Tips").gameObject.activeSelf);
		Assert.Equal ("scene3", shownName (4));
		Assert.Equal ("scene7", shownName (0));

		for (int x = 5; x >= 0; x--) {
			menu.LevelPanelList.localPosition = new Vector3 (-100f * x, 0f, 0f);
			frames (2);
		}
		Assert.Equal ("snow", shownName (0));
		item (0).buttonLevelClicked ();
		Assert.Equal (ABLevelItemState.NeedLoad, DataController.GetLoadState ("scene7"));
		Assert.Equal ("snow", ApplicationController.selectedLevel);
	}

	[Fact]
	public void Clicking_a_playable_level_selects_it_and_shows_mode_select ()
	{
		start ();
		ApplicationController.selectedLevel = "";
		foreach (int notPlayable in new[] { 1, 3, 4, 5, 6 })
			item (notPlayable).buttonLevelClicked ();
		Assert.Equal ("", ApplicationController.selectedLevel);
		Assert.True (menu.containerGO.activeSelf);
		Assert.False (MenuSoundController.instance.pool [0].isPlaying);

		item (0).buttonLevelClicked ();
		Assert.Equal ("snow", ApplicationController.selectedLevel);
		Assert.False (ApplicationController.IsABLevel);
		Assert.False (menu.containerGO.activeSelf);
		Assert.True (ModeSelectController.instance.containerGO.activeSelf);
		Assert.Equal ("click", MenuSoundController.instance.pool [0].clip.name);
		item (2).buttonLevelClicked ();
		Assert.Equal ("harbor1", ApplicationController.selectedLevel);
		Assert.Equal ("harbor", ApplicationController.selectedLevelName);
		Assert.True (ApplicationController.IsABLevel);
	}

	[Fact]
	public void Badge_clicks_fetch_or_update_through_the_store_and_release_by_launching ()
	{
		start ();
		foreach (int i in new[] { 1, 2, 3, 5 })
			item (i).OnClickItem ();
		Assert.Equal (new[] { "GetApp com.racefever.scene.desert&referrer=utm_source%3DFrom_menu_levelselect", "LaunchApp com.racefever.scene.canyon",
			"GetApp com.racefever.scene.citynight&referrer=utm_source%3DFrom_menu_levelselect" }, sdk.requests);
	}

	[Fact]
	public void Display_and_back_switch_between_level_select_and_garage ()
	{
		start ();
		menu.hide ();
		menu.display ();
		Assert.True (menu.containerGO.activeSelf && SharedMenusController.instance.signInActive && SharedMenusController.instance.centerBGGO.activeSelf);
		Assert.Equal (MenuState.LEVELSELECT, MenuController.menuState);
		menu.buttonBackClicked ();
		Assert.False (menu.containerGO.activeSelf || SharedMenusController.instance.centerBGGO.activeSelf);
		Assert.True (GarageController.instance.containerGO.activeSelf);
	}

	[Fact]
	public void Look_ups_find_levels_urls_bundles_and_installed_packages ()
	{
		start ();
		Assert.Same (menu.levels [3], menu.levelFromID ("canyon"));
		Assert.Null (menu.levelFromID ("moon"));
		Assert.Equal ("http://web.racing-content.example/bundle/scene/snow.unity3D", menu.levelDownloadUrl ("snow"));
		Assert.True (LevelMenuController.IsSenceResExit ("Harbor1") && LevelMenuController.IsOpenednotherApp ("harbor1"));
		Assert.False (LevelMenuController.IsOpenednotherApp ("canyon1"));
		Assert.True (LevelMenuController.IsDownloadotherApp ("com.racefever.scene.canyon"));
		Assert.False (LevelMenuController.IsDownloadotherApp ("com.racefever.scene.forest"));
	}

	[Theory]
	[InlineData (null, "1", false, false, ABLevelItemState.Error, ABLevelItemState.Error, "1")]	// first seen: keeps the version
	[InlineData ("1", "1", false, true, ABLevelItemState.Error, ABLevelItemState.CanPlay, "1")]
	[InlineData ("1", "1", true, false, ABLevelItemState.Error, ABLevelItemState.NeedRelease, "1")]
	[InlineData ("1", "1", false, false, ABLevelItemState.Error, ABLevelItemState.NeedLoad, "1")]
	[InlineData ("1", "1", false, false, ABLevelItemState.Downloading, ABLevelItemState.Downloading, "1")]
	[InlineData ("1", "2", false, false, ABLevelItemState.CanPlay, ABLevelItemState.NeedUpdate, "1")]
	[InlineData ("1", "2", false, true, ABLevelItemState.NeedUpdate, ABLevelItemState.CanPlay, "2")]
	[InlineData ("1", "2", true, false, ABLevelItemState.CanPlay, ABLevelItemState.NeedRelease, "1")]	// the store's package is the kept version
	public void Scene_state_follows_the_kept_version_the_package_and_the_bundle (string kept, string server, bool installed, bool extracted, ABLevelItemState before, ABLevelItemState after, string keptAfter)
	{
		menu = Scenes.menu ();
		if (kept != null)
			DataController.SaveLoadSceneVersion ("rules", kept);
		DataController.SaveLoadState ("rules", before);
		if (installed)
			sdk.installedApps.Add ("pkg.rules");
		sdk.configs ["pkg.rules/9"] = kept;
		string bundle = LevelMenuController.SD_card_ABPath + "rules" + server;
		if (extracted)
			File.WriteAllText (bundle, "bundle");
		menu.ParseAB_SceneJsonData ("{\"scenes\":[{\"SceneBg\":\"\",\"SubPackage\":\"pkg.rules\",\"SceneName\":\"rules\",\"Subversion\":\"" + server + "\"}]}");
		File.Delete (bundle);
		Assert.Equal (after, DataController.GetLoadState ("rules"));
		Assert.Equal (keptAfter, DataController.GetLoadSceneVersion ("rules"));
	}
}
