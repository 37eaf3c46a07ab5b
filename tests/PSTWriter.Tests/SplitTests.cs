/*
 * Writes eight mails, each with a 400-character body, into one Inbox through a writer whose size
 * limit is 4096 bytes. It records every file-name change the writer reports. After Release it
 * checks three things: the first change goes from the original path to "Export (1).pst", every
 * reported file exists, and reading each file's Inbox in report order gives back the subjects in
 * the order they were written.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using Xunit;

namespace PSTWriter.Tests
{
    /// <summary>
    /// A PST that reaches its size limit is split into name (1).pst.
    /// </summary>
    public class SplitTests : StoreTestBase
    {
        [Fact]
        public void StoreSplitsIntoANumberedFileAtTheSizeLimit()
        {
            string strPath = TempPath("Export.pst");
            IWriter objWriter = CreateWriter(strPath, p_lSizeLimit: 4096);
            List<ExportFileInfo> objChanges = new List<ExportFileInfo>();
            // The handler is attached before any item is added, so the first rollover to a new
            // file is recorded.
            objWriter.onExportFileNameChanged += objChanges.Add;
            List<string> objSubjects = Enumerable.Range(1, 8).Select(i => "Mail " + i).ToList();

            foreach (string strSubject in objSubjects)
            {
                Assert.True(AddItem(objWriter, MakeFolder(@"\Inbox"), new Mail { Subject = strSubject, Body = new string('x', 400), Size = 400 }));
            }
            objWriter.Release();

            Assert.NotEmpty(objChanges);
            Assert.Equal(strPath, objChanges[0].OriginalFileName);
            Assert.Equal(TempPath("Export (1).pst"), objChanges[0].ChangedFileName);
            List<string> objFiles = new[] { strPath }.Concat(objChanges.Select(c => c.ChangedFileName)).ToList();
            Assert.All(objFiles, f => Assert.True(File.Exists(f)));
            Assert.Equal(objSubjects, objFiles.SelectMany(f => StoreFolder(f, "Inbox").Elements("Item").Select(i => Value(i, "Subject"))));
        }
    }
}
