using System.Collections.Generic;
using UnityEngine;
using UnityEngine.CrashLog;
using Xunit;

public class FlowTests : Scene
{
    [Fact]
    public void CrashDemoInitialisesReportingAndThrowsOnPress()
    {
        // Adding the demo hands its projectID to crash reporting, and CrashForMe throws an
        // Exception with that message.
        ThrowMeAnException demo = Add<ThrowMeAnException>("Demo", d => d.projectID = "project-7");
        Assert.Equal("project-7", CrashReporting.projectId);
        Assert.Equal("Button press exception", Assert.Throws<System.Exception>(() => demo.CrashForMe()).Message);
    }

    GameObject[] Pages()
    {
        Managers();
        GameObject[] pages = {
            Add<Page>("SplashImage", p => p.leave = Events("Left-Splash")).gameObject,
            Add<Page>("MainMenu", p => p.enter = Events("Entered-Menu")).gameObject,
            Add<Page>("LookHere").gameObject,
            Add<Page>("QuitGame", p => p.enter = Events("QuitGame")).gameObject };
        // pages holds SplashImage, MainMenu, LookHere and QuitGame at indices 0 to 3; one short
        // frame lets every page and PageControl run Start, after which only SplashImage is active.
        Add<PageControl>("PageControl");
        Run(0.05f);
        return pages;
    }

