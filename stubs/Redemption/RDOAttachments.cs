// Stand-in for Redemption (the COM library over Outlook's MAPI), which needs Windows, COM and Outlook: see README.md.
// What an item holds beside its properties: attachments, recipients and user properties.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Redemption
{
    /// <summary>
    /// The attachments of an item, numbered from 1.
    /// </summary>
    public class RDOAttachments
    {
        private readonly List<RDOAttachment> m_objAttachments = new List<RDOAttachment>();

        public int Count
        {
            get { return m_objAttachments.Count; }
        }

        [System.Runtime.CompilerServices.IndexerName("Attachment")]
        public RDOAttachment this[int Index]
        {
            get { return Item(Index); }
        }

        public RDOAttachment Item(int Index)
        {
            return m_objAttachments[Index - 1];
        }

        /// <summary>
        /// Attaches the file at Source, read at once; its display name is DisplayName, or else the file's name.
        /// </summary>
        public RDOAttachment Add(object Source, object Type, object Position, object DisplayName)
        {
            string strPath = Source.ToString();
            return Add(Path.GetFileName(strPath), File.ReadAllBytes(strPath), (string)DisplayName);
        }

        internal RDOAttachment Add(string p_strFileName, byte[] p_bytContent, string p_strDisplayName)
        {
            RDOAttachment objAttachment = new RDOAttachment
            {
                FileName = p_strFileName,
                DisplayName = string.IsNullOrEmpty(p_strDisplayName) ? p_strFileName : p_strDisplayName,
                Content = p_bytContent
            };
            m_objAttachments.Add(objAttachment);
            return objAttachment;
        }

        public void Remove(int Index)
        {
            m_objAttachments.RemoveAt(Index - 1);
        }

        public void Clear()
        {
            m_objAttachments.Clear();
        }

        internal void WriteXml(XElement p_objItem)
        {
            PropertyBag.WriteBags(p_objItem, "Attachment", m_objAttachments);
        }

        internal void ReadXml(XElement p_objItem)
        {
            m_objAttachments.AddRange(PropertyBag.ReadBags<RDOAttachment>(p_objItem, "Attachment"));
        }
    }

    /// <summary>
    /// An attachment: its file name, display name and content.
    /// </summary>
    public class RDOAttachment : PropertyBag
    {
        public string FileName { get { return Get<string>(); } set { Set(value); } }
        public string DisplayName { get { return Get<string>(); } set { Set(value); } }
        internal byte[] Content { get { return Get<byte[]>(); } set { Set(value); } }

        /// <summary>
        /// The attachment is kept with its item, which writes it when the item is saved.
        /// </summary>
        public void Save()
        {
        }
    }

    /// <summary>
    /// The recipients of an item, by name.
    /// </summary>
    public class RDORecipients
    {
        private readonly List<string> m_objNames = new List<string>();

        public void Add(object Name)
        {
            m_objNames.Add(Name.ToString());
        }

        internal void WriteXml(XElement p_objItem)
        {
            p_objItem.Add(m_objNames.Select(n => new XElement("Recipient", n)));
        }

        internal void ReadXml(XElement p_objItem)
        {
            m_objNames.AddRange(p_objItem.Elements("Recipient").Select(e => e.Value));
        }
    }

    /// <summary>
    /// The user properties of an item.
    /// </summary>
    public class RDOUserProperties
    {
        private readonly List<RDOUserProperty> m_objProperties = new List<RDOUserProperty>();

        public RDOUserProperty Add(string Name, rdoUserPropertyType Type, object AddToFolderFields, object DisplayFormat)
        {
            RDOUserProperty objProperty = new RDOUserProperty { Name = Name, Type = Type };
            m_objProperties.Add(objProperty);
            return objProperty;
        }

        /// <summary>
        /// The user property of that name, or null.
        /// </summary>
        public RDOUserProperty Find(string Name, object Custom)
        {
            return m_objProperties.FirstOrDefault(p => p.Name == Name);
        }

        internal void WriteXml(XElement p_objItem)
        {
            PropertyBag.WriteBags(p_objItem, "UserProperty", m_objProperties);
        }

        internal void ReadXml(XElement p_objItem)
        {
            m_objProperties.AddRange(PropertyBag.ReadBags<RDOUserProperty>(p_objItem, "UserProperty"));
        }
    }

    /// <summary>
    /// A user property: its name, type and value.
    /// </summary>
    public class RDOUserProperty : PropertyBag
    {
        internal string Name { get { return Get<string>(); } set { Set(value); } }
        internal rdoUserPropertyType Type { get { return Get<rdoUserPropertyType>(); } set { Set(value); } }
        public object Value { get { return Get<object>(); } set { Set(value); } }
    }
}
