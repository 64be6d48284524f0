/*
 * Drives the bonus menu's purchase flows through a scripted scene and a controllable billing
 * double, then checks what the alert popup shows and the pack, ad and level state that follows.
 * Menu builds the scene and wires every pack and all-in click controller to one shared menu and
 * alert. Declines runs the offline, failing and cancelled paths, and Shown reads the popup back as
 * a single string. CompleteNextPurchase, CancelNextPurchase and FailNextRestore arm the outcome of
 * the next store request before a click, and RecordPurchase marks an ID as already owned.
 * Engine.RunFrame lets a pending result arrive, so asserts made before that frame still see
 * "Loading...".
 */
using System;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;
using Xunit;
using static SceneBuilder;

public class PurchaseTests : GameTest
{
    GameManager gm;
    BonusMenuController menu;
    AlertUIController alert;
    PackUIController pack1, pack2;
    AllInPackageUIController allIn;
    UILabel adLabel;

    /// <summary>The bonus menu scene: the menu, its alert popup, two pack tiles, the all-in tile, the ad button's label.</summary>
    void Menu()
    {
        gm = StartGame();
        GameObject root = Create("UI Root");
        GameObject panel = Create("Bonus", root);
        alert = Child<AlertUIController>("Alert", panel);
        GameObject a = alert.gameObject;
        Set(alert, "signMask", Child<UISprite>("Sign", a));
        Set(alert, "resultCaption", Child<UILabel>("Caption", a));
        Set(alert, "resultText", Child<UILabel>("Text", a));
        Set(alert, "processText", Child<UILabel>("Process", a));
        Set(alert, "alertPanel", a.AddComponent<UIPanel>());
        Set(alert, "background", Child<UISprite>("Background", a));
        // The alert starts inactive, so Shown reports "closed" until a click opens it.
        a.SetActive(false);
        menu = panel.AddComponent<BonusMenuController>();
        // Pack copies the current menu and alert fields into each click controller, so both must
        // be assigned before these calls.
        pack1 = Pack(PurchaseIDType.Pack1, panel);
        pack2 = Pack(PurchaseIDType.Pack2, panel);
        GameObject tile = Create("AllIn", panel);
        allIn = tile.AddComponent<AllInPackageUIController>();
        allIn.ribbon = Child<UISprite>("Ribbon", tile);
        allIn.caption = Child<UILabel>("Caption", tile);
        AllInPackageUIClickController click = tile.AddComponent<AllInPackageUIClickController>();
        click.bonusMenu = menu;
        click.allIntUIController = allIn;
        click.alert = alert;
        adLabel = Child<UILabel>("RemoveAds", panel);
        // Private serialized fields are filled by name through Set, so these strings must match
        // the controllers' field names exactly.
        Set(menu, "alert", alert);
        Set(menu, "pack1Item", pack1);
        Set(menu, "pack2Item", pack2);
        Set(menu, "allInPackage", allIn);
        Set(menu, "adButtonLabel", adLabel);
        // Activation comes only after all wiring, and one frame runs so the tiles' start-up state
        // is in place before a test reads captions or ribbons.
        root.SetActive(true);
        Engine.RunFrame();
    }

    PackUIController Pack(PurchaseIDType type, GameObject parent)
    {
        // Builds one pack tile: image, ribbon, caption, and a click controller bound to this
        // test's menu and alert.
        GameObject tile = Create(type.ToString(), parent);
        PackUIController ui = tile.AddComponent<PackUIController>();
        ui.purchaseType = type;
        ui.levelImage = Child<UISprite>("Image", tile);
        ui.ribbon = Child<UISprite>("Ribbon", tile);
        ui.caption = Child<UILabel>("Caption", tile);
        PackUIClickController click = tile.AddComponent<PackUIClickController>();
        click.bonusMenu = menu;
        click.pUIController = ui;
        click.alert = alert;
        return ui;
    }

    static void Click(Component target, string message = "OnClick")
    {
        // SendMessage calls the named method on every component of the target's GameObject,
        // standing in for a UI click.
        target.gameObject.SendMessage(message);
    }

    /// <summary>What the popup shows: "closed", its process text while loading, else its caption.</summary>
    string Shown()
    {
        // When the process label is active, its text (for example "Loading...") wins over the
        // result caption.
        if (!alert.gameObject.activeSelf)
            return "closed";
        UILabel process = Get<UILabel>(alert, "processText");
        return process.gameObject.activeSelf ? process.text : Get<UILabel>(alert, "resultCaption").text;
    }

    void Tap()
    {
        // Clicking the alert dismisses a finished result, but AlertPopupStatesTapsAndBlackout
        // shows it leaves a loading popup open.
        Click(alert);
    }

