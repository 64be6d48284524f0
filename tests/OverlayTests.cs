/*
 * Covers the overlay controllers and helpers: the lock-next-level and win screens, the mentor text
 * panel, gameplay options, video ads and the Vungle menu, UI scaling, the loading blackout,
 * platform-dependent buttons, pack items and the FPS counter. Make creates an object named after
 * the component type and lets a callback set fields before the object is activated. Click sends a
 * message and runs a frame, then returns the loaded scene name, so assertions read the destination
 * directly. ShowAd finds the VideoAd type in the game assembly by name and invokes its static
 * ShowAd with a callback.
 */
using System;
using CustomPromotion;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using Xunit;
using static SceneBuilder;

public class OverlayTests : GameTest
{
    static T Make<T>(Action<T> wire = null) where T : Component
    {
        T c = Create(typeof(T).Name).AddComponent<T>();
        // The callback runs while the object is still inactive, so the fields are in place before
        // it becomes active.
        wire?.Invoke(c);
        c.gameObject.SetActive(true);
        return c;
    }

    static string Click(Component c, string message)
    {
        c.gameObject.SendMessage(message);
        Engine.RunFrame();
        // Empty when no scene has been loaded.
        return Application.loadedLevelName;
    }

    static LockNextLevelMenuController LockMenu()
    {
        return Make<LockNextLevelMenuController>(m => Set(m, "mainText", Child<UILabel>("Text", m.gameObject)));
    }

    static void ShowAd(Action callback)
    {
        // Static method, so the target is null, and the callback is its one argument.
        typeof(GameManager).Assembly.GetType("VideoAd").GetMethod("ShowAd").Invoke(null, new object[] { callback });
    }

    [Fact]
    public void LockNextLevelAndWinGameLeadOn()
    {
        StartGame();
        LockNextLevelMenuController menu = LockMenu();
        // Before pack 1 is unlocked, the text is one message and Continue leads to BonusMenu.
        // After the unlock the text changes and Skip returns to SelectLevelMenu.
        Assert.StartsWith("Oh, it's you again", Get<UILabel>(menu, "mainText").text);
        Assert.Equal("BonusMenu", Click(menu, "OnContinueButtonClick"));
        Assert.Equal("MoreGamesMenu", Click(Make<WinGameMenuController>(), "OnExitButtonClick"));
        Packs.UnlockPack(1);
        menu = LockMenu();
        Assert.StartsWith("That was challenging", Get<UILabel>(menu, "mainText").text);
        Assert.Equal("SelectLevelMenu", Click(menu, "OnSkipButtonClick"));
        // Escape on the win screen goes to MoreGamesMenu, the same place as its Exit button.
        Make<WinGameMenuController>();
        Input.PressKey(KeyCode.Escape);
        Engine.RunFrame();
        Assert.Equal("MoreGamesMenu", Application.loadedLevelName);
    }

    [Fact]
    public void MentorPagesThroughItsText()
    {
        GameObject panel = Create("MentorPanel");
        // The static MentorController calls below reach this panel without being given it; the
        // panel carries the mentor panel tag.
        panel.tag = TagConstants.kMentorPanel;
        MentorController mentor = panel.AddComponent<MentorController>();
        UILabel text = Child<UILabel>("Text", panel);
        MentorContinueButton button = Child<MentorContinueButton>("Continue", panel);
        // The button's collider being enabled shows whether the mentor offers a way to go on.
        Collider collider = button.gameObject.AddComponent<Collider>();
        GameObject label = Child<MentorContinueLabel>("Tap", panel).gameObject;
        MentorLockScreen lockScreen = Child<MentorLockScreen>("Lock", panel);
        Set(mentor, "mentorTextLabel", text);
        Set(mentor, "continueButton", button);
        Set(mentor, "continueLabel", label.GetComponent<MentorContinueLabel>());
        Set(mentor, "lockScreen", lockScreen);
        // The start instruction has a single page, so after the first frame "Zero" is shown and
        // the continue controls are all off.
        Set(mentor, "ActivateMentorOnStart", true);
        Set(mentor, "StartMentorInstruction", "Zero");
        panel.SetActive(true);
        Engine.RunFrame();
        Assert.Equal("Zero", text.text);
        Assert.False(collider.enabled || label.activeSelf || lockScreen.IsActive);
        MentorController.HideGameMentor();
        Assert.False(panel.activeSelf);

        // "<tc>" splits the text into pages. With three pages the continue controls turn on, and
        // both the button and the lock screen advance one page. Reaching the last page turns the
        // controls off.
        MentorController.ShowGameMentor("One<tc>Two<tc>Three");
        Assert.True(panel.activeSelf);
        Assert.Equal("One", text.text);
        Assert.True(collider.enabled && label.activeSelf && lockScreen.IsActive);
        button.gameObject.SendMessage("OnClick");
        Assert.Equal("Two", text.text);
        lockScreen.gameObject.SendMessage("OnClick");
        Assert.Equal("Three", text.text);
        Assert.False(collider.enabled || label.activeSelf || lockScreen.IsActive);
        MentorController.HideGameMentor();
        Assert.False(panel.activeSelf);

        // The ShowMentor action and the ShowMessageAction use the same pages; an empty instruction
        // leaves the current text unchanged.
        new ShowMentor().Invoke();
        new ShowMessageAction { MessageText = "Four<tc>Five" }.Invoke();
        Assert.True(panel.activeSelf);
        Assert.Equal("Four", text.text);
        Assert.True(collider.enabled && label.activeSelf && lockScreen.IsActive);
        MentorController.ShowInstruction("");
        Assert.Equal("Four", text.text);
    }

