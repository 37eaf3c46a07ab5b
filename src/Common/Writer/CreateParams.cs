using TORTEZA.SysMessagingItems;

namespace TORTEZA.Writer
{
    /// <summary>
    /// One item for a writer, with the folder where the writer keeps its temporary files.
    /// </summary>
    public class CreateParams
    {
        public GenericMessageItem objGenericMsgItem;

        public string TempStorageFolderPath;
    }
}