    /// <summary>Offline, unpaid and cancelled attempts through a purchase button: none buys anything.</summary>
    void Declines(Component button, string message = "OnClick")
    {
        // Offline, the refusal shows at once with no frame run.
        Application.internetReachability = NetworkReachability.NotReachable;
        Click(button, message);
        Assert.Equal("Internet is not available", Shown());
        Tap();
        // Any reachability other than NotReachable counts as online; other tests use the
        // local-area value.
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        // With no outcome armed, the request stays on "Loading..." until one frame passes, then
        // fails.
        Click(button, message);
        Assert.Equal("Loading...", Shown());
        Engine.RunFrame();
        Assert.Equal("Something went wrong", Shown());
        Tap();
        // A cancelled purchase closes the popup after one frame and shows no result.
        Unibiller.CancelNextPurchase();
        Click(button, message);
        Engine.RunFrame();
        Assert.Equal("closed", Shown());
    }

    [Fact]
    public void BonusMenuShowsSavedStateAndLeaves()
    {
        // State is set and saved by the pause broadcast, then Engine.Clear and Unibiller.Reset
        // wipe the scene and billing, so Menu can show only what was saved.
        StartGame().bIsAdsEnabled = false;
        Packs.UnlockPack(2);
        Engine.Broadcast("OnApplicationPause", true);
        Engine.Clear();
        Unibiller.Reset();
        Menu();
        Assert.Equal("UNLOCK BONUS PACK 1", pack1.caption.text);
        Assert.Equal("ribbon_blue", pack1.ribbon.spriteName);
        Assert.Equal("PURCHASED BONUS PACK 2", pack2.caption.text);
        Assert.Equal("ribbon_purchased", pack2.ribbon.spriteName);
        Assert.Equal("ribbon_orange", allIn.ribbon.spriteName);
        Assert.Equal("Ads Removed", adLabel.text);

        // On a Windows player, Escape loads no level; on Android, it loads whatever lastTransition
        // holds for the bonus menu.
        Application.platform = RuntimePlatform.WindowsPlayer;
        Input.PressKey(KeyCode.Escape);
        Engine.RunFrame();
        Assert.Equal(string.Empty, Application.loadedLevelName);
        Click(menu, "OnBackButtonClick");
        Assert.Equal("StartMenu", Engine.PendingLevel);
        Click(menu, "OnMoreGamesButtonClick");
        Assert.Equal("MoreGamesMenu", Engine.PendingLevel);
        Click(menu, "OnWalkthroughsButtonClick");
        Assert.Equal("WalkthroughsMenu", Engine.PendingLevel);
        // The walkthroughs and rate buttons also record BonusMenu as the screen to return to.
        Assert.Equal("BonusMenu", gm.lastTransition[TransitionMenuType.transition_Walkthroughs]);
        Click(menu, "OnRateNowButtonClick");
        Assert.Equal("RateMenu", Engine.PendingLevel);
        Assert.Equal("BonusMenu", gm.lastTransition[TransitionMenuType.transition_Rate]);

        gm.lastTransition[TransitionMenuType.transition_Bonus] = "SelectLevelMenu";
        Application.platform = RuntimePlatform.Android;
        Input.PressKey(KeyCode.Escape);
        Engine.RunFrame();
        Assert.Equal("SelectLevelMenu", Application.loadedLevelName);
    }

    [Fact]
    public void BuyBonusPacks()
    {
        Menu();
        Declines(pack1);
        // None of the declined attempts opened pack 1.
        Assert.False(Packs.GetPackByIndex(1).IsPackOpen);
        Unibiller.CompleteNextPurchase();
        Click(pack1);
        Engine.RunFrame();
        Assert.Equal("Purchase Successful", Shown());
        Assert.Equal("You just bought bonus pack 1", Get<UILabel>(alert, "resultText").text);
        Assert.True(Packs.GetPackByIndex(1).IsPackOpen);
        Assert.Equal("PURCHASED BONUS PACK 1", pack1.caption.text);
        Tap();

        // Pack 2 is already owned in the store, so the click unlocks it without opening the popup.
        Unibiller.RecordPurchase(PurchaseConstants.secondPackPurchaseID);
        Click(pack2);
        Assert.Equal("closed", Shown());
        Assert.True(Packs.GetPackByIndex(2).IsPackOpen);
        Assert.Equal(UIPackState.pack_Purchased, pack2.GetPackState());

        // Clicking an owned pack opens level select at that pack's first level, GetFullIndex(2,
        // 0).
        Click(pack2);
        Assert.Equal("SelectLevelMenu", Engine.PendingLevel);
        Assert.Equal(Packs.GetFullIndex(2, 0), gm.forcedUIStartLevelIndex);
    }