    [Fact]
    public void PagesSwitchOnPageEvents()
    {
        GameObject[] pages = Pages();
        Listen("Left-Splash", "Entered-Menu");
        Assert.Equal(new[] { true, false, false, false }, System.Array.ConvertAll(pages, p => p.activeSelf));
        // The held gem must be gone once the page changes to MainMenu.
        Hold("gem");

        // A switch fires the leaving page's leave event before the entering page's enter event.
        Send("Page-MainMenu");
        Assert.Equal(new[] { "Left-Splash", "Entered-Menu" }, heard);
        Assert.False(pages[0].activeSelf);
        Assert.True(pages[1].activeSelf);
        Assert.False(Held("gem"));
        Assert.False(OpenDiveSensor.autoFullscreen);

        // Entering LookHere turns OpenDive autofullscreen on; quit is requested once the QuitGame
        // event is sent.
        Send("Page-LookHere");
        Assert.True(OpenDiveSensor.autoFullscreen);
        Assert.False(Application.quitRequested);
        Send("QuitGame");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void EscapeQuitsFromMainMenuAndGoesBackFromOtherPages()
    {
        GameObject[] pages = Pages();
        Listen("LoadMainMenu");
        // A key press takes a frame to be read; on the splash page Escape does nothing.
        Input.PressKey(KeyCode.Escape);
        Run(0.05f);
        Assert.Empty(heard);
        Assert.True(pages[0].activeSelf);

        Send("Page-LookHere");
        // From LookHere, Escape sends LoadMainMenu.
        Input.PressKey(KeyCode.Escape);
        Run(0.05f);
        Assert.Equal(new[] { "LoadMainMenu" }, heard);

        Send("Page-MainMenu");
        // From MainMenu, Escape shows the QuitGame page, whose enter event quits.
        Input.PressKey(KeyCode.Escape);
        Run(0.05f);
        Assert.True(pages[3].activeSelf);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SplashFadesEachLogoThenFiresOnce()
    {
        Listen("Splash-Done");
        // The 512 × 256 logo is scaled to 720 wide and so 360 high, and its inset y of -180 is
        // minus half that height; by 1.1 s it has almost fully faded in.
        Texture[] logos = { new Texture2D(512, 256), new Texture2D(100, 100) };
        GameObject go = Obj("Splash");
        GUITexture gui = go.AddComponent<GUITexture>();
        go.AddComponent<SplashImage>(s => { s.logos = logos; s.finishEvent = Events("Splash-Done"); });
        Run(1.1f);
        Assert.Same(logos[0], gui.texture);
        Assert.Equal(720, gui.pixelInset.width);
        Assert.Equal(-180, gui.pixelInset.y);
        Assert.InRange(gui.color.a, 0.9f, 1f);
        // By 3.1 s the second logo shows and no event has fired; by 6.1 s Splash-Done has fired,
        // once.
        Run(2);
        Assert.Same(logos[1], gui.texture);
        Assert.Empty(heard);
        Run(3);
        Assert.Equal(new[] { "Splash-Done" }, heard);
    }

    [Fact]
    public void SplashWithoutLogosFiresAtOnce()
    {
        Listen("Splash-Done");
        // With no logos, the finish event fires within the first frame.
        Obj("Splash").AddComponent<SplashImage>(s => s.finishEvent = Events("Splash-Done"));
        Run(0.05f);
        Assert.Equal(new[] { "Splash-Done" }, heard);
    }

    static void Levels(List<string> built)
    {
        // Level indices follow this order: Entry 0, MainMenu 1, LookHere 2, Stage01 3. The builder
        // records each name it builds and makes a Level-name object.
        Application.levels.AddRange(new[] { "Entry", "MainMenu", "LookHere", "Stage01" });
        Application.levelBuilder = name => { built.Add(name); Obj("Level-" + name); };
    }

    [Fact]
    public void LoadLevelFadesLoadsByNameAndKeepsDontDestroyOnLoad()
    {
        var built = new List<string>();
        Levels(built);
        Listen("Loaded");
        UseVR.useVR = true;
        GameObject old = Obj("Old");
        GameObject loader = Obj("Loader");
        loader.AddComponent<DontDestroyOnLoad>();
        loader.AddComponent<LoadingScreen>();
        loader.AddComponent<VRModeManager>();
        loader.AddComponent<EventToLoadLevel>(e => { e.eventID = "Go"; e.levelName = "Stage01"; e.loadFinish = Events("Loaded"); });
        CanvasGroup canvas = loader.GetComponent<CanvasGroup>();

        // The canvas fades in first: about half alpha at 0.5 s, with nothing built. By 1.2 s
        // Stage01 is built, Old is destroyed, the DontDestroyOnLoad loader is kept, VR mode is on
        // from useVR and Loaded has fired. By 2.4 s the canvas has faded out.
        Send("Go");
        Run(0.5f);
        Assert.InRange(canvas.alpha, 0.4f, 0.6f);
        Assert.Empty(built);
        Run(0.7f);
        Assert.Equal(new[] { "Stage01" }, built);
        Assert.Equal("Stage01", Application.loadedLevelName);
        // A destroyed object compares equal to null, which is how Old's removal shows.
        Assert.True(old == null);
        Assert.True(loader != null);
        Assert.True(Cardboard.SDK.VRModeEnabled);
        Assert.Equal(new[] { "Loaded" }, heard);
        Run(1.2f);
        Assert.Equal(0, canvas.alpha);
    }

    [Fact]
    public void LoadLevelByIndexNextOrCurrentAdditiveOrNot()
    {
        var built = new List<string>();
        Levels(built);
        Listen("Loaded");
        GameObject loader = Obj("Loader");
        loader.AddComponent<DontDestroyOnLoad>();
        // Next loads loadedLevel + 1 additively. loadedLevel is still 0, so MainMenu is loaded,
        // and the additive load leaves Old in place.
        loader.AddComponent<EventToLoadLevel>(e => { e.eventID = "Next"; e.useLoadingScreen = false; e.nextLevel = e.additive = true; e.loadFinish = Events("Loaded"); });
        loader.AddComponent<EventToLoadLevel>(e => { e.eventID = "Again"; e.useLoadingScreen = false; e.loadFinish = Events("Loaded"); });
        GameObject old = Obj("Old");

        Send("Next");
        // The load lands after the second frame, not the first.
        Run(0.05f);
        Assert.Empty(heard);
        Run(0.05f);
        Assert.Equal(new[] { "MainMenu" }, built);
        Assert.True(old != null);
        Assert.Equal(new[] { "Loaded" }, heard);

        // Again reloads the current level. The additive load left loadedLevel at 0, so Entry is
        // built, and this load, not being additive, destroys Old but keeps the loader.
        Send("Again");
        Run(0.1f);
        Assert.Equal(new[] { "MainMenu", "Entry" }, built);
        Assert.True(old == null);
        Assert.True(loader != null);
        Assert.Equal(2, heard.Count);
    }

    [Fact]
    public void UseVREventSwitchesCamerasAndObjectsOnEnable()
    {
        Camera center = Add<Camera>("Center"), left = Add<Camera>("Left"), right = Add<Camera>("Right");
        GameObject withVR = Obj("WithVR"), withoutVR = Obj("WithoutVR");
        UseVR rig = Add<UseVR>("Rig", u => { u.camCenter = center; u.camLeft = left; u.camRight = right; u.withVR = new[] { withVR }; u.withoutVR = new[] { withoutVR }; });
        // Before any UseVR event, the VR objects and the left camera are off.
        Assert.False(withVR.activeSelf);
        Assert.False(left.enabled);

        // The UseVR event alone does not switch the rig; it applies the setting when it is
        // re-enabled, after which the eye cameras and the VR objects are on and the centre camera
        // and the non-VR objects are off.
        Send("UseVR");
        Assert.False(Cardboard.SDK.VRModeEnabled);
        rig.gameObject.SetActive(false);
        rig.gameObject.SetActive(true);
        Assert.True(Cardboard.SDK.VRModeEnabled);
        Assert.True(left.enabled && right.enabled && withVR.activeSelf);
        Assert.False(center.enabled || withoutVR.activeSelf);

        Add<EventToFullscreen>("Fullscreen", e => e.eventID = "Fullscreen");
        Send("Fullscreen");
        Assert.True(OpenDiveSensor.autoFullscreen);
        Send("Fullscreen", false);
        Assert.False(OpenDiveSensor.autoFullscreen);
    }

    [Fact]
    public void OpenURLPrefersTheInstalledAppAndSkipsAnEmptyUrl()
    {
        // Only Facebook's app is installed. The Facebook sender opens its app URL, Twitter falls
        // back to its web URL, and the sender with no m_url opens nothing, not even its app URL.
        // openedURLs keeps the order in which senders were added.
        AndroidJavaObject.installedPackages.Add("com.facebook.katana");
        Add<EventToOpenURL>("Facebook", e => { e.eventID = "Share"; e.m_url = "https://facebook.com/game"; e.m_appURL = "fb://page/7"; });
        Add<EventToOpenURL>("Twitter", e => { e.eventID = "Share"; e.m_url = "https://twitter.com/game"; e.m_appURL = "twitter://game"; });
        Add<EventToOpenURL>("Nothing", e => { e.eventID = "Share"; e.m_appURL = "fb://page/7"; });
        Send("Share");
        Assert.Equal(new[] { "fb://page/7", "https://twitter.com/game" }, Application.openedURLs);
    }

    [Fact]
    public void TextTableFeedsTextMappingAndLookHereCountdown()
    {
        Add<TextTable>("Texts", t => t.data = new[] {
            new TextTable.TextTableData { key = "title", text = "Gaze" },
            new TextTable.TextTableData { key = "goggle 3", text = "Look for $start second$ s" } });
        // An unknown key gives the empty string.
        Assert.Equal("", TextTable.GetText("missing"));
        GameObject sign = Obj("Sign");
        TextMesh mesh = sign.AddComponent<TextMesh>();
        // TextMapping fills either a TextMesh or a UI Text from the key.
        sign.AddComponent<TextMapping>(m => m.textKey = "title");
        GameObject label = Obj("Label");
        UnityEngine.UI.Text ui = label.AddComponent<UnityEngine.UI.Text>();
        label.AddComponent<TextMapping>(m => m.textKey = "title");
        Assert.Equal("Gaze", mesh.text);
        Assert.Equal("Gaze", ui.text);

        Listen("Looked");
        GameObject head = Obj("Head");
        TextMesh hint = Obj("Hint").AddComponent<TextMesh>();
        // The spot at (1, 0, 5) is about 11 degrees off the head's forward and counts as looked
        // at; the hint shows the countdown text with time 2 filled in.
        Obj("Spot", new Vector3(1, 0, 5)).AddComponent<LookHereControl>(l => { l.hintText = hint; l.headObj = head; l.time = 2; l.doEvent = Events("Looked"); });
        Run(0.05f);
        Assert.Equal("Look for 2 s", hint.text);
        Run(1.5f);
        // Looking away for one frame restarts the count: the 1.55 s looked before it is lost, and
        // then 1.5 s, both fall short of 2, and only the extra 0.6 s, about 2.1 s in all, fires
        // Looked.
        head.transform.rotation = Quaternion.Euler(0, 90, 0);
        Run(0.05f);
        head.transform.rotation = Quaternion.identity;
        Run(1.5f);
        Assert.Empty(heard);
        Run(0.6f);
        Assert.Equal(new[] { "Looked" }, heard);
    }
}
