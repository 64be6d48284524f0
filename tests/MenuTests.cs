/*
 * Tests the walkthroughs, watch-video, help and rate menus, both as standalone scenes and as
 * panels of the in-game menu. The constructor starts the game and builds a hidden alert under a UI
 * root. The helpers wire that alert into the controllers, which show it when the network is
 * unreachable. Walkthroughs builds a menu of four cards and stores them in the cards field, which
 * Card reads back. Tests observe their effects through the pending scene name, the opened URL
 * list, the music mute flag and lastTransition entries, which Way reads or presets.
 */
using System.Linq;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using Xunit;
using static SceneBuilder;

public class MenuTests : GameTest
{
    /// <summary>
    /// Game manager from the constructor's StartGame; xUnit creates a new test class instance, and
    /// so a fresh start, for each test.
    /// </summary>
    GameManager gm;
    AlertUIController alert;
    /// <summary>
    /// Filled by Walkthroughs: entries 0 to 2 are the page tiles and entry 3 is the extra card.
    /// </summary>
    GameObject[] cards = new GameObject[4];

    public MenuTests()
    {
        gm = StartGame();
        GameObject ui = Create("UI Root");
        alert = Child<AlertUIController>("Alert", ui);
        // The alert's private sprite and label fields get child objects so the alert has something
        // to write into when shown.
        Set(alert, "signMask", Child<UISprite>("Sign", alert.gameObject));
        foreach (string f in new[] { "resultCaption", "resultText", "processText" })
            Set(alert, f, Child<UILabel>(f, alert.gameObject));
        // The root is active while the alert itself is hidden, so the alert's activeSelf tells
        // whether a menu opened it.
        ui.SetActive(true);
        alert.gameObject.SetActive(false);
    }

    bool Music { get { return !gm.AudioManager.MuteMusic; } }
    /// <summary>
    /// Scene a menu has asked to load, read without running a frame; null when nothing was
    /// requested.
    /// </summary>
    static string Pending { get { return Engine.PendingLevel; } }
    static string[] Urls { get { return Application.openedURLs.ToArray(); } }

    /// <summary>
    /// With a value, the lastTransition entry is overwritten first, which presets where a menu goes
    /// next; the current entry is always returned.
    /// </summary>
    string Way(TransitionMenuType type, string value = null)
    {
        if (value != null)
            gm.lastTransition[type] = value;
        return gm.lastTransition[type];
    }

    /// <summary>A menu: a scene's root (shown later), or a panel of the in-game menu.</summary>
    static T Menu<T>(string name, GameObject panelOf = null) where T : Component
    {
        return Create(name, panelOf).AddComponent<T>();
    }

    static T Show<T>(T screen) where T : Component
    {
        // Activated and returned, so the result can be stored in one expression.
        screen.gameObject.SetActive(true);
        return screen;
    }

    /// <summary>The in-game menu over the level: its children are its panels, hidden.</summary>
    static InGameMenuController InGame(GameObject root, GameObject rateMe = null)
    {
        InGameMenuController menu = root.AddComponent<InGameMenuController>();
        // Every child of the root becomes a panel, in child order, and all of them start hidden.
        menu.menuPanels = Enumerable.Range(0, root.transform.childCount).Select(i => root.transform.GetChild(i).gameObject).ToArray();
        foreach (GameObject panel in menu.menuPanels)
            panel.SetActive(false);
        // May stay null when a test needs no rate-me panel.
        menu.rateMePanel = rateMe;
        root.SetActive(true);
        return menu;
    }

    WalkthroughsMenuController Walkthroughs(GameObject panelOf = null)
    {
        var menu = Menu<WalkthroughsMenuController>("WalkthroughsMenu", panelOf);
        // Each card is given a click controller that holds the shared alert, plus every sprite and
        // label the controller writes.
        var prefabs = menu.walkUIController = Child<WalkthroughsPrefabsController>("Cards", menu.gameObject);
        for (int i = 0; i < 4; i++)
        {
            var ui = Child<WalkthroughsUIController>("Card" + i, prefabs.gameObject);
            Set(ui.gameObject.AddComponent<WalkthroughsUIClickController>(), "alert", alert);
            ui.maskSprite = Child<UISprite>("Mask", ui.gameObject);
            ui.maskSignSprite = Child<UISprite>("Sign", ui.gameObject);
            ui.additionalSign = Child<UISprite>("Extra", ui.gameObject);
            ui.levelImage = Child<UISprite>("Image", ui.gameObject);
            ui.ribbon = Child<UISprite>("Ribbon", ui.gameObject);
            ui.caption = Child<UILabel>("Caption", ui.gameObject);
            cards[i] = ui.gameObject;
        }
        // The first three cards form the page and the fourth is the extra card.
        Set(prefabs, "prefabLevelList", cards.Take(3).ToArray());
        Set(prefabs, "additionalLevelPrefab", cards[3]);
        menu.leftButton = Create("Left", menu.gameObject);
        menu.rightButton = Create("Right", menu.gameObject);
        return menu;
    }