    static GameplayOptionsMenuController Options(out UILabel music, out UILabel sound)
    {
        GameplayOptionsMenuController options = Create("OptionsMenu").AddComponent<GameplayOptionsMenuController>();
        music = Child<UILabel>("Music", options.gameObject);
        sound = Child<UILabel>("Sound", options.gameObject);
        // Each label controller holds the options menu; after a frame the labels show the current
        // mute state.
        Set(music.gameObject.AddComponent<GameplayMusicLabelController>(), "optMenuController", options);
        Set(sound.gameObject.AddComponent<GameplaySoundLabelController>(), "optMenuController", options);
        options.gameObject.SetActive(true);
        Engine.RunFrame();
        return options;
    }

    [Fact]
    public void OptionsToggleTheSoundsAndTheirLabels()
    {
        StartGame();
        GameplayOptionsMenuController options = Options(out UILabel music, out UILabel sound);
        Assert.Equal("Music On Sound FX On", music.text + " " + sound.text);
        // Each button flips its own sound, updates its label and sets the matching AudioManager
        // mute flag.
        options.gameObject.SendMessage("OnMusicButtonClick");
        Assert.Equal("Music Off Sound FX On", music.text + " " + sound.text);
        options.gameObject.SendMessage("OnSoundButtonClick");
        Assert.Equal("Music Off Sound FX Off", music.text + " " + sound.text);
        Assert.True(MonoSingleton<GameManager>.Instance.AudioManager.MuteMusic && MonoSingleton<GameManager>.Instance.AudioManager.MuteSFX);
    }

    [Fact]
    public void VideoAdMutesUntilTheInterstitialEndsAndVungleHasNoAd()
    {
        AudioManager audio = StartGame().AudioManager;
        int calls = 0;
        // ShowAd mutes the music and creates a "VideoAD" object. After three 20 ms frames the
        // music is back, the callback has run once and the object is gone.
        ShowAd(() => calls++);
        Assert.True(audio.MuteMusic);
        Assert.NotNull(GameObject.Find("VideoAD"));
        Engine.RunFrame(0.02f, 3);
        Assert.False(audio.MuteMusic);
        Assert.Equal(1, calls);
        Assert.Null(GameObject.Find("VideoAD"));

        VungleMenuController vungle = Make<VungleMenuController>();
        string events = "";
        vungle.OnAdClosedEvent = () => events += "closed ";
        vungle.OnAdUnavailableEvent = () => events += "unavailable ";
        // With no ad, each play reports "unavailable". After PromotionManager.Init switches to
        // Amazon, play reports "closed", and ShowAd runs its callback at once with no VideoAD
        // object.
        vungle.PlayVungleVideo();
        vungle.PlayVungleVideo();
        PromotionManager.Init(false, Settings.Platform.Amazon);
        vungle.PlayVungleVideo();
        ShowAd(() => calls++);
        PromotionManager.Init(false, Settings.Platform.Android);
        Assert.Equal("unavailable unavailable closed ", events);
        Assert.Equal(2, calls);
        Assert.Null(GameObject.Find("VideoAD"));
        // InitVungleAd sets the app ids again, first the Android id.
        Vungle.appIds = null;
        new VungleController().InitVungleAd();
        Assert.Equal("YOUR_VUNGLE_ANDROID_APP_ID", Vungle.appIds[0]);
    }

    [Fact]
    public void AdsKeepTheUsersMuteAndOptionsGoBack()
    {
        GameManager game = StartGame();
        int calls = 0;
        // A user mute survives the ad. With ads off, ShowAd calls back immediately without muting,
        // and later frames do not call again.
        game.AudioManager.MuteMusic = true;
        ShowAd(() => calls++);
        Engine.RunFrame(0.02f, 3);
        Assert.True(game.AudioManager.MuteMusic);
        game.AudioManager.MuteMusic = false;
        game.bIsAdsEnabled = false;
        ShowAd(() => calls++);
        Assert.Equal(2, calls);
        Assert.False(game.AudioManager.MuteMusic);
        Engine.RunFrame(0.02f, 3);
        Assert.Equal(2, calls);
        Assert.Null(GameObject.Find("VideoAD"));

        // As a panel of the in-game menu, options Back only hides the panel. Without an in-game
        // menu, Back loads StartMenu.
        InGameMenuController menu = Make<InGameMenuController>(m => m.menuPanels = new[] { Options(out _, out _).gameObject });
        Click(menu.menuPanels[0].GetComponent<GameplayOptionsMenuController>(), "OnBackButtonClick");
        Assert.False(menu.menuPanels[0].activeSelf);
        Assert.Equal("", Application.loadedLevelName);
        UnityEngine.Object.Destroy(menu.gameObject);
        Assert.Equal("StartMenu", Click(Options(out _, out _), "OnBackButtonClick"));
    }

