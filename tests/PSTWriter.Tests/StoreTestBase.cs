using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PSTWriter;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PSTWriter.Tests
{
    /// <summary>
    /// A temporary folder for each test, writers made as the host makes them, and reading of the store file they write.
    /// </summary>
    public abstract class StoreTestBase : IDisposable
    {
        protected readonly string m_strTempFolder;

        protected StoreTestBase()
        {
            // xUnit makes a new instance for every test, so each test gets its own folder from the
            // Guid.
            m_strTempFolder = Path.Combine(Path.GetTempPath(), "PSTWriterTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_strTempFolder);
        }

        public void Dispose()
        {
            // Deletes recursively, taking the store files and the Attachments folder with it.
            Directory.Delete(m_strTempFolder, true);
        }

        protected string TempPath(string p_strName)
        {
            return Path.Combine(m_strTempFolder, p_strName);
        }

        /// <summary>
        /// A writer for a PST file, from PSTWriterFactory as the host program calls it.
        /// </summary>
        protected static IWriter CreateWriter(string p_strPath, Mode p_objMode = Mode.CREATE, long p_lSizeLimit = TORTEZA.PSTWriter.CommonMessageLiterals.PSTMaxFileSizeLimit)
        {
            // Defaults to Mode.CREATE and to the PST maximum size, so only the tests that need a
            // split pass a limit.
            return new PSTWriterFactory().CreateInstance(new CreateWriterParams { objMode = p_objMode, p_strPath = p_strPath, SizeLimit = p_lSizeLimit });
        }

        protected static Folder MakeFolder(string p_strPath, FolderType p_objType = FolderType.IPM_Message)
        {
            return new Folder
            {
                m_folderPath = p_strPath,
                m_FolderType = p_objType,
                m_objFolderID = new FolderID { m_objMailboxId = new MailboxID { m_strReaderID = "Reader1" } }
            };
        }

        /// <summary>
        /// Writes one item through AddItem, its attachments passing through the temporary folder.
        /// </summary>
        protected bool AddItem(IWriter p_objWriter, Folder p_objFolder, GenericMessageItem p_objItem)
        {
            // Attachments go under the test's folder, so Dispose removes them too.
            return p_objWriter.AddItem(p_objFolder, new CreateParams { objGenericMsgItem = p_objItem, TempStorageFolderPath = m_strTempFolder });
        }

        protected string WriteFile(string p_strName, string p_strContent)
        {
            string strPath = TempPath(p_strName);
            // The first Replace turns CRLF into LF, so the second cannot double a CR. Any input
            // ends up with CRLF only.
            File.WriteAllText(strPath, p_strContent.Replace("\r\n", "\n").Replace("\n", "\r\n"));
            return strPath;
        }

        /// <summary>
        /// The store file's folder at a path such as "Inbox\Projects", or null.
        /// </summary>
        protected static XElement StoreFolder(string p_strStorePath, string p_strFolderPath)
        {
            // The store is read as XML. Its first Folder element is the top folder, which is
            // returned for an empty path.
            XElement objFolder = XDocument.Load(p_strStorePath).Root.Element("Folder");
            // RemoveEmptyEntries makes "" and a leading backslash name the top folder.
            foreach (string strName in p_strFolderPath.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // A missing level gives null for the rest of the path. SingleOrDefault throws if
                // two sibling folders share a name.
                objFolder = objFolder?.Elements("Folder").SingleOrDefault(f => (string)f.Attribute("name") == strName);
            }
            return objFolder;
        }

        /// <summary>
        /// The only item of a folder in the store file.
        /// </summary>
        protected static XElement SingleItem(string p_strStorePath, string p_strFolderPath)
        {
            // Throws NullReferenceException if the folder is missing. Fails if the folder has no
            // items or more than one.
            return Assert.Single(StoreFolder(p_strStorePath, p_strFolderPath).Elements("Item"));
        }

        /// <summary>
        /// The text of an element's value (Property, NamedProperty, ...) of that name, or null.
        /// </summary>
        protected static string Value(XElement p_objElement, string p_strName, string p_strKind = "Property")
        {
            // SingleOrDefault throws if the element has two values of that name.
            return p_objElement.Elements(p_strKind).SingleOrDefault(p => (string)p.Attribute("name") == p_strName)?.Value;
        }

        protected static DateTime DateValue(XElement p_objElement, string p_strName)
        {
            // RoundtripKind keeps the Kind, so a value ending in Z stays Utc.
            return DateTime.Parse(Value(p_objElement, p_strName), null, System.Globalization.DateTimeStyles.RoundtripKind);
        }
    }
}
