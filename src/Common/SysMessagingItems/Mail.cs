using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A mail, from its EML file when there is one, or from its fields.
    /// </summary>
    public class Mail : GenericMessageItem
    {
        /// <summary>
        /// The mail's RFC822 (EML) file, or null.
        /// </summary>
        public string m_strEMLFilePath;

        public DateTime ReceivedDateTime { get; set; }

        public bool IsDeleted { get; set; }

        /// <summary>
        /// PLAINTEXT, HTML or RICHTEXT.
        /// </summary>
        public string BodyFormat { get; set; }

        public Mail()
        {
            m_objIPMClassType = IPMClassType.IPM_Message;
        }
    }
}