    [Fact]
    public void ScreenHelpersScaleHideAndOpenPacks()
    {
        // At 1024×768 the proportion controller sets a UI height of 720 and UIController sets
        // 1024. On a 640×1136 screen UIController sets 1136, and that value stays after the screen
        // size changes back.
        Assert.Equal(720, Make<UIProportionController>(p => p.gameObject.AddComponent<UIRoot>()).GetComponent<UIRoot>().manualHeight);
        Assert.Equal(1024, Make<UIController>(p => p.gameObject.AddComponent<UIRoot>()).GetComponent<UIRoot>().manualHeight);
        Screen.width = 640;
        Screen.height = 1136;
        UIRoot tall = Make<UIController>(p => p.gameObject.AddComponent<UIRoot>()).GetComponent<UIRoot>();
        Screen.width = 1136;
        Screen.height = 640;
        Assert.Equal(640, Make<UIProportionController>(p => p.gameObject.AddComponent<UIRoot>()).GetComponent<UIRoot>().manualHeight);
        Screen.width = 1024;
        Screen.height = 768;
        Assert.Equal(1136, tall.manualHeight);

        Camera camera = Camera();
        Create("UI", camera.gameObject);
        // On its first frame the loading prefab moves under the camera and turns the blackout on.
        // Destroying it and running a frame turns the blackout off.
        GameObject loading = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(GameConstants.LoadingPrefabName, typeof(GameObject)));
        Engine.RunFrame();
        UISprite blackout = GameObject.Find("Blackout").GetComponent<UISprite>();
        Assert.True(blackout.enabled);
        Assert.Equal(camera.transform, loading.transform.parent);
        UnityEngine.Object.Destroy(loading);
        Engine.RunFrame();
        Assert.False(blackout.enabled);

        GameObject buttons = Create("Buttons");
        // The button left at its default type hides itself on Android, the platform set by the
        // base class, while the more-games button stays.
        GameObject bonus = Child<UIButtonPlatformChecker>("Bonus", buttons).gameObject;
        Child<UIButtonPlatformChecker>("More", buttons).currentButtonType = UIButtonPlatformChecker.UIButtonType.btn_MoreGames;
        buttons.SetActive(true);
        Assert.False(bonus.activeSelf);
        Assert.True(GameObject.Find("More") != null);

        StartGame();
        UIPackItemController pack = Make<UIPackItemController>(p =>
        {
            p.ribbonSprite = Child<UISprite>("Ribbon", p.gameObject);
            p.ribbonCloseCrossSprite = Child<UISprite>("Cross", p.gameObject);
            p.circleMaskSprite = Child<UISprite>("Mask", p.gameObject);
            p.PackIndex = 1;
        });
        // Each string is ribbon sprite, mask sprite, mask alpha and cross visibility. Pack 1
        // starts closed with alpha 0.1, open gives 0.4 and complete gives 1.
        Assert.Equal("ribbon_close circle_mask_open 0.1 True", Shows(pack));
        pack.SetItemState(true, false);
        Assert.Equal("ribbon_open circle_mask_open 0.4 False", Shows(pack));
        pack.SetItemState(true, true);
        Assert.Equal("ribbon_open circle_mask_complete 1 False", Shows(pack));
        // Clicking the locked pack loads nothing; once unlocked it opens SelectLevelMenu and
        // becomes the actual pack.
        Assert.Equal("", Click(pack, "OnClick"));
        Packs.UnlockPack(1);
        Assert.Equal("SelectLevelMenu", Click(pack, "OnClick"));
        Assert.Equal(1, Packs.ActualPackIndex);
    }

    static string Shows(UIPackItemController p)
    {
        return p.ribbonSprite.spriteName + " " + p.circleMaskSprite.spriteName + " " + p.circleMaskSprite.alpha + " " + p.ribbonCloseCrossSprite.enabled;
    }

    [Fact]
    public void FpsCalculatorShowsTheRateAfterOneInterval()
    {
        Make<FPSCalculator>();
        // After 0.4 s of 20 ms frames no rate is shown yet. Six more frames (0.52 s) show 50.0,
        // which is 1/0.02.
        Engine.RunFrame(0.02f, 20);
        Assert.Equal(" FPS", GUI.lastLabel);
        Engine.RunFrame(0.02f, 6);
        Assert.Equal("50.0 FPS", GUI.lastLabel);
        Assert.Equal(Color.green, GUI.color);
        // 50 ms frames give 20.0 in red and 250 ms frames give 4.0 in yellow, each being one over
        // the frame time.
        Engine.RunFrame(0.05f, 10);
        Assert.Equal("20.0 FPS", GUI.lastLabel);
        Assert.Equal(Color.red, GUI.color);
        Engine.RunFrame(0.25f, 2);
        Assert.Equal("4.0 FPS", GUI.lastLabel);
        Assert.Equal(Color.yellow, GUI.color);
    }
}
