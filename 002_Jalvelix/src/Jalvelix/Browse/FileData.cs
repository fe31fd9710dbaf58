namespace Jalvelix.Browse
{
    /// <summary>
    /// A file that the person picked with the document picker.
    /// </summary>
    public class FileData
    {
        public string FilePath { get; set; }

        public string FileName { get; set; }
    }
}
