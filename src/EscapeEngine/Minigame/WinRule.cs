namespace EscapeEngine.Minigame
{
    using UnityEngine;

    /// <summary>
    /// The gameplay objects that a minigame's win rests on.
    /// </summary>
    [System.Serializable]
    public class WinRule
    {
        [SerializeField]
        public GameplayObject[] gameplayObjects = new GameplayObject[0];

        public GameplayObject[] GetGameplayObjects()
        {
            return gameplayObjects;
        }
    }
}