    [Fact]
    public void BuyAllInPackage()
    {
        Menu();
        Declines(allIn);
        // One all-in purchase opens both packs, turns ads off and updates the pack 2 tile and the
        // ad label.
        Unibiller.CompleteNextPurchase();
        Click(allIn);
        Engine.RunFrame();
        Assert.Equal("Purchase Successful", Shown());
        Assert.Equal("All bonuses was purchased", Get<UILabel>(alert, "resultText").text);
        Assert.True(Packs.GetPackByIndex(1).IsPackOpen && Packs.GetPackByIndex(2).IsPackOpen);
        Assert.False(gm.bIsAdsEnabled);
        Assert.Equal(UIPackageInState.packageIn_Purchased, allIn.GetPackageInState());
        Assert.Equal(UIPackState.pack_Purchased, pack2.GetPackState());
        Assert.Equal("Ads Removed", adLabel.text);
        Tap();

        // Once owned, the all-in tile goes straight to level select with no popup.
        Click(allIn);
        Assert.Equal("SelectLevelMenu", Engine.PendingLevel);
        Assert.Equal("closed", Shown());
    }

    [Fact]
    public void AllInPackageOwnedUnlocksWithoutPurchase()
    {
        Menu();
        // Owning both packs separately does not count as owning the all-in package, so the click
        // still goes to the store and fails.
        Unibiller.RecordPurchase(PurchaseConstants.firstPackPurchaseID);
        Unibiller.RecordPurchase(PurchaseConstants.secondPackPurchaseID);
        Click(allIn);
        Engine.RunFrame();
        Assert.Equal("Something went wrong", Shown());
        Tap();
        // Owning the all-in ID itself unlocks everything at once, with no popup.
        Unibiller.RecordPurchase(PurchaseConstants.allInPackPurchaseID);
        Click(allIn);
        Assert.Equal("closed", Shown());
        Assert.True(Packs.GetPackByIndex(1).IsPackOpen && Packs.GetPackByIndex(2).IsPackOpen);
        Assert.False(gm.bIsAdsEnabled);
        Assert.Equal(UIPackageInState.packageIn_Purchased, allIn.GetPackageInState());
    }

    [Fact]
    public void RemoveAds()
    {
        Menu();
        Assert.Equal("Remove Ads", adLabel.text);
        Declines(menu, "OnRemoveAdsButtonClick");
        Assert.True(gm.bIsAdsEnabled);
        Unibiller.CompleteNextPurchase();
        Click(menu, "OnRemoveAdsButtonClick");
        Engine.RunFrame();
        Assert.Equal("Purchase Successful", Shown());
        Assert.Equal("Remove Ads purchased", Get<UILabel>(alert, "resultText").text);
        Assert.False(gm.bIsAdsEnabled);
        Assert.Equal("Ads Removed", adLabel.text);
        Tap();

        // With ads already off, the remove-ads click opens no popup, and the pack 1 tile reads
        // purchased afterward.
        Packs.UnlockPack(1);
        Click(menu, "OnRemoveAdsButtonClick");
        Assert.Equal("closed", Shown());
        Assert.Equal(UIPackState.pack_Purchased, pack1.GetPackState());
    }

    [Fact]
    public void RemoveAdsOwnedTurnsAdsOff()
    {
        Menu();
        // An owned remove-ads ID turns ads off at once, with no popup.
        Unibiller.RecordPurchase(PurchaseConstants.removeAdsPurchaseID);
        Click(menu, "OnRemoveAdsButtonClick");
        Assert.Equal("closed", Shown());
        Assert.False(gm.bIsAdsEnabled);
        Assert.Equal("Ads Removed", adLabel.text);
    }

    [Fact]
    public void RestorePurchases()
    {
        Menu();
        // Restoring applies only owned IDs: pack 2 and remove-ads, but not pack 1.
        Unibiller.RecordPurchase(PurchaseConstants.secondPackPurchaseID);
        Unibiller.RecordPurchase(PurchaseConstants.removeAdsPurchaseID);
        Click(menu, "OnRestoreButtonClick");
        Assert.Equal("Loading...", Shown());
        Engine.RunFrame();
        // After one frame the saved state is already restored, but the popup stays on "Loading..."
        // and the tile still reads locked.
        Assert.False(Packs.GetPackByIndex(1).IsPackOpen);
        Assert.True(Packs.GetPackByIndex(2).IsPackOpen);
        Assert.False(gm.bIsAdsEnabled);
        Assert.Equal("Loading...", Shown());
        Assert.Equal(UIPackState.pack_Lock, pack2.GetPackState());
        // Only after two further frames of 0.2 s does the popup close and the tiles and ad label
        // refresh.
        Engine.RunFrame(0.2f, 2);
        Assert.Equal("closed", Shown());
        Assert.Equal(UIPackState.pack_Purchased, pack2.GetPackState());
        Assert.Equal("Ads Removed", adLabel.text);

        // A failed restore shows the generic error caption.
        Unibiller.FailNextRestore();
        Click(menu, "OnRestoreButtonClick");
        Engine.RunFrame();
        Assert.Equal("Something went wrong", Shown());
    }

