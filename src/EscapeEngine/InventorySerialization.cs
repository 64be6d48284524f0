namespace EscapeEngine
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// The ids of the objects in the inventory, in the order they were added.
    /// </summary>
    [XmlRoot("InventorySerialization")]
    public class InventorySerialization : IXmlSerialization
    {
        [XmlArray("inventoryObjectsIds")]
        public List<int> inventoryObjectsIds = new List<int>();

        public void WriteFile(string path)
        {
            XmlFile.Write(this, path);
        }

        public void ReadFile(string path)
        {
            inventoryObjectsIds = XmlFile.Read<InventorySerialization>(path).inventoryObjectsIds;
        }
    }
}
