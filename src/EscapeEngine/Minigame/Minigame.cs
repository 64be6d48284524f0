namespace EscapeEngine.Minigame
{
    using UnityEngine;

    /// <summary>
    /// A puzzle of the level. The level sets IsWin when it is won; Save writes it to
    /// SavedData/Minigames/ID.xml.
    /// </summary>
    public class Minigame : MonoBehaviour
    {
        [SerializeField]
        public ObjectID ID = new ObjectID();
        [SerializeField]
        public WinRule winRule = new WinRule();

        public bool IsWin { get; set; }

        public WinRule WinRule
        {
            get { return winRule; }
        }

        public void Save()
        {
            MinigameSerialization serialization = new MinigameSerialization();
            serialization.ID = ID.ID;
            serialization.IsWin = IsWin;
            serialization.WriteFile(XmlFile.SavedDataPath("Minigames", ID.ID));
        }

        public void Restore(MinigameSerialization serialization)
        {
            IsWin = serialization.IsWin;
        }
    }
}