    string Card(int i)
    {
        var ui = cards[i].GetComponent<WalkthroughsUIController>();
        // Cuts the first 13 characters, the "walkthroughs_" prefix, so walkthroughs_OpenFree reads
        // as "OpenFree".
        return ui.caption.text + " " + ui.GetWalkthroughsState().ToString().Substring(13);
    }

    [Fact]
    public void WalkthroughsShowPageAndLeave()
    {
        // With Level 3 complete the page opens at levels 3 to 5, with Level 5 locked.
        Packs.GetFullLevelList()[2].CurrentLevelState = LevelState.Level_Complete;
        var menu = Show(Walkthroughs());
        Engine.RunFrame();
        Assert.Equal("Level 3 Complete", Card(0));
        Assert.Equal("Level 5 Lock", Card(2));
        menu.OnLeftButtonClick();
        Assert.Equal("Level 2 Close", Card(0));
        Assert.True(menu.leftButton.activeSelf && menu.rightButton.activeSelf);

        // After one left click the page is levels 2 to 4. The closed Level 2 card loads nothing,
        // while the completed Level 3 card selects video index 2 and heads to WatchVideoMenu.
        cards[0].SendMessage("OnClick");
        Assert.Null(Pending);
        cards[1].SendMessage("OnClick");
        Assert.Equal(2, gm.CurrentVideoIndex);
        Assert.Equal("WalkthroughsMenu", Way(TransitionMenuType.transition_WatchVideo));
        Assert.Equal("WatchVideoMenu", Pending);
        // Offline, the Level 4 card only shows the alert; forced to OpenFree, the same card asks
        // for BonusMenu.
        Application.internetReachability = NetworkReachability.NotReachable;
        cards[2].SendMessage("OnClick");
        Assert.True(alert.gameObject.activeSelf);
        cards[2].GetComponent<WalkthroughsUIController>().SetWalkthroughsState(UIWalkthroughsState.walkthroughs_OpenFree);
        cards[2].SendMessage("OnClick");
        Assert.Equal("BonusMenu", Pending);

        menu.OnMoreGamesClick();
        Assert.Equal("MoreGamesMenu", Pending);
        Assert.Equal("WalkthroughsMenu", Way(TransitionMenuType.transition_MoreGamesAndroid));
        gm.CurrentVideoIndex = 3;
        menu.OnBonusMenuClick();
        Assert.Equal("BonusMenu", Pending);
        gm.CurrentVideoIndex = 3;
        // Escape clears the video index to -1 and loads StartMenu on the next frame.
        Input.PressKey(KeyCode.Escape);
        Engine.RunFrame();
        Assert.Equal(-1, gm.CurrentVideoIndex);
        Assert.Equal("StartMenu", Application.loadedLevelName);
    }

    [Fact]
    public void WatchingAWalkthroughTriesTheAdsThenOpensIt()
    {
        gm.CurrentVideoIndex = 3;
        Way(TransitionMenuType.transition_WatchVideo, "HelpMenu");
        var video = Menu<WatchVideoController>("WatchVideoMenu");
        Set(video, "vungleController", video.gameObject.AddComponent<VungleMenuController>());
        // Showing the menu mutes the music before any frame runs; the video URL for index 3 is
        // opened on the first frame.
        Show(video);
        Assert.False(Music);
        Assert.Empty(Urls);
        Engine.RunFrame();
        Assert.Equal(new[] { GameConstants.kYouTubePrefix + GameConstants.kVideoURL[3] }, Urls);
        // Resuming the app restores the music, and the next frame loads the preset HelpMenu
        // target.
        Engine.Broadcast("OnApplicationPause", false);
        Assert.True(Music);
        Engine.RunFrame();
        Assert.Equal("HelpMenu", Application.loadedLevelName);
    }

    [Fact]
    public void HelpWatchesTheActualLevelOrComesBackLater()
    {
        // Pack 1 level 1 is full-list index 3, since pack 0 holds two levels (2 + 1 = 3). Later
        // then clears the index and loads "Level4".
        Packs.ActualPackIndex = 1;
        Packs.ActualLevelIndex = 1;
        var help = Show(Menu<HelpMenuController>("HelpMenu"));
        Set(help, "alert", alert);
        help.OnWatchButtonClick();
        Assert.Equal(3, gm.CurrentVideoIndex);
        Assert.Equal("HelpMenu", Way(TransitionMenuType.transition_WatchVideo));
        Assert.Equal("WatchVideoMenu", Pending);
        help.OnLaterButtonClick();
        Assert.Equal(-1, gm.CurrentVideoIndex);
        Assert.Equal("Level4", Pending);

        // With an in-game menu present, Watch shows its WatchVideoMenu panel instead of loading a
        // scene, and Later hides it again.
        GameObject root = Create("InGameMenu");
        GameObject video = Create("WatchVideoMenu", root);
        InGame(root);
        help.OnWatchButtonClick();
        Assert.True(video.activeSelf);
        help.OnLaterButtonClick();
        Assert.False(video.activeSelf);
        // Offline, Watch shows the alert and keeps the video panel hidden.
        Application.internetReachability = NetworkReachability.NotReachable;
        help.OnWatchButtonClick();
        Assert.True(alert.gameObject.activeSelf);
        Assert.False(video.activeSelf);
    }

