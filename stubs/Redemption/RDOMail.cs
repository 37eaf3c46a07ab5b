// Stand-in for Redemption (the COM library over Outlook's MAPI), which needs Windows, COM and Outlook: see README.md.
// An item: the properties that were set, named properties, user properties, recipients and attachments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MimeKit;

namespace Redemption
{
    /// <summary>
    /// A message or other item; the other kinds of item derive from it.
    /// </summary>
    public class RDOMail : PropertyBag
    {
        private readonly Dictionary<string, object> m_objNamedProperties = new Dictionary<string, object>();
        private readonly RDOAttachments m_objAttachments = new RDOAttachments();
        private readonly RDORecipients m_objRecipients = new RDORecipients();
        private readonly RDOUserProperties m_objUserProperties = new RDOUserProperties();
        private rdoItemType m_objItemType;
        private RDOFolder m_objParent;

        /// <summary>
        /// A new item of that kind, whose parent is the folder.
        /// </summary>
        internal static RDOMail Create(rdoItemType p_objItemType, RDOFolder p_objParent)
        {
            RDOMail objItem;
            switch (p_objItemType)
            {
                case rdoItemType.olContactItem:
                    objItem = new RDOContactItem { MessageClass = "IPM.Contact" };
                    break;
                case rdoItemType.olAppointmentItem:
                    objItem = new RDOAppointmentItem { MessageClass = "IPM.Appointment" };
                    break;
                case rdoItemType.olTaskItem:
                    objItem = new RDOTaskItem { MessageClass = "IPM.Task" };
                    break;
                case rdoItemType.olNoteItem:
                    objItem = new RDONoteItem { MessageClass = "IPM.StickyNote" };
                    break;
                case rdoItemType.olJournalItem:
                    objItem = new RDOJournalItem { MessageClass = "IPM.Activity" };
                    break;
                case rdoItemType.olDistributionListItem:
                    objItem = new RDODistListItem { MessageClass = "IPM.DistList" };
                    break;
                default:
                    objItem = new RDOMail { MessageClass = "IPM.Note" };
                    break;
            }
            objItem.m_objItemType = p_objItemType;
            objItem.m_objParent = p_objParent;
            return objItem;
        }

        /// <summary>
        /// The folder the item was made in.
        /// </summary>
        public RDOFolder Parent
        {
            get { return m_objParent; }
        }

        /// <summary>
        /// A named property, by its DASL name.
        /// </summary>
        public object this[string Name]
        {
            get
            {
                object objValue;
                m_objNamedProperties.TryGetValue(Name, out objValue);
                return objValue;
            }
            set
            {
                if (value == null)
                {
                    m_objNamedProperties.Remove(Name);
                }
                else
                {
                    m_objNamedProperties[Name] = value;
                }
            }
        }

        public RDOAttachments Attachments { get { return m_objAttachments; } }
        public RDORecipients Recipients { get { return m_objRecipients; } }
        public RDOUserProperties UserProperties { get { return m_objUserProperties; } }

