namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A folder of the host's mailbox.
    /// </summary>
    public class Folder
    {
        /// <summary>
        /// The folder's path, such as \Inbox\Projects.
        /// </summary>
        public string m_folderPath;

        public FolderType m_FolderType;

        public FolderID m_objFolderID;
    }

    /// <summary>
    /// Where a folder comes from.
    /// </summary>
    public class FolderID
    {
        public MailboxID m_objMailboxId;
    }

    /// <summary>
    /// The mailbox a folder comes from.
    /// </summary>
    public class MailboxID
    {
        /// <summary>
        /// The reader that read the mailbox.
        /// </summary>
        public string m_strReaderID;
    }
}
