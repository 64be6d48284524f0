/*
 * Exercises game start, the start and level-select menus, level tiles, saving on pause and pack
 * unlocking. Each test builds its scene with SceneBuilder helpers and advances the engine with
 * Engine.RunFrame, then checks scene names, pack state or UI fields. Every test first calls
 * StartGame, so the GameManager and PackConfigManager singletons read their data from the fresh
 * data folder the base class sets up. The helpers turn UI state into compact strings. States joins
 * every level's state across all packs, and Shown joins each visible tile with markers for the
 * active page buttons, so one assertion checks a whole page.
 */
using System.IO;
using System.Linq;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using Xunit;
using static SceneBuilder;

public class GameStateTests : GameTest
{
    /// <summary>
    /// Looks the singleton up on every access, so after Engine.Clear and a new StartGame it gives
    /// whatever instance MonoSingleton holds at that moment.
    /// </summary>
    static GameManager GM { get { return MonoSingleton<GameManager>.Instance; } }

    static AudioSource[] Sources()
    {
        // All AudioSource components on the object named "AudioManager"; the tests check the first
        // one as the looping music source.
        return GameObject.Find("AudioManager").GetComponents<AudioSource>();
    }

    static void Click(Component c, string message, string scene)
    {
        // Sends the message, runs one frame so any requested scene load takes effect, then asserts
        // which scene is loaded.
        c.gameObject.SendMessage(message);
        Engine.RunFrame();
        Assert.Equal(scene, Application.loadedLevelName);
    }

    static string States()
    {
        // One state name per level of the full list in order; the unlock test shows eight levels,
        // so the string has eight words.
        return string.Join(" ", Packs.GetFullLevelList().Select(l => l.CurrentLevelState));
    }

    static GameObject[] Slots(SelectLevelMenuController menu)
    {
        // Reads the private tile array of the menu's level UI controller; its three entries are
        // the tiles of the current page.
        return Get<GameObject[]>(menu.levelUIController, "prefabLevelList");
    }

    static string Shown(SelectLevelMenuController menu)
    {
        // Each tile gives caption, state, ribbon sprite and x position, e.g. "Level 4
        // level_Complete ribbon_green -250"; tiles are joined with "|", then " <" or " >" is added
        // for each active page button.
        return string.Join("|", Slots(menu).Select(t => t.GetComponent<LevelUIController>()).Select(u =>
            u.caption.text + " " + u.GetLevelState() + " " + u.ribbon.spriteName + " " + u.transform.localPosition.x))
            + (menu.leftButton.activeSelf ? " <" : "") + (menu.rightButton.activeSelf ? " >" : "");
    }

    static SelectLevelMenuController LevelMenu(bool animated = false)
    {
        SelectLevelMenuController menu = SelectLevelMenu();
        // With animation off, a page click moves the tiles at once, so assertions can follow a
        // click without running frames.
        Set(menu.levelUIController, "useAnimation", animated);
        // One frame lets the menu lay out its tiles before the caller reads them.
        Engine.RunFrame();
        return menu;
    }

    [Fact]
    public void GameStartReadsDataStartsMusicAndAsksForBanner()
    {
        StartGame();
        // Starting the game leaves both the pack configuration and the game data file in the data
        // folder.
        Assert.True(File.Exists(GameConstants.PathPackConfig) && File.Exists(GameConstants.PathGameDataInformation));
        Assert.Equal("Bonus Pack 2", Packs.GetPackByIndex(2).PackName);
        Assert.True(Sources()[0].isPlaying && Sources()[0].loop && Sources()[0].clip.name == "loop1" && !Sources()[0].mute);
        // No banner after four one-second frames, but one after the fifth, so the banner comes
        // only once more than four seconds have passed.
        Engine.RunFrame(1f, 4);
        Assert.False(MoPub.bannerShowing);
        Engine.RunFrame(1f);
        Assert.True(MoPub.bannerShowing);
        // The ad SDK is given the two platform app ids and an empty third entry during start.
        Assert.Equal(new[] { "YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID", "" }, Vungle.appIds);

        // Ads removed: no banner.
        Engine.Clear();
        // The banner flag is static and survives Engine.Clear, so it is reset before the second
        // start.
        MoPub.bannerShowing = false;
        // Turns every stored True into False, so the ads setting read back on the next start is
        // off; six seconds later there is still no banner.
        File.WriteAllText(GameConstants.PathGameDataInformation, File.ReadAllText(GameConstants.PathGameDataInformation).Replace("True", "False"));
        StartGame();
        Engine.RunFrame(1f, 6);
        Assert.False(MoPub.bannerShowing);
    }

