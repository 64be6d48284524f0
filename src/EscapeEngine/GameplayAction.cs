namespace EscapeEngine
{
    /// <summary>
    /// A serializable action that the level runs by calling Invoke.
    /// </summary>
    [System.Serializable]
    public abstract class GameplayAction
    {
        public abstract void Invoke();
    }
}
