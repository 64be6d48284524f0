/*
 * Holds the states the UI shows: the purchase dialog, lock and purchase states of packs and of
 * their contents, level and walkthrough progress, and the steps of video playback.
 */
namespace EscapeEngine.UILogic
{
    public enum UIMiniMenuState
    {
        state_Close,
        state_Purchased,
        state_Error,
        state_Loading,
        state_InternetError
    }

    public enum UIPackageInState
    {
        packageIn_Lock,
        packageIn_Purchased
    }

    public enum UIPackState
    {
        pack_Lock,
        pack_Purchased
    }

    public enum UILevelState
    {
        level_Lock,
        level_Close,
        level_Open,
        level_Complete
    }

    public enum UIWalkthroughsState
    {
        walkthroughs_Lock,
        walkthroughs_Close,
        walkthroughs_Open,
        walkthroughs_Complete,
        /// <summary>
        /// walkthroughs_OpenFree is its own value, so a check for walkthroughs_Open alone does not
        /// match it.
        /// </summary>
        walkthroughs_OpenFree
    }

    /// <summary>
    /// Steps of WatchVideoController: an ad (Vungle, then MoPub), then the walkthrough.
    /// </summary>
    public enum VideoProcessState
    {
        videoDefault,
        showVungle,
        showMopub,
        showWalkthrough
    }
}