    [Fact]
    public void StartMenuLeadsToItsScenesAndBackKeyQuits()
    {
        StartMenuController menu = StartMenu();
        StartGame();
        // No pack is chosen before Play; with pack 1 unlocked, Play makes pack 1 the actual pack
        // and opens SelectLevelMenu.
        Assert.Equal(-1, Packs.ActualPackIndex);
        Packs.UnlockPack(1);
        Click(menu, "OnPlayButtonClick", "SelectLevelMenu");
        Assert.Equal(1, Packs.ActualPackIndex);

        foreach (string button in new[] { "Bonus", "MoreGames", "Options" })
        {
            menu = StartMenu();
            Engine.RunFrame();
            // Both entries are preset to "X", so the assertion shows which entry each click
            // overwrote with "StartMenu": Bonus sets the bonus entry, MoreGames sets the
            // more-games entry, and Options sets neither.
            GM.lastTransition[TransitionMenuType.transition_Bonus] = GM.lastTransition[TransitionMenuType.transition_MoreGamesAndroid] = "X";
            Click(menu, "On" + button + "ButtonClick", button + "Menu");
            Assert.Equal(button == "Options" ? "X X" : button == "Bonus" ? "StartMenu X" : "X StartMenu",
                GM.lastTransition[TransitionMenuType.transition_Bonus] + " " + GM.lastTransition[TransitionMenuType.transition_MoreGamesAndroid]);
        }

        StartMenu();
        // Escape does not quit on a Windows player but does on Android.
        Application.platform = RuntimePlatform.WindowsPlayer;
        Input.PressKey(KeyCode.Escape);
        Engine.RunFrame();
        Assert.False(Application.quitRequested);
        Application.platform = RuntimePlatform.Android;
        Input.PressKey(KeyCode.Escape);
        Engine.RunFrame();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void LevelSelectShowsTilesPagesAndLeaves()
    {
        StartGame();
        // Completing levels 1 to 4 makes the page open at Level 4, with both page buttons active.
        for (int i = 0; i < 4; i++)
            Packs.GetFullLevelList()[i].CurrentLevelState = LevelState.Level_Complete;
        SelectLevelMenuController menu = LevelMenu();
        Assert.Equal("Level 4 level_Complete ribbon_green -250|Level 5 level_Lock ribbon_gray 0|Level 6 level_Lock ribbon_gray 250 < >", Shown(menu));
        Assert.Equal("Level5", Slots(menu)[1].GetComponent<LevelUIController>().levelImage.spriteName);
        // Three right clicks move only two steps: with eight levels and three tiles per page the
        // last page starts at Level 6, and the right button hides there.
        menu.gameObject.SendMessage("OnRightButtonClick");
        menu.gameObject.SendMessage("OnRightButtonClick");
        menu.gameObject.SendMessage("OnRightButtonClick");
        Assert.Equal("Level 6 level_Lock ribbon_gray -250|Level 7 level_Lock ribbon_gray 0|Level 8 level_Lock ribbon_gray 250 <", Shown(menu));

        // With animation on, one left click followed by 0.25 s moves the first tile from -250 to
        // -125, half of one 250-unit step.
        menu = LevelMenu(true);
        GameObject first = Slots(menu)[0];
        menu.gameObject.SendMessage("OnLeftButtonClick");
        Engine.RunFrame(0.25f);
        Assert.Equal(-125, first.transform.localPosition.x);
        // The second click comes while the first move is still running; after another 0.25 s the
        // page shows levels 3 to 5, one step from Level 4, not two.
        menu.gameObject.SendMessage("OnLeftButtonClick");
        Engine.RunFrame(0.25f);
        Assert.Equal("Level 3 level_Complete ribbon_green -250|Level 4 level_Complete ribbon_green 0|Level 5 level_Lock ribbon_gray 250 < >", Shown(menu));
        menu.gameObject.SendMessage("OnRightButtonClick");
        Engine.RunFrame(0.25f, 2);
        Assert.Equal("Level 4 level_Complete ribbon_green -250|Level 5 level_Lock ribbon_gray 0|Level 6 level_Lock ribbon_gray 250 < >", Shown(menu));

        // Leaving for the bonus or more-games menu records SelectLevelMenu as the place to return
        // to; Back goes to StartMenu.
        Click(menu, "OnBonusMenuClick", "BonusMenu");
        Assert.Equal("SelectLevelMenu", GM.lastTransition[TransitionMenuType.transition_Bonus]);
        Click(LevelMenu(), "OnMoreGamesButtonClick", "MoreGamesMenu");
        Assert.Equal("SelectLevelMenu", GM.lastTransition[TransitionMenuType.transition_MoreGamesAndroid]);
        Click(LevelMenu(), "OnBackButtonClick", "StartMenu");
    }

    [Fact]
    public void LevelSelectStartsAtForcedIndexClampedOrAtFirstLevel()
    {
        StartGame();
        // Fresh progress shows Level 1 open, Level 2 closed and Level 3 locked, with no left
        // button on the first page.
        Assert.Equal("Level 1 level_Open ribbon_blue -250|Level 2 level_Close ribbon_gray 0|Level 3 level_Lock ribbon_gray 250 >", Shown(LevelMenu()));
        // A forced start index of 7 is clamped to the last page start, Level 6, and the forced
        // index is reset to -1 once used.
        GM.forcedUIStartLevelIndex = 7;
        Assert.StartsWith("Level 6 ", Shown(LevelMenu()));
        Assert.Equal(-1, GM.forcedUIStartLevelIndex);
    }

    [Fact]
    public void LevelTileLoadsBonusNothingOrItsLevel()
    {
        StartGame();
        SelectLevelMenuController menu = LevelMenu();
        // The closed Level 2 tile loads nothing, while the locked Level 3 tile sends the player to
        // BonusMenu.
        Slots(menu)[1].SendMessage("OnClick");
        Engine.RunFrame();
        Assert.Equal("", Application.loadedLevelName);
        Click(Slots(menu)[2].transform, "OnClick", "BonusMenu");
        Assert.Equal("SelectLevelMenu", GM.lastTransition[TransitionMenuType.transition_Bonus]);

        // Once pack 1 is unlocked, the Level 3 tile shows a loading screen at once and loads
        // Level3 on the next frame. It sets pack 1 level 0, so Level 3 is the first level of pack
        // 1.
        Packs.UnlockPack(PurchaseIDType.Pack1);
        Slots(LevelMenu())[2].SendMessage("OnClick");
        Assert.NotNull(Object.FindObjectOfType<LoadingScreenController>());
        Engine.RunFrame();
        Assert.Equal("Level3", Application.loadedLevelName);
        Assert.True(Packs.ActualPackIndex == 1 && Packs.ActualLevelIndex == 0);
        Assert.Equal(GameTransitionState.fromStartMenu, GM.CurrentTransitionState);
    }

    [Fact]
    public void PauseSavesAndNewStartReadsBack()
    {
        StartGame();
        Packs.UnlockPack(PurchaseIDType.Pack2);
        Packs.ActualLevelIndex = 2;
        GM.AudioManager.MuteMusic = true;
        GM.AudioManager.MuteSFX = true;
        GM.bIsAdsEnabled = false;
        // The pause broadcast saves the settings; Engine.Clear plus a new StartGame then reads
        // them back from the same data folder.
        Engine.Broadcast("OnApplicationPause", true);
        Engine.Clear();
        StartGame();
        Assert.True(Packs.GetPackByIndex(2).IsPackOpen && !Packs.GetPackByIndex(1).IsPackOpen);
        // Index 5 (Level 6) is the first level of pack 2 and comes back open, and the level index
        // set before the pause returns as the last opened index.
        Assert.Equal(LevelState.Level_Open, Packs.GetFullLevelList()[5].CurrentLevelState);
        Assert.Equal(2, Packs.GetLastOpenedLevelIndex());
        Assert.True(GM.AudioManager.MuteMusic && GM.AudioManager.MuteSFX && !GM.bIsAdsEnabled);
    }

    [Fact]
    public void UnlockPackKeepsCompletedLevelsAndClosesLockedOnes()
    {
        StartGame();
        // Levels 1 and 3 are completed first, to show that unlocking does not overwrite a
        // completed state.
        Packs.GetFullLevelList()[0].CurrentLevelState = LevelState.Level_Complete;
        Packs.GetFullLevelList()[2].CurrentLevelState = LevelState.Level_Complete;
        // A completed first level stays completed; only locked levels become closed.
        Packs.UnlockPack(PurchaseIDType.Pack1);
        // Packs 0 and 1 cover levels 1 to 5: the completed levels stay complete and the rest
        // become closed. Levels 6 to 8, in pack 2, stay locked.
        Packs.UnlockPack(0);
        Assert.Equal("Level_Complete Level_Close Level_Complete Level_Close Level_Close Level_Lock Level_Lock Level_Lock", States());
        // Unlocking pack 2 opens its first level, Level 6, and closes levels 7 and 8.
        Packs.UnlockPack(2);
        Assert.Equal("Level_Complete Level_Close Level_Complete Level_Close Level_Close Level_Open Level_Close Level_Close", States());
        Assert.True(Packs.GetPackByIndex(1).IsPackOpen && Packs.GetPackByIndex(2).IsPackOpen);
    }
}
