/*
 * These tests make writers through the shared base and drive them with AddFolder, AddItem and
 * Release, then load the written store file as XML to check the result. They cover a file made at
 * once on CREATE and a numbered second file when the path is taken, APPEND reopening, a store
 * named after a profile, and nested folder creation. They also cover cleanup on Release, the
 * maximum size read from a registry value, and logging of an error the writer catches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using Xunit;

namespace PSTWriter.Tests
{
    /// <summary>
    /// Creating, appending to and releasing stores, folders, and what the writer reports of itself.
    /// </summary>
    public class WriterLifecycleTests : StoreTestBase
    {
        [Fact]
        public void CreateMakesTheFileAtOnceAndASecondFileBesideAnExistingOne()
        {
            string strPath = TempPath("Export.pst");

            IWriter objFirst = CreateWriter(strPath);
            Assert.True(File.Exists(strPath));
            Assert.Equal("Top of Personal Folders", (string)StoreFolder(strPath, "").Attribute("name"));

            // The 4096-character body grows the first file before its length is read on the next
            // lines.
            Assert.True(AddItem(objFirst, MakeFolder(@"\Notes", FolderType.IPM_StickyNotes), new NoteItem { Body = new string('x', 4096) }));
            List<ExportFileInfo> objChanges = new List<ExportFileInfo>();
            // The path already holds the first store, and the limit is set to that file's current
            // length.
            IWriter objSecond = CreateWriter(strPath, p_lSizeLimit: new FileInfo(strPath).Length);
            objSecond.onExportFileNameChanged += objChanges.Add;
            Assert.True(File.Exists(TempPath("Export(1).pst")));
            Assert.NotEqual(objFirst.GetWriterID(), objSecond.GetWriterID());
            Assert.True(AddItem(objSecond, MakeFolder(@"\Notes", FolderType.IPM_StickyNotes), new NoteItem { Subject = "Small" }));
            Assert.Equal("Small", Value(SingleItem(TempPath("Export(1).pst"), "Notes"), "Subject"));
            // The numbered file was chosen when the writer was created, not by a split, so no
            // file-name change is reported.
            Assert.Empty(objChanges);
            objFirst.Release();
            objSecond.Release();
        }

        [Fact]
        public void AppendReopensTheStoreKeepingItsFolders()
        {
            string strPath = TempPath("Export.pst");
            IWriter objWriter = CreateWriter(strPath);
            Assert.True(objWriter.AddFolder(MakeFolder(@"\Archive")));
            // Color is stored as a property and read back as the text "2".
            Assert.True(AddItem(objWriter, MakeFolder(@"\Archive"), new NoteItem { Subject = "Kept", Color = 2 }));
            objWriter.Release();

            // APPEND writes into the existing file, so no Export(1).pst appears, unlike the CREATE
            // case.
            IWriter objAppender = CreateWriter(strPath, Mode.APPEND);
            Assert.True(objAppender.AddFolder(MakeFolder(@"\Later")));
            objAppender.Release();

            XElement objKept = SingleItem(strPath, "Archive");
            Assert.Equal("Kept", Value(objKept, "Subject"));
            Assert.Equal("2", Value(objKept, "Color"));
            Assert.NotNull(StoreFolder(strPath, "Later"));
            Assert.False(File.Exists(TempPath("Export(1).pst")));
        }

        [Fact]
        public void ProfileWriterWritesIntoTheProfilesDefaultStore()
        {
            string strProfile = "Profile" + Guid.NewGuid().ToString("N");
            string strStorePath = Path.Combine(Directory.GetCurrentDirectory(), strProfile + ".pst");
            try
            {
                // Only a profile name is given, and the store is expected in the current directory
                // as that name plus ".pst". The finally block deletes it even when an assertion
                // fails.
                IWriter objWriter = new PSTWriterFactory().CreateInstance(new CreateWriterParams { OutlooProfileName = strProfile });

                Assert.True(objWriter.AddFolder(MakeFolder(@"\Inbox")));
                Assert.NotNull(StoreFolder(strStorePath, "Inbox"));
            }
            finally
            {
                File.Delete(strStorePath);
            }
        }

        [Fact]
        public void AddFolderMakesNestedFoldersOnceAndRefusesNoFolder()
        {
            string strPath = TempPath("Export.pst");
            IWriter objWriter = CreateWriter(strPath);

            Assert.True(objWriter.AddFolder(MakeFolder(@"\Inbox\Projects")));
            // A second call with the same path still returns true without adding duplicates, as
            // the Single checks below confirm.
            Assert.True(objWriter.AddFolder(MakeFolder(@"\Inbox\Projects")));
            Assert.False(objWriter.AddFolder(null));

            Assert.Single(StoreFolder(strPath, "").Elements("Folder"));
            Assert.Single(StoreFolder(strPath, "Inbox").Elements("Folder"));
            // Only the last path segment gets the kind attribute, and the intermediate Inbox
            // folder is made without one.
            Assert.Null(StoreFolder(strPath, "Inbox").Attribute("kind"));
            Assert.Equal("olFolderInbox", (string)StoreFolder(strPath, @"Inbox\Projects").Attribute("kind"));
        }

        [Fact]
        public void ReleaseWritesTheStoreAndDeletesTheAttachmentsFolder()
        {
            string strPath = TempPath("Export.pst");
            IWriter objWriter = CreateWriter(strPath);
            // A CreateParams with no message item makes AddItem return false, yet the call still
            // creates the Attachments folder under TempStorageFolderPath.
            Assert.False(objWriter.AddItem(MakeFolder(@"\Inbox"), new CreateParams { TempStorageFolderPath = m_strTempFolder }));
            Assert.True(Directory.Exists(TempPath("Attachments")));
            // The file is deleted so that its presence afterwards shows Release writes the store
            // out again.
            File.Delete(strPath);

            objWriter.Release();

            Assert.True(File.Exists(strPath));
            Assert.False(Directory.Exists(TempPath("Attachments")));
        }

        [Fact]
        public void MaxPstSizeFollowsTheOutlookVersionInTheRegistry()
        {
            RedemptionWriter objWriter = (RedemptionWriter)CreateWriter(TempPath("Export.pst"));
            // With the class-root key absent, the writer's default value is expected.
            Registry.ClassesRoot.DeleteSubKeyTree("Outlook.Application", false);
            Assert.Equal(18, objWriter.GetMaxPstSize());
            try
            {
                using (RegistryKey objKey = Registry.ClassesRoot.CreateSubKey(@"Outlook.Application\CurVer"))
                {
                    // The default value of CurVer names the version. The same writer returns a
                    // different result once the key exists, so GetMaxPstSize reads the registry on
                    // each call.
                    objKey.SetValue("", "Outlook.Application.16");
                }

                Assert.Equal(45, objWriter.GetMaxPstSize());
            }
            finally
            {
                Registry.ClassesRoot.DeleteSubKeyTree("Outlook.Application", false);
            }
        }

        [Fact]
        public void AnErrorTheWriterCatchesReachesItsLogFile()
        {
            string strLogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LuceneSearchEngine.log");
            IWriter objWriter = CreateWriter(TempPath("Export.pst"));
            // Only text appended after this length is checked, so earlier log entries cannot
            // satisfy the assertions. A missing log counts as length zero.
            long lLengthBefore = File.Exists(strLogPath) ? new FileInfo(strLogPath).Length : 0;

            objWriter.AddFolder(null);

            string strAdded = File.ReadAllText(strLogPath).Substring((int)lLengthBefore);
            Assert.Contains("RedemptionWriter.AddFolder", strAdded);
            Assert.Contains("ObjectNull", strAdded);
        }
    }
}