    [Fact]
    public void RateOpensTheStoreAndSkipGoesToTheTarget()
    {
        var rate = Show(Menu<RateMenuController>("RateMenu"));
        // Rating opens one store URL, mutes the music and sets WasRate; regaining focus brings the
        // music back.
        rate.OnRateButtonClick();
        Assert.False(Music);
        Assert.Contains("play.google.com", Urls.Single());
        Assert.True(UIGamePlayPanelControllerWithRate.WasRate);
        Engine.Broadcast("OnApplicationFocus", true);
        Assert.True(Music);

        // Skip loads the scene named by the rate entry. Inside the in-game menu it shows the panel
        // of that name instead.
        Way(TransitionMenuType.transition_Rate, "SelectLevelMenu");
        rate.OnSkipButtonClick();
        Assert.Equal("SelectLevelMenu", Pending);
        GameObject root = Create("InGameMenu");
        GameObject help = Create("HelpMenu", root);
        GameObject rateMe = new GameObject("RateMe");
        InGame(root, rateMe);
        Way(TransitionMenuType.transition_Rate, "HelpMenu");
        rate.OnSkipButtonClick();
        Assert.True(help.activeSelf);
        // The close action leaves the help panel hidden and shows the rate-me panel;
        // "RateMeInScene" hides the rate-me panel again.
        Way(TransitionMenuType.transition_Rate, GameConstants.RateMeCloseAction);
        rate.OnSkipButtonClick();
        Assert.False(help.activeSelf);
        Assert.True(rateMe.activeSelf);
        Way(TransitionMenuType.transition_Rate, "RateMeInScene");
        rate.OnSkipButtonClick();
        Assert.False(rateMe.activeSelf);
    }

    [Fact]
    public void BackFromAVideoTheInGameWalkthroughsCenterIt()
    {
        // With ads off and Level 8 complete, the in-game walkthroughs open on the last page,
        // levels 6 to 8, with no right button.
        gm.bIsAdsEnabled = false;
        Packs.GetFullLevelList()[7].CurrentLevelState = LevelState.Level_Complete;
        GameObject root = Create("InGameMenu");
        var menu = Walkthroughs(root);
        var video = Menu<WatchVideoController>("WatchVideoMenu", root);
        InGame(root).MakeTransition("WalkthroughsMenu");
        Engine.RunFrame();
        Assert.Equal("Level 6 Lock", Card(0));
        Assert.False(menu.rightButton.activeSelf);

        // The Level 6 card switches the menu to the video panel and opens the URL for video index
        // 5.
        cards[0].SendMessage("OnClick");
        Assert.True(video.gameObject.activeSelf && !menu.gameObject.activeSelf);
        Assert.Equal(GameConstants.kYouTubePrefix + GameConstants.kVideoURL[5], Urls.Single());
        Assert.False(Music);
        // Pausing and then regaining focus brings the walkthroughs panel back and restores the
        // music. The page now starts at Level 5, so Level 6 sits in the middle card.
        Engine.Broadcast("OnApplicationPause", true);
        Engine.Broadcast("OnApplicationFocus", true);
        Assert.True(menu.gameObject.activeSelf && !video.gameObject.activeSelf);
        Assert.True(Music);
        Assert.Equal("Level 5 Lock", Card(0));
        Assert.True(menu.leftButton.activeSelf && menu.rightButton.activeSelf);
    }

    [Fact]
    public void MusicOffStaysOffThroughRateAndVideoOnOtherBranches()
    {
        gm.AudioManager.MuteMusic = true;
        // On this platform the rate URL uses that store's own scheme; resuming afterwards keeps
        // the user's music mute.
        GameConstants.CurrentPlatform = CustomPromotion.Settings.Platform.Amazon;
        var rate = Show(Menu<RateMenuController>("RateMenu"));
        Set(rate, "alert", alert);
        rate.OnRateButtonClick();
        Assert.StartsWith("amzn://", Urls.Single());
        Engine.Broadcast("OnApplicationPause", false);
        Assert.False(Music);
        // Offline, rating shows the alert and opens no second URL.
        Application.internetReachability = NetworkReachability.NotReachable;
        rate.OnRateButtonClick();
        Assert.True(alert.gameObject.activeSelf);
        Assert.Single(Urls);

        gm.CurrentVideoIndex = 0;
        // The video URL is not opened when the menu is shown, only on the next frame.
        Show(Menu<WatchVideoController>("WatchVideoMenu"));
        Assert.Single(Urls);
        Engine.RunFrame();
        Assert.Equal(GameConstants.kYouTubePrefix + GameConstants.kVideoURL[0], Urls[1]);
        // Focus does not unmute music the user turned off. This test sets no watch-video entry,
        // and the next frame loads StartMenu.
        Engine.Broadcast("OnApplicationFocus", true);
        Assert.False(Music);
        Engine.RunFrame();
        Assert.Equal("StartMenu", Application.loadedLevelName);
    }
}
