namespace TORTEZA.Writer
{
    /// <summary>
    /// What a writer reports of one item with OnExportSuccess or OnExportFailure.
    /// </summary>
    public class ItemInfo
    {
        public string Subject;

        public ItemType Type;

        public string EmlPath;

        public string FolderPath;

        public string ReaderID;

        public string ErrorMsg;
    }
}
