namespace EscapeEngine
{
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Writes and reads the saved-state classes as XML, creating the folder on write.
    /// </summary>
    public static class XmlFile
    {
        public static void Write<T>(T value, string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                serializer.Serialize(stream, value);
            }
        }

        public static T Read<T>(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (FileStream stream = new FileStream(path, FileMode.Open))
            {
                return (T)serializer.Deserialize(stream);
            }
        }

        /// <summary>
        /// The file of one saved object: SavedData/folder/id.xml under persistentDataPath.
        /// </summary>
        public static string SavedDataPath(string folder, int id)
        {
            return Path.Combine(UnityEngine.Application.persistentDataPath, "SavedData/" + folder + "/" + id + ".xml");
        }
    }
}
