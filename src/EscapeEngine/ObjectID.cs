namespace EscapeEngine
{
    /// <summary>
    /// The id that matches a saved object to its file.
    /// </summary>
    [System.Serializable]
    public class ObjectID
    {
        public int ID;
    }
}
