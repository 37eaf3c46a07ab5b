/*
 * Exports the .eml, .vcf and .ics files named on the command line into one folder of a newly
 * created PST file. It returns 1 on a usage error, when the writer cannot be made, or when any
 * file was skipped or reported failed. The writer's event handlers are attached before any folder
 * or item is added, and they share the locals strCurrentFile and blFailed with the loop. The
 * folder is added before its items, and Release ends the run.
 */
using System;
using System.IO;
using System.Linq;
using PSTWriter;
using TORTEZA.PSTWriter;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;

namespace ExportToPst
{
    /// <summary>
    /// Does the host program's part: turns item files into items and hands them to the PST writer.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// ExportToPst &lt;pst file&gt; &lt;folder path in the PST&gt; &lt;item files...&gt;: exits 1 when an item failed.
        /// </summary>
        public static int Main(string[] p_strArgs)
        {
            // The PST path, the folder path and at least one item file are all required.
            if (p_strArgs.Length < 3)
            {
                Console.WriteLine(@"Usage: ExportToPst <pst file> <folder path in the PST, such as \Inbox> <item files...>");
                Console.WriteLine("       .eml files become mails, .vcf files contacts, .ics files appointments.");
                return 1;
            }
            string strPstPath = Path.GetFullPath(p_strArgs[0]);
            // GetFullPath first gives GetDirectoryName a folder even for a bare name like out.pst;
            // CreateDirectory does nothing when that folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(strPstPath));
            IWriter objWriter = new PSTWriterFactory().CreateInstance(new CreateWriterParams
            {
                objMode = Mode.CREATE,
                p_strPath = strPstPath,
                SizeLimit = CommonMessageLiterals.PSTMaxFileSizeLimit
            });
            if (objWriter == null)
            {
                Console.WriteLine("The writer could not be created for " + strPstPath);
                return 1;
            }

            bool blFailed = false;
            // The loop sets this before each AddItem, so the handlers can name the file being
            // added.
            string strCurrentFile = null;
            objWriter.OnExportSuccess += p_objInfo => Console.WriteLine("Exported " + p_objInfo.Type + ": " + strCurrentFile);
            objWriter.OnExportFailure += p_objInfo =>
            {
                blFailed = true;
                Console.WriteLine("Failed " + p_objInfo.Type + ": " + strCurrentFile + " (" + p_objInfo.ErrorMsg + ")");
            };
            objWriter.onExportFileNameChanged += p_objFileInfo => Console.WriteLine("Continuing in " + p_objFileInfo.ChangedFileName);
            objWriter.OnExportDriveFull += () =>
            {
                Console.WriteLine("The disk is full: " + strCurrentFile + " is not written");
                // By DiskFullContinue's contract, false means the writer does not retry the item.
                objWriter.DiskFullContinue = false;
            };

            Folder objFolder = new Folder
            {
                m_folderPath = p_strArgs[1],
                m_FolderType = FolderType.IPM_Message,
                m_objFolderID = new FolderID { m_objMailboxId = new MailboxID { m_strReaderID = "ExportToPst" } }
            };
            objWriter.AddFolder(objFolder);
            // Skip(2) leaves only the item files: for out.pst \Inbox a.eml b.vcf it yields a.eml
            // and b.vcf.
            foreach (string strFile in p_strArgs.Skip(2))
            {
                strCurrentFile = strFile;
                GenericMessageItem objItem = CreateItem(strFile);
                if (objItem == null)
                {
                    // A file with any other extension still makes the exit code 1.
                    blFailed = true;
                    Console.WriteLine("Skipped " + strFile + ": not an .eml, .vcf or .ics file");
                    continue;
                }
                objWriter.AddItem(objFolder, new CreateParams { objGenericMsgItem = objItem, TempStorageFolderPath = Path.GetDirectoryName(strPstPath) });
            }
            objWriter.Release();
            return blFailed ? 1 : 0;
        }

        /// <summary>
        /// The item for a file, by its extension, or null.
        /// </summary>
        private static GenericMessageItem CreateItem(string p_strFile)
        {
            string strPath = Path.GetFullPath(p_strFile);
            // A missing file still gets an item, with Size 0.
            long lSize = File.Exists(strPath) ? new FileInfo(strPath).Length : 0;
            // Lowering the extension lets A.EML match like a.eml; an unknown extension returns
            // null, which Main counts as a failure.
            switch (Path.GetExtension(strPath).ToLowerInvariant())
            {
                case ".eml":
                    return new Mail { m_strEMLFilePath = strPath, Size = lSize };
                case ".vcf":
                    return new ContactItem { VCardPath = strPath, Size = lSize };
                case ".ics":
                    return new AppointmentItem { ICSPath = strPath, Size = lSize };
                default:
                    return null;
            }
        }
    }
}