    [Fact]
    public void AlertPopupStatesTapsAndBlackout()
    {
        Menu();
        UISprite sign = Get<UISprite>(alert, "signMask");
        UILabel text = Get<UILabel>(alert, "resultText");
        Unibiller.CancelNextPurchase();
        Click(pack1);
        // While a request loads, a "Blackout" sprite sits under the alert and the sign and result
        // text stay hidden.
        UISprite blackout = GameObject.Find("Blackout").GetComponent<UISprite>();
        Assert.Equal(alert.transform, blackout.transform.parent);
        Assert.True(blackout.enabled);
        Assert.False(sign.enabled || text.enabled);
        Tap();
        Assert.Equal("Loading...", Shown());
        Engine.RunFrame();
        // After the cancelled result, the blackout is both disabled and inactive.
        Assert.False(blackout.enabled || blackout.gameObject.activeInHierarchy);

        // An unarmed request fails with the error icon and "Purchase cancelled" text, and the
        // blackout stays up until tapped.
        Click(pack1);
        Engine.RunFrame();
        Assert.Equal("icon_error", sign.spriteName);
        Assert.Equal("Purchase cancelled", text.text);
        Assert.True(blackout.enabled && blackout.gameObject.activeInHierarchy);
        Tap();
        Assert.False(blackout.gameObject.activeInHierarchy);

        // Offline, the error icon appears with "Check connection".
        Application.internetReachability = NetworkReachability.NotReachable;
        Click(pack1);
        Assert.Equal("icon_error", sign.spriteName);
        Assert.Equal("Check connection", text.text);
        Tap();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        Unibiller.CompleteNextPurchase();
        Click(pack1);
        Engine.RunFrame();
        Assert.Equal("icon_correct", sign.spriteName);
        // A success shows the correct icon, with the sign and text enabled again.
        Assert.True(sign.enabled && text.enabled);
        Tap();
        Assert.Equal("closed", Shown());
    }

    [Fact]
    public void PurchaseIdsMapBothWays()
    {
        PurchaseHelper helper = StartGame().PurchaseHelper;
        // Each enum value maps to an ID and back. The upper-casing checks that the reverse lookup
        // ignores case.
        foreach (PurchaseIDType type in Enum.GetValues(typeof(PurchaseIDType)))
        {
            string id = helper.GetIDFromPurchaseIDType(type);
            Assert.Equal(type, helper.GetPurchaseIDTypeFromID(id.ToUpperInvariant()));
            // Every type except Default is in the store's item list.
            Assert.Equal(type != PurchaseIDType.Default, Array.Exists(helper.GetAllPurchaseItems(), x => x.Id == id));
        }
        Assert.Equal(string.Empty, helper.GetIDFromPurchaseIDType(PurchaseIDType.Default));
        Assert.Equal(PurchaseIDType.Default, helper.GetPurchaseIDTypeFromID("unknown"));
    }

    [Fact]
    public void PurchaseQueueWaitsForBillingAndDropsRepeats()
    {
        PurchaseHelper helper = MonoSingleton<GameManager>.Instance.PurchaseHelper;
        int success = 0, failed = 0;
        string completed = null;
        helper.OnPurchaseCompleteEvent += id => completed = id;
        Unibiller.CompleteNextPurchase();
        // The second request for the same pack arrives while the first is pending and is dropped.
        // If it ran, success or failed would pick up a +10.
        helper.MakePurchase(PurchaseIDType.Pack2, () => success++, () => failed++);
        helper.MakePurchase(PurchaseIDType.Pack2, () => success += 10, () => failed += 10, () => failed += 10);
        Assert.False(helper.IsPurchaseAvailable);
        Engine.RunFrame(count: 2);
        Assert.Equal(1, success);
        Assert.Equal(0, failed);
        Assert.Equal(PurchaseConstants.secondPackPurchaseID, completed);
        // The store records a single purchase, and the completion event reports the pack 2 ID.
        Assert.Equal(1, Unibiller.GetPurchaseCount(PurchaseConstants.secondPackPurchaseID));
    }
}
