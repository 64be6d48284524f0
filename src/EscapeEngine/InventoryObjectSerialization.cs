namespace EscapeEngine
{
    using System.Xml.Serialization;

    [XmlRoot("InventoryObjectSerialization")]
    public class InventoryObjectSerialization : IXmlSerialization
    {
        [XmlAttribute("ID")]
        public int ID = 0;
        [XmlAttribute("IsActive")]
        public bool IsActive = true;

        public void WriteFile(string path)
        {
            XmlFile.Write(this, path);
        }

        public void ReadFile(string path)
        {
            // This cannot be replaced, so the read fields are copied across; a new field needs a
            // line here too.
            InventoryObjectSerialization temp = XmlFile.Read<InventoryObjectSerialization>(path);
            ID = temp.ID;
            IsActive = temp.IsActive;
        }
    }
}
