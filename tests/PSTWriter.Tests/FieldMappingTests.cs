/*
 * Checks that items built only from their fields, with no file to import, reach the store with
 * those fields. Each test makes a writer on a fresh temporary store path, adds items to a folder
 * given by path and folder type, then reads the store's XML back and compares element values. The
 * mail tests show that the folder path chooses both the target folder and whether the item is
 * marked sent. The other tests cover distribution lists, whose members keep their order, and items
 * of every kind embedded in a task, which turn into .msg attachments whose content is itself an
 * XML item.
 */
using System;
using System.Collections;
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
    /// Items with no file to import: mail and appointments from their fields, distribution lists, embedded items.
    /// </summary>
    public class FieldMappingTests : StoreTestBase
    {
        /// <summary>
        /// Sets sender, recipients, HTML body, received time, importance, category and one
        /// in-memory attachment, so both adds below differ only in their target folder.
        /// </summary>
        private static Mail MailFromFields()
        {
            return new Mail
            {
                SenderName = "Dan Sender",
                SenderEmailAddress = "dan@example.com",
                To = "erin@example.com",
                CC = "frank@example.com",
                Subject = "Budget",
                HTMLBody = "<p>The budget</p>",
                ReceivedDateTime = new DateTime(2026, 11, 30, 8, 15, 0),
                Importance = 2,
                Categories = "Work",
                Attachments = new ArrayList { new Attachment { FileName = "data.csv", AsArray = Encoding.UTF8.GetBytes("a,b") } }
            };
        }

        [Fact]
        public void MailWithoutEmlHasItsFieldsAndIsSentUnlessADraft()
        {
            string strPath = TempPath("Export.pst");
            IWriter objWriter = CreateWriter(strPath);

            Assert.True(AddItem(objWriter, MakeFolder(@"\($Inbox)"), MailFromFields()));
            Assert.True(AddItem(objWriter, MakeFolder(@"\($Drafts)"), MailFromFields()));

            XElement objItem = SingleItem(strPath, "Inbox");
            Assert.Equal("Dan Sender", Value(objItem, "SenderName"));
            Assert.Equal("dan@example.com", Value(objItem, "SenderEmailAddress"));
            // The mail sets no sender entry id, so the writer must derive one from the sender
            // fields.
            Assert.NotNull(Value(objItem, "SenderEntryID"));
            Assert.Equal("erin@example.com", Value(objItem, "To"));
            Assert.Equal("frank@example.com", Value(objItem, "CC"));
            Assert.Equal("Budget", Value(objItem, "Subject"));
            Assert.Equal("<p>The budget</p>", Value(objItem, "HTMLBody"));
            // ReceivedDateTime on the mail is stored under the name ReceivedTime.
            Assert.Equal(new DateTime(2026, 11, 30, 8, 15, 0), DateValue(objItem, "ReceivedTime"));
            Assert.Equal("2", Value(objItem, "Importance"));
            Assert.Equal("Work", Value(objItem, "Categories"));
            Assert.Equal("data.csv", Value(Assert.Single(objItem.Elements("Attachment")), "FileName"));
            // The Inbox copy is stored as sent. The Drafts copy has no Sent value at all, rather
            // than "False".
            Assert.Equal("True", Value(objItem, "Sent"));
            Assert.Null(Value(SingleItem(strPath, "Drafts"), "Sent"));
        }

        [Fact]
        public void AppointmentWithoutIcsHasItsFields()
        {
            string strPath = TempPath("Export.pst");
            IWriter objWriter = CreateWriter(strPath);
            AppointmentItem objAppointment = new AppointmentItem
            {
                Subject = "Review",
                Start = new DateTime(2026, 12, 16, 13, 0, 0),
                End = new DateTime(2026, 12, 16, 14, 0, 0),
                Location = "Room 7",
                Body = "Bring the figures"
            };

            // The folder type passed here is what makes the stored item's class IPM.Appointment.
            Assert.True(AddItem(objWriter, MakeFolder(@"\Calendar", FolderType.IPM_Appointment), objAppointment));

            XElement objItem = SingleItem(strPath, "Calendar");
            Assert.Equal("IPM.Appointment", Value(objItem, "MessageClass"));
            Assert.Equal("Review", Value(objItem, "Subject"));
            Assert.Equal(new DateTime(2026, 12, 16, 13, 0, 0), DateValue(objItem, "Start"));
            Assert.Equal(new DateTime(2026, 12, 16, 14, 0, 0), DateValue(objItem, "End"));
            Assert.Equal("Room 7", Value(objItem, "Location"));
            Assert.Equal("Bring the figures", Value(objItem, "Body"));
        }

        [Fact]
        public void DistributionListHasItsNameAndMembers()
        {
            string strPath = TempPath("Export.pst");
            IWriter objWriter = CreateWriter(strPath);
            DistListItem objList = new DistListItem
            {
                DLName = "Team",
                Subject = "Team",
                Members = new ArrayList
                {
                    new ContactItem { FullName = "Gina", Email1Address = "gina@example.com" },
                    new ContactItem { FullName = "Hugo", Email1Address = "hugo@example.com" }
                }
            };

            Assert.True(AddItem(objWriter, MakeFolder(@"\Contacts", FolderType.IPM_DistList), objList));

            XElement objItem = SingleItem(strPath, "Contacts");
            Assert.Equal("IPM.DistList", Value(objItem, "MessageClass"));
            Assert.Equal("Team", Value(objItem, "DLName"));
            // Members are compared as "Name:Address" pairs in order, so a reordered or merged
            // member list fails.
            Assert.Equal(new[] { "Gina:gina@example.com", "Hugo:hugo@example.com" },
                objItem.Elements("Member").Select(m => Value(m, "Name") + ":" + Value(m, "Address")));
        }

        /// <summary>
        /// One item of each kind, all with the same subject and each with one field of its own kind
        /// set. This shows that every kind can be embedded, not only mail.
        /// </summary>
        public static TheoryData<GenericMessageItem> EmbeddedItems()
        {
            return new TheoryData<GenericMessageItem>
            {
                new Mail { Subject = "Embedded item", To = "ivy@example.com" },
                new ContactItem { Subject = "Embedded item", FullName = "Ivy" },
                new AppointmentItem { Subject = "Embedded item", Location = "Hall" },
                new TaskItem { Subject = "Embedded item", Owner = "Ivy" },
                new NoteItem { Subject = "Embedded item", Body = "Note body" },
                new JournalItem { Subject = "Embedded item", Type = "Meeting" },
                new DistListItem { Subject = "Embedded item", DLName = "Ivy's list" }
            };
        }

        [Theory]
        [MemberData(nameof(EmbeddedItems))]
        public void EmbeddedItemBecomesAMsgAttachmentOfItsParent(GenericMessageItem p_objEmbedded)
        {
            string strPath = TempPath("Export.pst");
            IWriter objWriter = CreateWriter(strPath);
            // The attachment is flagged IsEmbeded and carries the item itself, with a file name
            // that has no extension.
            TaskItem objParent = new TaskItem
            {
                Subject = "Parent task",
                Attachments = new ArrayList { new Attachment { FileName = "Embedded", IsEmbeded = true, EmbeddedMessage = p_objEmbedded } }
            };

            Assert.True(AddItem(objWriter, MakeFolder(@"\Tasks", FolderType.IPM_Task), objParent));

            XElement objItem = SingleItem(strPath, "Tasks");
            Assert.Equal("Parent task", Value(objItem, "Subject"));
            XElement objAttachment = Assert.Single(objItem.Elements("Attachment"));
            // The writer appends ".msg" to the attachment's file name, so "Embedded" becomes
            // "Embedded.msg".
            Assert.Equal("Embedded.msg", Value(objAttachment, "FileName"));
            // The content is base64 of UTF-8 XML that may begin with a byte order mark.
            // XElement.Parse rejects that mark, so it is trimmed first.
            XElement objEmbedded = XElement.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(Value(objAttachment, "Content"))).TrimStart('\uFEFF'));
            Assert.Equal("Embedded item", Value(objEmbedded, "Subject"));
            // Directory.GetFiles throws on a missing directory, so this requires the Attachments
            // directory to exist and to have no files left in it.
            Assert.Empty(Directory.GetFiles(TempPath("Attachments")));
        }
    }
}
