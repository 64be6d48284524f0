namespace EscapeEngine
{
    using System.Xml.Serialization;

    [XmlRoot("GameplayObjectSerialization")]
    public class GameplayObjectSerialization : IXmlSerialization
    {
        [XmlAttribute("ID")]
        public int ID = 0;
        [XmlAttribute("IsActive")]
        public bool IsActive = true;
        [XmlAttribute("X")]
        public float X = 0;
        [XmlAttribute("Y")]
        public float Y = 0;
        [XmlAttribute("Z")]
        public float Z = 0;

        public void WriteFile(string path)
        {
            XmlFile.Write(this, path);
        }

        public void ReadFile(string path)
        {
            // A method cannot replace this, so the read object's fields are copied across; a field
            // added to the class needs a line here too.
            GameplayObjectSerialization temp = XmlFile.Read<GameplayObjectSerialization>(path);
            ID = temp.ID;
            IsActive = temp.IsActive;
            X = temp.X;
            Y = temp.Y;
            Z = temp.Z;
        }
    }
}