        public string MessageClass { get { return Get<string>(); } set { Set(value); } }
        public int Size { get { return Get<int>(); } set { Set(value); } }
        public string Subject { get { return Get<string>(); } set { Set(value); } }
        public string Body { get { return Get<string>(); } set { Set(value); } }
        public string HTMLBody { get { return Get<string>(); } set { Set(value); } }
        public string RTFBody { get { return Get<string>(); } set { Set(value); } }
        public int BodyFormat { get { return Get<int>(); } set { Set(value); } }
        public string Categories { get { return Get<string>(); } set { Set(value); } }
        public string Companies { get { return Get<string>(); } set { Set(value); } }
        public string ConversationTopic { get { return Get<string>(); } set { Set(value); } }
        public string BillingInformation { get { return Get<string>(); } set { Set(value); } }
        public string Mileage { get { return Get<string>(); } set { Set(value); } }
        public string To { get { return Get<string>(); } set { Set(value); } }
        public string CC { get { return Get<string>(); } set { Set(value); } }
        public string BCC { get { return Get<string>(); } set { Set(value); } }
        public string SenderName { get { return Get<string>(); } set { Set(value); } }
        public string SenderEmailAddress { get { return Get<string>(); } set { Set(value); } }
        public string SenderEmailType { get { return Get<string>(); } set { Set(value); } }
        public string SenderEntryID { get { return Get<string>(); } set { Set(value); } }
        public string SentOnBehalfOfName { get { return Get<string>(); } set { Set(value); } }
        public string SentOnBehalfOfEmailAddress { get { return Get<string>(); } set { Set(value); } }
        public string SentOnBehalfOfEmailType { get { return Get<string>(); } set { Set(value); } }
        public string SentOnBehalfOfEntryID { get { return Get<string>(); } set { Set(value); } }
        public string ReceivedByName { get { return Get<string>(); } set { Set(value); } }
        public string ReceivedByEntryID { get { return Get<string>(); } set { Set(value); } }
        public string ReceivedOnBehalfOfName { get { return Get<string>(); } set { Set(value); } }
        public string ReceivedOnBehalfOfEntryID { get { return Get<string>(); } set { Set(value); } }
        public string VotingOptions { get { return Get<string>(); } set { Set(value); } }
        public string VotingResponse { get { return Get<string>(); } set { Set(value); } }
        public DateTime SentOn { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime ReceivedTime { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime DeferredDeliveryTime { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime ExpiryTime { get { return Get<DateTime>(); } set { Set(value); } }
        public int Importance { get { return Get<int>(); } set { Set(value); } }
        public int Sensitivity { get { return Get<int>(); } set { Set(value); } }
        public int InternetCodepage { get { return Get<int>(); } set { Set(value); } }
        public bool Sent { get { return Get<bool>(); } set { Set(value); } }
        public bool UnRead { get { return Get<bool>(); } set { Set(value); } }
        public bool AlternateRecipientAllowed { get { return Get<bool>(); } set { Set(value); } }
        public bool AutoForwarded { get { return Get<bool>(); } set { Set(value); } }
        public bool DeleteAfterSubmit { get { return Get<bool>(); } set { Set(value); } }
        public bool DownloadPictures { get { return Get<bool>(); } set { Set(value); } }
        public bool HidePaperClip { get { return Get<bool>(); } set { Set(value); } }
        public bool NoAging { get { return Get<bool>(); } set { Set(value); } }
        public bool OriginatorDeliveryReportRequested { get { return Get<bool>(); } set { Set(value); } }
        public bool ReadReceiptRequested { get { return Get<bool>(); } set { Set(value); } }
        public bool RecipientReassignmentProhibited { get { return Get<bool>(); } set { Set(value); } }
        public string FlagRequest { get { return Get<string>(); } set { Set(value); } }
        public DateTime FlagDueBy { get { return Get<DateTime>(); } set { Set(value); } }
        public int FlagStatus { get { return Get<int>(); } set { Set(value); } }
        public int FlagIcon { get { return Get<int>(); } set { Set(value); } }
        public bool ReminderSet { get { return Get<bool>(); } set { Set(value); } }
        public DateTime ReminderTime { get { return Get<DateTime>(); } set { Set(value); } }
        public bool ReminderOverrideDefault { get { return Get<bool>(); } set { Set(value); } }
        public bool ReminderPlaySound { get { return Get<bool>(); } set { Set(value); } }
        public string ReminderSoundFile { get { return Get<string>(); } set { Set(value); } }

        /// <summary>
        /// Sets the sender's name, address type, address and entry id from an address entry.
        /// </summary>
        public RDOAddressEntry Sender
        {
            // The stub gives Sender only a setter, so it can't be read back; in Redemption the
            // property can also be read as an address entry.
            set
            {
                SenderName = value.Name;
                SenderEmailType = value.Type;
                SenderEmailAddress = value.Address;
                SenderEntryID = value.EntryID;
            }
        }

        /// <summary>
        /// Sets the represented sender's name, address type, address and entry id from an address entry.
        /// </summary>
        public RDOAddressEntry SentOnBehalfOf
        {
            set
            {
                SentOnBehalfOfName = value.Name;
                SentOnBehalfOfEmailType = value.Type;
                SentOnBehalfOfEmailAddress = value.Address;
                SentOnBehalfOfEntryID = value.EntryID;
            }
        }

        /// <summary>
        /// Reads an RFC822 (EML) file into the item through MimeKit; other kinds of item read their own formats.
        /// </summary>
        public virtual void Import(string Path, object Type)
        {
            // Only the RFC822 types are read in this stub, and any other type throws
            // NotSupportedException; Redemption's Import also reads other formats, such as MSG
            // files.
            int iType = Convert.ToInt32(Type);
            if (iType != (int)rdoSaveAsType.olRFC822 && iType != (int)rdoSaveAsType.olRFC822_Redemption && iType != (int)rdoSaveAsType.olRFC822_Outlook)
            {
                throw new NotSupportedException("MAPI_E_NO_SUPPORT: import of type " + Type + " into " + m_objItemType);
            }
            MimeMessage objMessage = MimeMessage.Load(Path);
            Subject = objMessage.Subject;
            Body = objMessage.TextBody;
            HTMLBody = objMessage.HtmlBody;
            MailboxAddress objFrom = objMessage.From.Mailboxes.FirstOrDefault();
            if (objFrom != null)
            {
                SenderName = string.IsNullOrEmpty(objFrom.Name) ? objFrom.Address : objFrom.Name;
                SenderEmailAddress = objFrom.Address;
                SenderEmailType = "SMTP";
            }
            To = JoinAddresses(objMessage.To);
            CC = JoinAddresses(objMessage.Cc);
            BCC = JoinAddresses(objMessage.Bcc);
            if (objMessage.Date != DateTimeOffset.MinValue)
            {
                SentOn = objMessage.Date.LocalDateTime;
                ReceivedTime = SentOn;
            }
            foreach (MimeEntity objEntity in objMessage.Attachments)
            {
                using (MemoryStream objContent = new MemoryStream())
                {
                    string strFileName = objEntity.ContentDisposition?.FileName ?? objEntity.ContentType.Name;
                    MimePart objPart = objEntity as MimePart;
                    if (objPart != null)
                    {
                        objPart.Content.DecodeTo(objContent);
                    }
                    else
                    {
                        ((MessagePart)objEntity).Message.WriteTo(objContent);
                        strFileName = strFileName ?? "Untitled.eml";
                    }
                    m_objAttachments.Add(strFileName ?? "Untitled", objContent.ToArray(), strFileName);
                }
            }
            Size = (int)new FileInfo(Path).Length;
        }

        private static string JoinAddresses(InternetAddressList p_objAddresses)
        {
            return p_objAddresses.Count == 0 ? null : string.Join("; ", p_objAddresses.Mailboxes.Select(m => m.ToString()));
        }

        /// <summary>
        /// Stores the item in its folder (saving again updates it in place) and writes the store.
        /// </summary>
        public void Save()
        {
            if (!m_objParent.m_objItems.Contains(this))
            {
                m_objParent.m_objItems.Add(this);
            }
            m_objParent.m_objStore.Write();
        }

        /// <summary>
        /// Writes the item to a file of its own (the stand-in's MSG: the item's XML); the item does not join its folder.
        /// </summary>
        public void SaveAs(string Path, object Type)
        {
            // The Type argument is ignored and the item is always written as its XML, unlike
            // Redemption, whose SaveAs writes the format that Type names, such as MSG or EML.
            new XDocument(ToXml()).Save(Path);
        }

        /// <summary>
        /// A property's value as Restrict compares it.
        /// </summary>
        internal string GetPropertyText(string p_strName)
        {
            object objValue;
            if (!m_objProperties.TryGetValue(p_strName, out objValue))
            {
                return null;
            }
            if (objValue is DateTime)
            {
                return ((DateTime)objValue).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(objValue, CultureInfo.InvariantCulture);
        }

        internal XElement ToXml()
        {
            XElement objElement = new XElement("Item", new XAttribute("type", m_objItemType));
            WriteProperties(objElement);
            WriteValues(objElement, "NamedProperty", m_objNamedProperties);
            m_objUserProperties.WriteXml(objElement);
            m_objRecipients.WriteXml(objElement);
            m_objAttachments.WriteXml(objElement);
            WriteContent(objElement);
            return objElement;
        }

        internal static RDOMail FromXml(RDOFolder p_objParent, XElement p_objElement)
        {
            RDOMail objItem = Create((rdoItemType)Enum.Parse(typeof(rdoItemType), (string)p_objElement.Attribute("type")), p_objParent);
            objItem.ReadProperties(p_objElement);
            ReadValues(p_objElement, "NamedProperty", objItem.m_objNamedProperties);
            objItem.m_objUserProperties.ReadXml(p_objElement);
            objItem.m_objRecipients.ReadXml(p_objElement);
            objItem.m_objAttachments.ReadXml(p_objElement);
            objItem.ReadContent(p_objElement);
            return objItem;
        }

        /// <summary>
        /// Writes what a kind of item holds beside its properties.
        /// </summary>
        internal virtual void WriteContent(XElement p_objElement)
        {
        }

        /// <summary>
        /// Reads what WriteContent wrote.
        /// </summary>
        internal virtual void ReadContent(XElement p_objElement)
        {
        }
    }
}
