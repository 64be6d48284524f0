namespace EscapeEngine
{
    /// <summary>
    /// Saved by name in the pack plist.
    /// </summary>
    public enum LevelState
    {
        Level_Lock,
        Level_Close,
        Level_Open,
        Level_Complete
    }

    public enum GameTransitionState
    {
        MainMenu,
        fromStartMenu
    }

    /// <summary>
    /// Keys of GameManager.lastTransition, each holding the menu its screen returns to.
    /// </summary>
    public enum TransitionMenuType
    {
        transition_Bonus,
        transition_Rate,
        transition_HowToPlay,
        transition_Walkthroughs,
        transition_WatchVideo,
        transition_MoreGamesAndroid
    }
}
