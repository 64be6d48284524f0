namespace EscapeEngine.Minigame
{
    using System.Xml.Serialization;

    [XmlRoot("MinigameSerialization")]
    public class MinigameSerialization : IXmlSerialization
    {
        [XmlAttribute("ID")]
        public int ID = 0;
        [XmlAttribute("IsWin")]
        public bool IsWin = false;

        public void WriteFile(string path)
        {
            XmlFile.Write(this, path);
        }

        public void ReadFile(string path)
        {
            // This cannot be replaced, so the read fields are copied across; a new field needs a
            // line here too.
            MinigameSerialization temp = XmlFile.Read<MinigameSerialization>(path);
            ID = temp.ID;
            IsWin = temp.IsWin;
        }
    }
}
