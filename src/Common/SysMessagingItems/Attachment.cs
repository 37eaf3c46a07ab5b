namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// An attachment of an item: a file, an OLE object, or an embedded item.
    /// </summary>
    public class Attachment
    {
        public string FileName { get; set; }
        public string DisplayName { get; set; }
        public string Extension { get; set; }
        public int Position { get; set; }

        /// <summary>
        /// The attached file's content.
        /// </summary>
        public byte[] AsArray { get; set; }

        public bool IsOLEObject { get; set; }

        /// <summary>
        /// The contact's photo rather than an attachment.
        /// </summary>
        public bool AttachmentContactPhoto { get; set; }

        /// <summary>
        /// An embedded item (EmbeddedMessage) rather than a file.
        /// </summary>
        public bool IsEmbeded { get; set; }

        public GenericMessageItem EmbeddedMessage { get; set; }
    }
}
