/*
 * Checks that each item kind reaches the store. Mail, contacts and appointments are read from the
 * EML, vCard and ICS files they point to, and tasks, notes and journal entries are built from
 * their fields. Each test makes a writer on a fresh temporary store path, adds items to a folder
 * given by path and folder type, reads the store's XML back and compares element values. Some
 * tests also subscribe to the writer's success or failure events, checking what an ItemInfo
 * carries and that a store which cannot be created fails every item without an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using Xunit;

namespace PSTWriter.Tests
{
    /// <summary>
    /// Items reach the store: mail, contacts and appointments from their files; tasks, notes and journal entries from their fields.
    /// </summary>
    public class ItemExportTests : StoreTestBase
    {
        /// <summary>
        /// A two-part multipart/mixed message: a plain-text body, then a text part marked as an
        /// attachment named report.txt. Header display names and addresses are what the sender and
        /// recipient assertions below expect.
        /// </summary>
        private const string EML = @"From: Alice Sender <alice@example.com>
To: Bob Receiver <bob@example.com>
Subject: Quarterly report
Date: Tue, 01 Dec 2026 10:00:00 +0000
MIME-Version: 1.0
Content-Type: multipart/mixed; boundary=""XYZ""

--XYZ
Content-Type: text/plain; charset=utf-8

Please find the report attached.
--XYZ
Content-Type: text/plain; name=""report.txt""
Content-Disposition: attachment; filename=""report.txt""

report content
--XYZ--
";

        /// <summary>
        /// Each call writes the same mail.eml file again. The Size comes from that file's length,
        /// and the Subject is set to the one in the EML header.
        /// </summary>
        private Mail MailFromEml()
        {
            string strEmlPath = WriteFile("mail.eml", EML);
            return new Mail { m_strEMLFilePath = strEmlPath, Subject = "Quarterly report", Size = new FileInfo(strEmlPath).Length };
        }

        [Fact]
        public void MailFromItsEmlFileLandsInInboxWithItsFieldsAndAttachment()
        {
            string strPath = TempPath("Export.pst");
            IWriter objWriter = CreateWriter(strPath);
            List<ItemInfo> objSuccesses = new List<ItemInfo>();
            // Collects each ItemInfo passed to OnExportSuccess, so the test can check what the
            // writer reports once the item is stored.
            objWriter.OnExportSuccess += objSuccesses.Add;
            Mail objMail = MailFromEml();

            Assert.True(AddItem(objWriter, MakeFolder(@"\($Inbox)"), objMail));

            XElement objItem = SingleItem(strPath, "Inbox");
            Assert.Equal("Quarterly report", Value(objItem, "Subject"));
            // The From header's display name and address are stored apart, as SenderName and
            // SenderEmailAddress.
            Assert.Equal("Alice Sender", Value(objItem, "SenderName"));
            Assert.Equal("alice@example.com", Value(objItem, "SenderEmailAddress"));
            // Contains rather than Equal, since the stored To may keep the display name of the
            // header.
            Assert.Contains("bob@example.com", Value(objItem, "To"));
            Assert.Contains("Please find the report attached.", Value(objItem, "Body"));
            Assert.Equal("True", Value(objItem, "Sent"));
            // SingleOrDefault also throws if the item carries the SysUserProp user property more
            // than once.
            Assert.NotNull(objItem.Elements("UserProperty").SingleOrDefault(p => Value(p, "Name") == "SysUserProp"));
            XElement objAttachment = Assert.Single(objItem.Elements("Attachment"));
            Assert.Equal("report.txt", Value(objAttachment, "FileName"));
            // The content is trimmed because the MIME part ends with a line break before the next
            // boundary.
            Assert.Equal("report content", Encoding.UTF8.GetString(Convert.FromBase64String(Value(objAttachment, "Content"))).Trim());

            // Exactly one success event is raised for one stored item.
            ItemInfo objInfo = Assert.Single(objSuccesses);
            Assert.Equal("Quarterly report", objInfo.Subject);
            Assert.Equal(ItemType.Mail, objInfo.Type);
            Assert.Equal(objMail.m_strEMLFilePath, objInfo.EmlPath);
            // The folder path is reported as it was passed in, not as the mapped folder name
            // "Inbox".
            Assert.Equal(@"\($Inbox)", objInfo.FolderPath);
            Assert.Equal("Reader1", objInfo.ReaderID);
        }

        [Fact]
        public void SentAndDraftsFoldersMapToSentItemsAndDrafts()
        {
            string strPath = TempPath("Export.pst");
            IWriter objWriter = CreateWriter(strPath);

            // The same EML goes to two special paths: \($Sent) is stored in "Sent Items" as sent,
            // and \($Drafts) in "Drafts" with no Sent value.
            Assert.True(AddItem(objWriter, MakeFolder(@"\($Sent)"), MailFromEml()));
            Assert.True(AddItem(objWriter, MakeFolder(@"\($Drafts)"), MailFromEml()));

            Assert.Equal("True", Value(SingleItem(strPath, "Sent Items"), "Sent"));
            Assert.Null(Value(SingleItem(strPath, "Drafts"), "Sent"));
        }

        [Fact]
        public void ContactFromItsVCardHasItsNamesAddressPhoneAndCompany()
        {
            string strPath = TempPath("Export.pst");
            IWriter objWriter = CreateWriter(strPath);
            // N lists the last name, then the first name. ORG lists the company, then the
            // department, and the TEL line is typed WORK.
            string strVCardPath = WriteFile("carol.vcf", @"BEGIN:VCARD
VERSION:3.0
FN:Carol Contact
N:Contact;Carol;;;
EMAIL;TYPE=INTERNET:carol@example.com
TEL;TYPE=WORK,VOICE:+1 555 0100
ORG:Example Corp;Sales
END:VCARD
");

            Assert.True(AddItem(objWriter, MakeFolder(@"\Contacts", FolderType.IPM_Contact), new ContactItem { VCardPath = strVCardPath }));

            XElement objItem = SingleItem(strPath, "Contacts");
            Assert.Equal("IPM.Contact", Value(objItem, "MessageClass"));
            Assert.Equal("Carol Contact", Value(objItem, "FullName"));
            Assert.Equal("Carol", Value(objItem, "FirstName"));
            // The first component of N becomes LastName, so "Contact;Carol" gives LastName
            // "Contact" and FirstName "Carol".
            Assert.Equal("Contact", Value(objItem, "LastName"));
            Assert.Equal("carol@example.com", Value(objItem, "Email1Address"));
            // The WORK-typed TEL becomes BusinessTelephoneNumber.
            Assert.Equal("+1 555 0100", Value(objItem, "BusinessTelephoneNumber"));
            // Only the first ORG component becomes CompanyName; the department after the semicolon
            // is not part of it.
            Assert.Equal("Example Corp", Value(objItem, "CompanyName"));
        }

        [Fact]
        public void ContactWithoutVCardHasItsFieldsCustomPropertyAndAttachment()
        {
            string strPath = TempPath("Export.pst");
            IWriter objWriter = CreateWriter(strPath);
            // ExpiryTime at DateTime.MaxValue is an edge value the add must still get through. The
            // custom property is given both a value and a numeric data type.
            ContactItem objContact = new ContactItem
            {
                FullName = "Dora Field",
                LastName = "Field",
                CompanyName = "Fields Ltd",
                Email1Address = "dora@example.com",
                HomeAddressPostalCode = "12345",
                HomeAddressPostOfficeBox = "PO Box 42",
                ExpiryTime = DateTime.MaxValue,
                m_objCustomPropertiesHash = new Hashtable { { "Team", "Blue" } },
                m_objCustomPropertiesDataType = new Dictionary<string, int> { { "Team", 9 } },
                Attachments = new ArrayList
                {
                    new Attachment { FileName = "notes.txt", AsArray = Encoding.UTF8.GetBytes("some notes") },
                    new Attachment { FileName = "dora.jpg", AsArray = new byte[] { 1, 2, 3 }, AttachmentContactPhoto = true }
                }
            };

            Assert.True(AddItem(objWriter, MakeFolder(@"\Contacts", FolderType.IPM_Contact), objContact));

            XElement objItem = SingleItem(strPath, "Contacts");
            Assert.Equal("Dora Field", Value(objItem, "FullName"));
            Assert.Equal("Fields Ltd", Value(objItem, "CompanyName"));
            Assert.Equal("dora@example.com", Value(objItem, "Email1Address"));
            Assert.Equal("12345", Value(objItem, "HomeAddressPostalCode"));
            Assert.Equal("PO Box 42", Value(objItem, "HomeAddressPostOfficeBox"));
            // Assert.Single also shows that no user property is added besides the one custom
            // property.
            XElement objUserProperty = Assert.Single(objItem.Elements("UserProperty"));
            Assert.Equal("Team", Value(objUserProperty, "Name"));
            Assert.Equal("Blue", Value(objUserProperty, "Value"));
            // The attachment flagged AttachmentContactPhoto is stored as ContactPicture.jpg
            // whatever its own file name, and comes after the plain attachment in order.
            Assert.Equal(new[] { "notes.txt", "ContactPicture.jpg" }, objItem.Elements("Attachment").Select(a => Value(a, "FileName")));
        }

        [Fact]
        public void AppointmentFromItsIcsFileHasItsSubjectTimesAndLocation()
        {
            string strPath = TempPath("Export.pst");
            IWriter objWriter = CreateWriter(strPath);
            // The alarm block has its own DESCRIPTION, so the body must come from the event's
            // DESCRIPTION. Its escaped comma must be unescaped. DTSTART and DTEND carry no zone.
            string strIcsPath = WriteFile("meeting.ics", @"BEGIN:VCALENDAR
VERSION:2.0
BEGIN:VEVENT
SUMMARY:Planning meeting
DTSTART:20261215T090000
DTEND:20261215T100000
LOCATION:Room 4
DESCRIPTION:Agenda\, then lunch
BEGIN:VALARM
DESCRIPTION:Reminder
END:VALARM
END:VEVENT
END:VCALENDAR
");

            Assert.True(AddItem(objWriter, MakeFolder(@"\Calendar", FolderType.IPM_Appointment), new AppointmentItem { ICSPath = strIcsPath }));

            XElement objItem = SingleItem(strPath, "Calendar");
            Assert.Equal("Planning meeting", Value(objItem, "Subject"));
            // Times without a zone are stored as written: 090000 becomes 9:00 and 100000 becomes
            // 10:00.
            Assert.Equal(new DateTime(2026, 12, 15, 9, 0, 0), DateValue(objItem, "Start"));
            Assert.Equal(new DateTime(2026, 12, 15, 10, 0, 0), DateValue(objItem, "End"));
            Assert.Equal("Room 4", Value(objItem, "Location"));
            Assert.Equal("Agenda, then lunch", Value(objItem, "Body"));
        }

        [Fact]
        public void TaskHasItsFieldsAttachmentAndWeeklyRecurrence()
        {
            string strPath = TempPath("Export.pst");
            IWriter objWriter = CreateWriter(strPath);
            // WeekDays is a semicolon-separated list of day numbers. The mask assertion below
            // requires "1;3" to become Monday and Wednesday.
            TaskItem objTask = new TaskItem
            {
                Subject = "Water the plants",
                Body = "Both rooms",
                DueDate = new DateTime(2026, 12, 20),
                IsRecurring = true,
                ObjectRecurrence = new Recurrence
                {
                    RecurrencePattern = RecType.TaskRecursWeekly,
                    WeeklyRecurrence = new WeeklyRecurrence { Interval = 1, WeekDays = "1;3" }
                },
                Attachments = new ArrayList { new Attachment { FileName = "plan.txt", AsArray = Encoding.UTF8.GetBytes("the plan") } }
            };

            Assert.True(AddItem(objWriter, MakeFolder(@"\Tasks", FolderType.IPM_Task), objTask));

            XElement objItem = SingleItem(strPath, "Tasks");
            Assert.Equal("Water the plants", Value(objItem, "Subject"));
            Assert.Equal("Both rooms", Value(objItem, "Body"));
            Assert.Equal(new DateTime(2026, 12, 20), DateValue(objItem, "DueDate"));
            XElement objAttachment = Assert.Single(objItem.Elements("Attachment"));
            Assert.Equal("the plan", Encoding.UTF8.GetString(Convert.FromBase64String(Value(objAttachment, "Content"))));
            XElement objPattern = objItem.Element("RecurrencePattern");
            Assert.Equal(((int)Redemption.rdoRecurrenceType.olRecursWeekly).ToString(), Value(objPattern, "RecurrenceType"));
            Assert.Equal(((int)(Redemption.rdoDaysOfWeek.olMonday | Redemption.rdoDaysOfWeek.olWednesday)).ToString(), Value(objPattern, "DayOfWeekMask"));
            // Attachments are written from memory, yet the Attachments directory must exist and be
            // left empty.
            Assert.True(Directory.Exists(TempPath("Attachments")));
            Assert.Empty(Directory.GetFiles(TempPath("Attachments")));

            // Each sub-type adds one monthly and one yearly task. A date-based sub-type maps to
            // olRecursMonthly or olRecursYearly, and a day-of-the-month sub-type maps to
            // olRecursMonthNth or olRecursYearNth.
            foreach (RecSubType objSubType in new[] { RecSubType.DateBased, RecSubType.DayOfTheMonthBased })
            {
                Assert.True(AddItem(objWriter, MakeFolder(@"\Tasks", FolderType.IPM_Task), new TaskItem { Subject = "Monthly" + objSubType, IsRecurring = true,
                    ObjectRecurrence = new Recurrence { RecurrencePattern = RecType.TaskRecursMonthly, MonthlyRecurrence = new MonthlyRecurrence { Interval = 1, RecSubType = objSubType } } }));
                Assert.True(AddItem(objWriter, MakeFolder(@"\Tasks", FolderType.IPM_Task), new TaskItem { Subject = "Yearly" + objSubType, IsRecurring = true,
                    ObjectRecurrence = new Recurrence { RecurrencePattern = RecType.TaskRecursYearly, YearlyRecurrence = new YearlyRecurrence { Interval = 1, RecSubType = objSubType } } }));
            }
            // Keys are subjects, so ToDictionary throws on a duplicate. The weekly task from above
            // is also in the folder and gets its own key.
            Dictionary<string, string> objTypes = StoreFolder(strPath, "Tasks").Elements("Item").ToDictionary(i => Value(i, "Subject"), i => Value(i.Element("RecurrencePattern"), "RecurrenceType"));
            Assert.Equal(((int)Redemption.rdoRecurrenceType.olRecursMonthly).ToString(), objTypes["MonthlyDateBased"]);
            Assert.Equal(((int)Redemption.rdoRecurrenceType.olRecursYearly).ToString(), objTypes["YearlyDateBased"]);
            Assert.Equal(((int)Redemption.rdoRecurrenceType.olRecursMonthNth).ToString(), objTypes["MonthlyDayOfTheMonthBased"]);
            Assert.Equal(((int)Redemption.rdoRecurrenceType.olRecursYearNth).ToString(), objTypes["YearlyDayOfTheMonthBased"]);
        }

        [Fact]
        public void StickyNoteHasItsSubjectBodyAndColour()
        {
            string strPath = TempPath("Export.pst");
            IWriter objWriter = CreateWriter(strPath);
            NoteItem objNote = new NoteItem { Subject = "Call back", Body = "Call back the plumber", Color = 3 };

            // Uses the AddFolderItems overload that takes the items themselves. The journal test
            // uses the one that takes CreateParams.
            Assert.True(objWriter.AddFolderItems(MakeFolder(@"\Notes", FolderType.IPM_StickyNotes), new GenericMessageItem[] { objNote }));

            XElement objItem = SingleItem(strPath, "Notes");
            Assert.Equal("IPM.StickyNote", Value(objItem, "MessageClass"));
            Assert.Equal("Call back", Value(objItem, "Subject"));
            Assert.Equal("Call back the plumber", Value(objItem, "Body"));
            // The colour is stored as its number, so 3 is read back as "3".
            Assert.Equal("3", Value(objItem, "Color"));
        }

        [Fact]
        public void JournalEntryHasItsTypeTimesAndDuration()
        {
            string strPath = TempPath("Export.pst");
            IWriter objWriter = CreateWriter(strPath);
            JournalItem objJournal = new JournalItem
            {
                Subject = "Call with supplier",
                Type = "Phone call",
                Start = new DateTime(2026, 12, 1, 14, 0, 0),
                End = new DateTime(2026, 12, 1, 14, 30, 0),
                Duration = 30
            };

            // The item is wrapped in CreateParams, the other input form AddFolderItems accepts.
            Assert.True(objWriter.AddFolderItems(MakeFolder(@"\Journal", FolderType.IPM_Activity), new[] { new CreateParams { objGenericMsgItem = objJournal } }));

            XElement objItem = SingleItem(strPath, "Journal");
            Assert.Equal("IPM.Activity", Value(objItem, "MessageClass"));
            Assert.Equal("Phone call", Value(objItem, "Type"));
            Assert.Equal(new DateTime(2026, 12, 1, 14, 0, 0), DateValue(objItem, "Start"));
            Assert.Equal(new DateTime(2026, 12, 1, 14, 30, 0), DateValue(objItem, "End"));
            // Duration is stored as given and is not recomputed from Start and End, though here
            // both come to 30.
            Assert.Equal("30", Value(objItem, "Duration"));
        }

        [Fact]
        public void EveryItemFailsWithoutThrowingWhenTheStoreCannotBeMade()
        {
            // The store path lies in a "missing" directory the test never creates. Opening a new
            // store writes its file at once, so that write cannot succeed.
            IWriter objWriter = CreateWriter(TempPath(Path.Combine("missing", "Export.pst")));
            List<ItemInfo> objFailures = new List<ItemInfo>();
            objWriter.OnExportFailure += objFailures.Add;
            // Any success event fails the test, so no item may be reported as stored.
            objWriter.OnExportSuccess += i => Assert.Fail("no item can be written");

            bool blResult = objWriter.AddFolderItems(MakeFolder(@"\Inbox"), new[]
            {
                new CreateParams { objGenericMsgItem = MailFromEml() },
                new CreateParams { objGenericMsgItem = new NoteItem { Subject = "Note" } }
            });

            // AddFolderItems returns false instead of throwing, and raises one failure event per
            // item (two here) with the same fixed message.
            Assert.False(blResult);
            Assert.Equal(2, objFailures.Count);
            Assert.All(objFailures, i => Assert.Equal("Fail To Export", i.ErrorMsg));
        }
    }
}
