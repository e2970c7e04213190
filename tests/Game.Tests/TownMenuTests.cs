using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;

// The town's menus, played with typed commands from the start: settings (volumes, subtitles, language, the gated
// links), the photo gallery, and the back key.
public class TownMenuTests
{
    static string Text(string path) => Program.Named(path).GetComponent<UILabel>().text;

    // After the intro, with the day's reward screen still open.
    static Play Town()
    {
        var play = new Play();
        play.Type("wait 9");
        return play;
    }

    [Fact]
    public void SettingsSaveTheVolumesAndSubtitlesShowWithVoiceOver()
    {
        using var play = Town();
        play.Type("tap SettingsMenuButton", "drag Bar_SoundVolumen by -100 0", "drag Bar_MusicVolumen by 100 0", "tap Subtitles");
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("SFXVolume", 1f), 2);
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("MusicVolume", 0.5f), 2);
        Assert.Equal(1, PlayerPrefs.GetInt("Subtitles"));

        SoundManager.Instance.PlayVO(Resources.Load<AudioClip>("Sound/VO/CAR_PV_INFO_002"));
        play.Type("wait 1");
        Assert.Contains("label \"Pick a pet to treat.\"", play.Type("show"));
        Assert.Empty(EngineHost.Exceptions);
    }

    // A wrong answer opens nothing; the right one opens the privacy page, from the settings' link and the policy's own.
    [Fact]
    public void ALinkOpensOnlyPastTheParentalGate()
    {
        using var play = Town();
        play.Type("tap SettingsMenuButton", "tap PrivacyLinkButton");
        StoreTests.Answer(play, false);
        Assert.Empty(Application.HostOpenedURLs);
        play.Type("tap PrivacyLinkButton");
        Assert.Contains("opened " + CalvirelURLs.PrivacyPolicy, StoreTests.Answer(play, true));

        play.Type("tap LegalButton", "tap PrivacyButton", "tap PrivacyPolicy/Text");
        StoreTests.Answer(play, true);
        Assert.Equal(2, Application.HostOpenedURLs.Count);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheLanguageSwitchRelabelsTheRewardScreenAndSettings()
    {
        using var play = Town();
        play.Type("tap SettingsMenuButton", "tap French");
        Assert.Equal("Jour 1", Text("Day1/DayLabel"));
        Assert.Equal("Réglages", Text("Options/Title"));
        Assert.Equal("French", PlayerPrefs.GetString("I2 Language"));
        play.Type("tap English");
        Assert.Equal("Day 1", Text("Day1/DayLabel"));
    }

    // In French with subtitles on, the career page's voice line shows its French subtitle, and the page its French title.
    [Fact]
    public void InFrenchTheCareerPagesVoiceLineShowsAFrenchSubtitle()
    {
        using var play = Town();
        play.Type("tap ClaimButton", "tap CloseButton", "tap SettingsMenuButton", "tap Subtitles", "tap French", "back", "tap PastryChef");
        string shown = play.Type("wait 1", "show");
        Assert.Contains("label \"Choisis une commande dans la liste pour commencer à cuisiner.\"", shown);
        Assert.Contains("label \"Pâtissier débutant\"", shown);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The town after the day's reward, with photos saved as the kitchen saves them (ScreenshotInterface).
    static Play TownWithPhotos(int photos)
    {
        var play = Town();
        play.Type("tap ClaimButton", "tap CloseButton");
        Singleton<GameSessionManager>.Instance.currentProduct = new Product { Customer = "Ann" };
        var shots = MenuManager.LoadMenu("ScreenshotInterface").GetComponent<ScreenshotInterface>();
        shots.textureBytesToSave = new byte[] { 1, 2, 3 };
        for (int i = 0; i < photos; i++) shots.SaveButtonPressed();
        Object.Destroy(shots.gameObject);
        return play;
    }

    // Four photos a page; one viewed and deleted.
    [Fact]
    public void TheGalleryListsPagesAndDeletesPhotos()
    {
        using var play = TownWithPhotos(5);
        play.Type("tap PhotoGalleryButton", "wait 1");
        Assert.Equal(4, GameObject.FindObjectsOfType<GalleryObject>().Length);
        Assert.Equal("1/2", Text("PageFrame/PageNumbers"));
        play.Type("tap NextButton", "wait 1");
        Assert.Equal("2/2", Text("PageFrame/PageNumbers"));
        Assert.Contains("label \"Ann\"", play.Type("tap PhotoPreview(Clone)", "show"));
        play.Type("tap DeleteButton", "tap YesButton", "wait 2");
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Pastry Screenshot5")));
        Assert.Equal(4, GalleryRollController.Instance.photoData.Count);
        Assert.DoesNotContain("Screenshot5", File.ReadAllText(Path.Combine(Application.persistentDataPath, "GalleryData.json")));
        play.Type("tap CloseButton", "wait 1");
        Assert.Null(GameObject.FindGameObjectWithTag("PopupGallery"));
        Assert.Empty(EngineHost.Exceptions);
    }

    // A photo saved to the device's gallery: its view fades out, and a tap where Delete was goes to what lies beneath
    // (the click blocker); opened again, it is deleted with its file and its entry.
    [Fact]
    public void APhotoSavedToTheDeviceIsThenDeleted()
    {
        using var play = TownWithPhotos(1);
        play.Type("tap PhotoGalleryButton", "wait 1", "tap PhotoPreview(Clone)", "wait 1", "tap SaveButton", "wait 6");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Gallery/MyImages/Pastry Screenshot1.png")));
        Assert.Contains("taken by UI Root/PopupClickBlocker", play.Type("tap DeleteButton"));
        play.Type("tap PhotoPreview(Clone)", "wait 1", "tap DeleteButton", "tap YesButton", "wait 2");
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Pastry Screenshot1")));
        Assert.Equal("{\"photoData\":[]}", File.ReadAllText(Path.Combine(Application.persistentDataPath, "GalleryData.json")));
        Assert.Empty(EngineHost.Exceptions);
    }

    // Offline, the career's download says so in the message popup; menus loaded in turn are removed in turn.
    [Fact]
    public void TheMessagePopupShowsOfflineAndMenusAreRemovedInTurn()
    {
        using var play = Town();
        play.Type("tap ClaimButton", "tap CloseButton");
        Application.internetReachability = NetworkReachability.NotReachable;
        play.Type("tap PetVet");
        Assert.Contains("Wi-fi", Text("MessagePopup/Label"));
        play.Type("tap OkButton");
        Assert.False(Program.Menu.GetComponentInChildren<PopupsHandler>().msgPopup.gameObject.activeSelf);

        int open = MenuManager.menusLoaded.Count;
        MenuManager.LoadMenu("Game_SettingsNew");
        MenuManager.LoadMenu(StringConstants.MenuNames.GalleryPopup, 0);
        MenuManager.RemoveCurrentMenu();
        MenuManager.RemoveCurrentMenu();
        play.Type("wait 0.1");
        Assert.Equal(open, MenuManager.menusLoaded.Count);
        Assert.Null(GameObject.FindGameObjectWithTag("PopupSettings"));
        Assert.Empty(EngineHost.Exceptions);
    }

    // Back closes the popup on top, else goes back a scene.
    [Fact]
    public void BackClosesTheTopPopupElseGoesToThePreviousScene()
    {
        using var play = Town();
        play.Type("tap ClaimButton", "tap CloseButton", "tap SettingsMenuButton", "tap PrivacyLinkButton");
        Assert.NotNull(GameObject.Find("ChildsLock(Clone)"));
        play.Type("back");
        Assert.Null(GameObject.Find("ChildsLock(Clone)"));
        Assert.NotNull(GameObject.FindGameObjectWithTag("PopupSettings"));
        play.Type("back");
        Assert.Null(GameObject.FindGameObjectWithTag("PopupSettings"));
        play.Type("tap PhotoGalleryButton");
        Assert.NotNull(GameObject.FindGameObjectWithTag("PopupGallery"));
        play.Type("back");
        Assert.Null(GameObject.FindGameObjectWithTag("PopupGallery"));

        play.Type("tap PastryChef", "wait 4", "tap PastryTaskItem(Clone)");
        Assert.NotNull(GameObject.FindGameObjectWithTag("PopupRecipe"));
        play.Type("back");
        Assert.Null(GameObject.FindGameObjectWithTag("PopupRecipe"));
        Assert.Equal(SceneNames.BakingJobSelect, EngineHost.ActiveScene);
        play.Type("back", "wait 2");
        Assert.Equal(SceneNames.TownScene, EngineHost.ActiveScene);

        play.Type("tap PetVet", "wait 3", "tap Strawberry(Clone)");
        Assert.True(DialogsManager.instance.isOpened());
        play.Type("back");
        Assert.False(DialogsManager.instance.isOpened());
        Assert.Equal(SceneNames.PetSelection, EngineHost.ActiveScene);
        play.Type("back", "wait 2");
        Assert.Equal(SceneNames.TownScene, EngineHost.ActiveScene);
        play.Type("back", "wait 1");                   // the first scene: nowhere to go back to
        Assert.Equal(new[] { "loading", SceneNames.TownScene }, EngineHost.SceneLoads.TakeLast(2));

        Assert.Empty(EngineHost.Exceptions);
    }
}
