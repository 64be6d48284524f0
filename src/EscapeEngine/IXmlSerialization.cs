namespace EscapeEngine
{
    /// <summary>
    /// Saved state that writes itself to and reads itself from an XML file.
    /// </summary>
    public interface IXmlSerialization
    {
        void WriteFile(string path);

        void ReadFile(string path);
    }
}
