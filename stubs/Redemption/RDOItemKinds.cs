// Stand-in for Redemption (the COM library over Outlook's MAPI), which needs Windows, COM and Outlook: see README.md.
// The kinds of item other than mail, with the members the writer uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Redemption
{
    /// <summary>
    /// A contact; Import reads a vCard file (FN, N, EMAIL, TEL by TYPE, ORG, TITLE, NOTE).
    /// </summary>
    public class RDOContactItem : RDOMail
    {
        public DateTime Anniversary { get { return Get<DateTime>(); } set { Set(value); } }
        public string AssistantName { get { return Get<string>(); } set { Set(value); } }
        public string AssistantTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public DateTime Birthday { get { return Get<DateTime>(); } set { Set(value); } }
        public string Business2TelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string BusinessAddress { get { return Get<string>(); } set { Set(value); } }
        public string BusinessAddressCity { get { return Get<string>(); } set { Set(value); } }
        public string BusinessAddressCountry { get { return Get<string>(); } set { Set(value); } }
        public string BusinessAddressPostOfficeBox { get { return Get<string>(); } set { Set(value); } }
        public string BusinessAddressPostalCode { get { return Get<string>(); } set { Set(value); } }
        public string BusinessAddressState { get { return Get<string>(); } set { Set(value); } }
        public string BusinessAddressStreet { get { return Get<string>(); } set { Set(value); } }
        public string BusinessFaxNumber { get { return Get<string>(); } set { Set(value); } }
        public string BusinessHomePage { get { return Get<string>(); } set { Set(value); } }
        public string BusinessTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string CallbackTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string CarTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string Children { get { return Get<string>(); } set { Set(value); } }
        public string CompanyMainTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string CompanyName { get { return Get<string>(); } set { Set(value); } }
        public string ComputerNetworkName { get { return Get<string>(); } set { Set(value); } }
        public string ContactAccount { get { return Get<string>(); } set { Set(value); } }
        public string CustomerID { get { return Get<string>(); } set { Set(value); } }
        public string Department { get { return Get<string>(); } set { Set(value); } }
        public string Email1Address { get { return Get<string>(); } set { Set(value); } }
        public string Email2Address { get { return Get<string>(); } set { Set(value); } }
        public string Email2DisplayName { get { return Get<string>(); } set { Set(value); } }
        public string Email3Address { get { return Get<string>(); } set { Set(value); } }
        public string Email3DisplayName { get { return Get<string>(); } set { Set(value); } }
        public string FTPSite { get { return Get<string>(); } set { Set(value); } }
        public string FileAs { get { return Get<string>(); } set { Set(value); } }
        public rdoFileUnderId FileUnderId { get { return Get<rdoFileUnderId>(); } set { Set(value); } }
        public string FirstName { get { return Get<string>(); } set { Set(value); } }
        public string FullName { get { return Get<string>(); } set { Set(value); } }
        public rdoGender Gender { get { return Get<rdoGender>(); } set { Set(value); } }
        public string GovernmentIDNumber { get { return Get<string>(); } set { Set(value); } }
        public string Hobby { get { return Get<string>(); } set { Set(value); } }
        public string Home2TelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string HomeAddress { get { return Get<string>(); } set { Set(value); } }
        public string HomeAddressCity { get { return Get<string>(); } set { Set(value); } }
        public string HomeAddressCountry { get { return Get<string>(); } set { Set(value); } }
        public string HomeAddressPostOfficeBox { get { return Get<string>(); } set { Set(value); } }
        public string HomeAddressPostalCode { get { return Get<string>(); } set { Set(value); } }
        public string HomeAddressState { get { return Get<string>(); } set { Set(value); } }
        public string HomeAddressStreet { get { return Get<string>(); } set { Set(value); } }
        public string HomeFaxNumber { get { return Get<string>(); } set { Set(value); } }
        public string HomeTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string IMAddress { get { return Get<string>(); } set { Set(value); } }
        public string ISDNNumber { get { return Get<string>(); } set { Set(value); } }
        public string Initials { get { return Get<string>(); } set { Set(value); } }
        public string InternetFreeBusyAddress { get { return Get<string>(); } set { Set(value); } }
        public string JobTitle { get { return Get<string>(); } set { Set(value); } }
        public bool Journal { get { return Get<bool>(); } set { Set(value); } }
        public string Language { get { return Get<string>(); } set { Set(value); } }
        public string LastName { get { return Get<string>(); } set { Set(value); } }
        public string MailingAddress { get { return Get<string>(); } set { Set(value); } }
        public string MailingAddressCity { get { return Get<string>(); } set { Set(value); } }
        public string MailingAddressCountry { get { return Get<string>(); } set { Set(value); } }
        public string MailingAddressPostOfficeBox { get { return Get<string>(); } set { Set(value); } }
        public string MailingAddressPostalCode { get { return Get<string>(); } set { Set(value); } }
        public string MailingAddressState { get { return Get<string>(); } set { Set(value); } }
        public string MailingAddressStreet { get { return Get<string>(); } set { Set(value); } }
        public string ManagerName { get { return Get<string>(); } set { Set(value); } }
        public string MiddleName { get { return Get<string>(); } set { Set(value); } }
        public string MobileTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string NetMeetingAlias { get { return Get<string>(); } set { Set(value); } }
        public string NetMeetingServer { get { return Get<string>(); } set { Set(value); } }
        public string NickName { get { return Get<string>(); } set { Set(value); } }
        public string OfficeLocation { get { return Get<string>(); } set { Set(value); } }
        public string OrganizationalIDNumber { get { return Get<string>(); } set { Set(value); } }
        public string OtherAddress { get { return Get<string>(); } set { Set(value); } }
        public string OtherAddressCity { get { return Get<string>(); } set { Set(value); } }
        public string OtherAddressCountry { get { return Get<string>(); } set { Set(value); } }
        public string OtherAddressPostOfficeBox { get { return Get<string>(); } set { Set(value); } }
        public string OtherAddressPostalCode { get { return Get<string>(); } set { Set(value); } }
        public string OtherAddressState { get { return Get<string>(); } set { Set(value); } }
        public string OtherAddressStreet { get { return Get<string>(); } set { Set(value); } }
        public string OtherFaxNumber { get { return Get<string>(); } set { Set(value); } }
        public string OtherTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string PagerNumber { get { return Get<string>(); } set { Set(value); } }
        public string PersonalHomePage { get { return Get<string>(); } set { Set(value); } }
        public string PrimaryTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string Profession { get { return Get<string>(); } set { Set(value); } }
        public string RadioTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string ReferredBy { get { return Get<string>(); } set { Set(value); } }
        public rdoMailingAddress SelectedMailingAddress { get { return Get<rdoMailingAddress>(); } set { Set(value); } }
        public string Spouse { get { return Get<string>(); } set { Set(value); } }
        public string Suffix { get { return Get<string>(); } set { Set(value); } }
        public string TTYTDDTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string TelexNumber { get { return Get<string>(); } set { Set(value); } }
        public string Title { get { return Get<string>(); } set { Set(value); } }
        public string User1 { get { return Get<string>(); } set { Set(value); } }
        public string User2 { get { return Get<string>(); } set { Set(value); } }
        public string User3 { get { return Get<string>(); } set { Set(value); } }
        public string User4 { get { return Get<string>(); } set { Set(value); } }
        public string UserCertificate { get { return Get<string>(); } set { Set(value); } }
        public string WebPage { get { return Get<string>(); } set { Set(value); } }
        public string YomiCompanyName { get { return Get<string>(); } set { Set(value); } }
        public string YomiFirstName { get { return Get<string>(); } set { Set(value); } }
        public string YomiLastName { get { return Get<string>(); } set { Set(value); } }

        /// <summary>
        /// Adds the contact's photo, read from the file, as its picture attachment.
        /// </summary>
        public void AddPicture(string Path)
        {
            Attachments.Add("ContactPicture" + System.IO.Path.GetExtension(Path), File.ReadAllBytes(Path), "ContactPicture" + System.IO.Path.GetExtension(Path));
        }

        public override void Import(string Path, object Type)
        {
            if (Convert.ToInt32(Type) != (int)rdoSaveAsType.olVCard)
            {
                base.Import(Path, Type);
                return;
            }
            // The stub reads only the FN, N, EMAIL, TEL, ORG, TITLE and NOTE lines below. It drops
            // ADR and other vCard lines, ignores any EMAIL after the third, and sets no number for
            // a TEL that has none of CELL, WORK or HOME. Redemption instead imports the card's
            // other fields as well, such as its addresses.
            List<ContentLine> objLines = ContentLine.Read(Path);
            if (!objLines.Any(l => l.Is("BEGIN", "VCARD")))
            {
                throw new InvalidDataException("MAPI_E_CORRUPT_DATA: no vCard in " + Path);
            }
            int iEmailCount = 0;
            foreach (ContentLine objLine in objLines)
            {
                switch (objLine.Name)
                {
                    case "FN":
                        FullName = objLine.Text;
                        break;
                    case "N":
                        string[] strNames = objLine.Components;
                        LastName = strNames[0];
                        FirstName = strNames.ElementAtOrDefault(1);
                        MiddleName = strNames.ElementAtOrDefault(2);
                        break;
                    case "EMAIL":
                        iEmailCount++;
                        if (iEmailCount == 1)
                        {
                            Email1Address = objLine.Text;
                        }
                        else if (iEmailCount == 2)
                        {
                            Email2Address = objLine.Text;
                        }
                        else if (iEmailCount == 3)
                        {
                            Email3Address = objLine.Text;
                        }
                        break;
                    case "TEL":
                        if (objLine.Parameters.Contains("CELL"))
                        {
                            MobileTelephoneNumber = objLine.Text;
                        }
                        else if (objLine.Parameters.Contains("WORK"))
                        {
                            BusinessTelephoneNumber = objLine.Text;
                        }
                        else if (objLine.Parameters.Contains("HOME"))
                        {
                            HomeTelephoneNumber = objLine.Text;
                        }
                        break;
                    case "ORG":
                        CompanyName = objLine.Components[0];
                        break;
                    case "TITLE":
                        JobTitle = objLine.Text;
                        break;
                    case "NOTE":
                        Body = objLine.Text;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// An appointment; Import reads the first VEVENT of an iCalendar file (SUMMARY, DTSTART, DTEND, LOCATION, DESCRIPTION).
    /// </summary>
    public class RDOAppointmentItem : RDOMail
    {
        public DateTime Start { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime End { get { return Get<DateTime>(); } set { Set(value); } }
        public string Location { get { return Get<string>(); } set { Set(value); } }

        public override void Import(string Path, object Type)
        {
            if (Convert.ToInt32(Type) != (int)rdoSaveAsType.olICal)
            {
                base.Import(Path, Type);
                return;
            }
            // The stub reads only the first VEVENT. It uses iDepth to skip lines inside nested
            // blocks such as VALARM, and keeps only SUMMARY, DTSTART, DTEND, LOCATION and
            // DESCRIPTION. Redemption also imports the event's other properties, such as its
            // recurrence rule and reminder.
            List<ContentLine> objLines = ContentLine.Read(Path);
            int iStart = objLines.FindIndex(l => l.Is("BEGIN", "VEVENT"));
            if (iStart < 0)
            {
                throw new InvalidDataException("MAPI_E_CORRUPT_DATA: no VEVENT in " + Path);
            }
            int iDepth = 0;
            foreach (ContentLine objLine in objLines.Skip(iStart + 1).TakeWhile(l => !l.Is("END", "VEVENT")))
            {
                if (objLine.Name == "BEGIN" || objLine.Name == "END")
                {
                    iDepth += objLine.Name == "BEGIN" ? 1 : -1;
                    continue;
                }
                if (iDepth > 0)
                {
                    continue;
                }
                switch (objLine.Name)
                {
                    case "SUMMARY":
                        Subject = objLine.Text;
                        break;
                    case "DTSTART":
                        Start = objLine.DateValue;
                        break;
                    case "DTEND":
                        End = objLine.DateValue;
                        break;
                    case "LOCATION":
                        Location = objLine.Text;
                        break;
                    case "DESCRIPTION":
                        Body = objLine.Text;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// A task, with its recurrence pattern.
    /// </summary>
    public class RDOTaskItem : RDOMail
    {
        private RDORecurrencePattern m_objRecurrencePattern;

        public int ActualWork { get { return Get<int>(); } set { Set(value); } }
        public int TotalWork { get { return Get<int>(); } set { Set(value); } }
        public string CardData { get { return Get<string>(); } set { Set(value); } }
        public bool Complete { get { return Get<bool>(); } set { Set(value); } }
        public DateTime DateCompleted { get { return Get<DateTime>(); } set { Set(value); } }
        public rdoTaskDelegationState DelegationState { get { return Get<rdoTaskDelegationState>(); } set { Set(value); } }
        public DateTime StartDate { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime DueDate { get { return Get<DateTime>(); } set { Set(value); } }
        public int Ordinal { get { return Get<int>(); } set { Set(value); } }
        public string Owner { get { return Get<string>(); } set { Set(value); } }
        public int PercentComplete { get { return Get<int>(); } set { Set(value); } }
        public string Role { get { return Get<string>(); } set { Set(value); } }
        public string SchedulePlusPriority { get { return Get<string>(); } set { Set(value); } }
        public int Status { get { return Get<int>(); } set { Set(value); } }
        public string StatusOnCompletionRecipients { get { return Get<string>(); } set { Set(value); } }
        public string StatusUpdateRecipients { get { return Get<string>(); } set { Set(value); } }
        public bool TeamTask { get { return Get<bool>(); } set { Set(value); } }

        /// <summary>
        /// The task's recurrence pattern, made on the first call and kept with the task.
        /// </summary>
        public RDORecurrencePattern GetRecurrencePattern()
        {
            if (m_objRecurrencePattern == null)
            {
                m_objRecurrencePattern = new RDORecurrencePattern();
            }
            return m_objRecurrencePattern;
        }

        internal override void WriteContent(XElement p_objElement)
        {
            if (m_objRecurrencePattern != null)
            {
                WriteBags(p_objElement, "RecurrencePattern", new[] { m_objRecurrencePattern });
            }
        }

        internal override void ReadContent(XElement p_objElement)
        {
            m_objRecurrencePattern = ReadBags<RDORecurrencePattern>(p_objElement, "RecurrencePattern").SingleOrDefault();
        }
    }

    /// <summary>
    /// How a task recurs.
    /// </summary>
    public class RDORecurrencePattern : PropertyBag
    {
        public rdoRecurrenceType RecurrenceType { get { return Get<rdoRecurrenceType>(); } set { Set(value); } }
        public int Interval { get { return Get<int>(); } set { Set(value); } }
        public int Occurrences { get { return Get<int>(); } set { Set(value); } }
        public int DayOfWeekMask { get { return Get<int>(); } set { Set(value); } }
        public int DayOfMonth { get { return Get<int>(); } set { Set(value); } }
        public int Instance { get { return Get<int>(); } set { Set(value); } }
        public DateTime PatternStartDate { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime PatternEndDate { get { return Get<DateTime>(); } set { Set(value); } }
        public rdoRecurrenceEndKind PatternEndKind { get { return Get<rdoRecurrenceEndKind>(); } set { Set(value); } }
        public bool NoEndDate { get { return Get<bool>(); } set { Set(value); } }
        public bool Regenerate { get { return Get<bool>(); } set { Set(value); } }
    }

    /// <summary>
    /// A sticky note.
    /// </summary>
    public class RDONoteItem : RDOMail
    {
        public rdoNoteColor Color { get { return Get<rdoNoteColor>(); } set { Set(value); } }
        public string ConversationIndex { get { return Get<string>(); } set { Set(value); } }
        public int Height { get { return Get<int>(); } set { Set(value); } }
        public int Left { get { return Get<int>(); } set { Set(value); } }
        public int Top { get { return Get<int>(); } set { Set(value); } }
    }

    /// <summary>
    /// A journal entry.
    /// </summary>
    public class RDOJournalItem : RDOMail
    {
        public string Type { get { return Get<string>(); } set { Set(value); } }
        public DateTime Start { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime End { get { return Get<DateTime>(); } set { Set(value); } }
        public int Duration { get { return Get<int>(); } set { Set(value); } }
        public bool DocPosted { get { return Get<bool>(); } set { Set(value); } }
        public bool DocPrinted { get { return Get<bool>(); } set { Set(value); } }
        public bool DocRouted { get { return Get<bool>(); } set { Set(value); } }
        public bool DocSaved { get { return Get<bool>(); } set { Set(value); } }
    }

    /// <summary>
    /// A distribution list and its members.
    /// </summary>
    public class RDODistListItem : RDOMail
    {
        private readonly List<RDOAddressEntry> m_objMembers = new List<RDOAddressEntry>();

        public string DLName { get { return Get<string>(); } set { Set(value); } }

        /// <summary>
        /// Adds a member by its name, address and address type.
        /// </summary>
        public void AddMemberEx(string Name, string Address, string AddressType)
        {
            m_objMembers.Add(new RDOAddressEntry { Name = Name, Address = Address, Type = AddressType });
        }

        internal override void WriteContent(XElement p_objElement)
        {
            WriteBags(p_objElement, "Member", m_objMembers);
        }

        internal override void ReadContent(XElement p_objElement)
        {
            m_objMembers.AddRange(ReadBags<RDOAddressEntry>(p_objElement, "Member"));
        }
    }
}
