namespace TORTEZA.Writer
{
    /// <summary>
    /// The file a writer wrote to and the file it goes on with.
    /// </summary>
    public class ExportFileInfo
    {
        public string OriginalFileName;

        public string ChangedFileName;
    }
}
