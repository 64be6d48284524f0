/*
 * Holds the saved profile, which is the level index and the music and sound mute flags. It reads
 * and writes this profile as an XML file whose root element and attributes carry these field
 * names. WriteFile serializes this instance; ReadFile copies a file's values into this instance,
 * while ReadFromFile returns a new one.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace EscapeEngine
{
    [XmlRoot("ProfileInfoSerialization")]
    public class ProfileInfoSerialization : IXmlSerialization
    {
        [XmlAttribute("savedLevelIndex")]
        public int savedLevelIndex = 0;
        [XmlAttribute("MuteMusic")]
        public bool MuteMusic = false;
        [XmlAttribute("MuteSFX")]
        public bool MuteSFX = false;

        public void WriteFile(string path)
        {
            // Takes the text before the last '/' and creates that folder if it is missing; for
            // example, .../SavedData/Profile/Info.xml gives .../SavedData/Profile. FileMode.Create
            // then replaces any existing file.
            if (!Directory.Exists(path.Substring(0, path.LastIndexOf('/'))))
            {
                Directory.CreateDirectory(path.Substring(0, path.LastIndexOf('/')));
            }
            XmlSerializer serializer = new XmlSerializer(typeof(ProfileInfoSerialization));
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                serializer.Serialize(stream, this);
            }
        }

        public void ReadFile(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ProfileInfoSerialization));
            // FileMode.Open throws if the file does not exist.
            using (FileStream stream = new FileStream(path, FileMode.Open))
            {
                ProfileInfoSerialization temp = serializer.Deserialize(stream) as ProfileInfoSerialization;
                savedLevelIndex = temp.savedLevelIndex;
                MuteMusic = temp.MuteMusic;
                MuteSFX = temp.MuteSFX;
            }
        }

        public static ProfileInfoSerialization ReadFromFile(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ProfileInfoSerialization));
            ProfileInfoSerialization instance = null;
            using (FileStream stream = new FileStream(path, FileMode.Open))
            {
                instance = serializer.Deserialize(stream) as ProfileInfoSerialization;
            }
            return instance;
        }
    }
}
