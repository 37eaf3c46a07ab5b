/*
 * Writes mail, contacts, distribution lists, appointments, tasks, sticky notes and journal entries
 * into a PST file, or an Outlook profile's default store, through a Redemption RDO session. A
 * constructor opens the session, store and IPM root folder under which every later write resolves
 * folder paths. AddFolder, AddFolderItems and AddItem route each item through Add, which may first
 * roll over to a numbered new PST, then to a per-type save method that imports a source file or
 * maps fields one by one and retries Save while the disk is full. Attachments pass through the
 * temp folder m_strTempFolderPath, and embedded items become temporary .msg files. Release saves
 * the store, logs off and deletes that folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using TORTEZA.PSTWriter;
using SysMessaging = TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Redemption;
using System.IO;
using Microsoft.Win32;
using System.Security.Cryptography;
using TORTEZA.SysMessagingItems;

using Logger;

namespace PSTWriter
{
    /// <summary>
    /// Keeps one destination session open at a time: the session, store and root folder fields are
    /// replaced together by CreatePST, CreateOutlookProfileLogon or splitNewPST, and every folder
    /// lookup starts from m_RDOFolderDest. Exceptions are logged to m_objLogFile and not rethrown.
    /// Callers therefore learn how each item went only through RaiseOnExportSuccess,
    /// RaiseOnExportFailure and the boolean results.
    /// </summary>
    public class RedemptionWriter : PSTWriter
    {
        /// <summary>
        /// log object.
        /// </summary>
        public static ExceptionLogger m_objLogFile = new ExceptionLogger("LuceneSearchEngine");

        /// <summary>
        /// Next number to try for a rollover file. Both split methods skip numbers whose file
        /// already exists and then increment the counter past the one they used, so successive
        /// splits of "box.pst" give "box (1).pst", "box (2).pst" and so on.
        /// </summary>
        int m_splitPstCount;
        /// <summary>
        /// Size limit for the current PST. The constructors set it from their parameter, and a save
        /// that fails with a message containing 0x8004060C replaces it with
        /// splitSizeBasedOnOutlook's byte count. The out-parameter overload of
        /// SplitPSTIfMaxSizeExceeded compares it with byte lengths directly, while the other
        /// overload first multiplies it by 1024 three times.
        /// </summary>
        private long m_PSTMaxFileSize;
        /// <summary>
        /// Path of the file now being written. CreatePST sets it to the name it actually created,
        /// which may carry a "(n)" suffix. Each split replaces it, and the size checks read that
        /// file's length from disk.
        /// </summary>
        public string m_pstFileName;
        /// <summary>
        /// Path exactly as the caller gave it. Rollover names are built from its directory and base
        /// name, never from m_pstFileName, so split files do not stack suffixes. It is also
        /// reported as OriginalFileName when the file changes.
        /// </summary>
        public string m_originalPSTFileName;
        /// <summary>
        /// The RDO session that owns the open store; splitNewPST replaces it, and Release logs it
        /// off and releases the COM object.
        /// </summary>
        private Redemption.RDOSession m_RDOSessionForDest = null;
        /// <summary>
        /// The PST store opened by CreatePST or splitNewPST; it stays null after a profile logon,
        /// which is why Release checks it before saving.
        /// </summary>
        private Redemption.RDOPstStore m_RDOPstStoreDest = null;
        /// <summary>
        /// IPM root of the destination store. CreateRDOFolder and CreateFolderIfNotPresent start
        /// walking each folder path here and never release it themselves.
        /// </summary>
        private Redemption.RDOFolder m_RDOFolderDest = null;

        /// <summary>
        /// Identifier returned by GetWriterID; the PST constructors assign a new one for each
        /// instance.
        /// </summary>
        System.Guid m_guid;

        /// <summary>
        /// Folder where attachment bytes and embedded .msg files are written before Redemption
        /// reads them back. The default is relative, so it resolves against the process's current
        /// directory. AddItem repoints it under the caller's temp storage path, and Release deletes
        /// it with everything inside.
        /// </summary>
        string m_strTempFolderPath = "Attachments";
        /// <summary>
        /// Set by a save method when Save fails with a message containing 0x8004060C. Add reads it
        /// right after a failed save to decide on one split-and-retry, then clears it.
        /// </summary>
        bool m_MaxSizeExceeded = false;
        /// <summary>
        /// Creates a writer for a PST file.
        /// </summary>
        /// <param name="p_PSTFileMode"></param>
        /// <param name="p_filePath"></param>
        public RedemptionWriter(TORTEZA.Writer.SysWriterCommon.Mode p_PSTFileMode, string p_filePath,long p_PSTMaxFileSize, int p_FileFormat)
        {
            // Split numbering starts at 1 for each writer.
            this.m_splitPstCount = 1;
            // A default limit is in place while CreatePST runs; it is overwritten below by
            // p_PSTMaxFileSize once the store is open.
            this.m_PSTMaxFileSize = TORTEZA.PSTWriter.CommonMessageLiterals.PSTMaxFileSizeLimit;
            // Opens or creates the store. Failures are logged inside CreatePST, so construction
            // always completes, possibly without a session.
            CreatePST(p_filePath,p_PSTFileMode, p_FileFormat);
            // In the new-file branch CreatePST has already stored the name it created, and the
            // null-coalescing keeps it. The append branch, or a failed creation, leaves the field
            // null, so the given path is used.
            this.m_pstFileName = m_pstFileName ?? p_filePath;
            this.m_originalPSTFileName = p_filePath;

            // The caller's limit replaces the default; the out overload of
            // SplitPSTIfMaxSizeExceeded compares it with byte lengths.
            this.m_PSTMaxFileSize = p_PSTMaxFileSize;

            m_guid = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor Method used for creating O365 Logons.
        /// </summary>
        /// <param name="p_outlookProfileName"></param>
        public RedemptionWriter(string p_outlookProfileName)
        {
            // The profile constructor sets no file names, so m_pstFileName and
            // m_originalPSTFileName remain null and no PST file belongs to this writer.
            this.m_splitPstCount = 1;
            this.m_PSTMaxFileSize = TORTEZA.PSTWriter.CommonMessageLiterals.PSTMaxFileSizeLimit;
            // Items are written into the default store of the given profile instead of a PST file.
            CreateOutlookProfileLogon(p_outlookProfileName);
        }

        /// <summary>
        /// Method used for creating O365 Logons.
        /// </summary>
        /// <param name="p_outlookProfileName"></param>
        private void CreateOutlookProfileLogon(string p_outlookProfileName)
        {
            try
            {
                // A null profile name raises PSTWriterException, which the catch below logs like
                // any other failure.
                if (p_outlookProfileName == null)
                {
                    throw new PSTWriterException(PSTErrorCode.PathNull);
                }

                m_RDOSessionForDest = new Redemption.RDOSession();
                // Logs the new session on to the named Outlook profile.
                m_RDOSessionForDest.Logon(p_outlookProfileName, null, false, false, 0, false);

                // The IPM root of the profile's default store becomes the base for every folder
                // path; m_RDOPstStoreDest stays null on this path.
                m_RDOFolderDest = m_RDOSessionForDest.Stores.DefaultStore.IPMRootFolder;
                if (m_RDOSessionForDest == null)
                    throw new PSTWriterException(PSTErrorCode.SessionNull);
            }
            catch (Exception ex)
            {
                // Failures are only logged. The writer is then left without a usable root folder,
                // and later item writes fail in their own catches and report failure.
                m_objLogFile.LogError("RedemptionWriter", "CreateOutlookProfileLogon", ex);
            }
        }

        /// <summary>
        /// Same as the four-argument constructor but with file format 0, which CreatePST replaces
        /// with 2 for a new file.
        /// </summary>
        public RedemptionWriter(TORTEZA.Writer.SysWriterCommon.Mode p_PSTFileMode, string p_filePath, long p_PSTMaxFileSize)
        {
            this.m_splitPstCount = 1;
            this.m_PSTMaxFileSize = TORTEZA.PSTWriter.CommonMessageLiterals.PSTMaxFileSizeLimit;
            CreatePST(p_filePath, p_PSTFileMode,0);

            this.m_pstFileName = m_pstFileName ?? p_filePath;
            this.m_originalPSTFileName = p_filePath;

            // The caller's limit replaces the default here too, once the store is open.
            this.m_PSTMaxFileSize = p_PSTMaxFileSize;

            m_guid = Guid.NewGuid();
        }

        /// <summary>
        /// Method used for creating a new PST file or opening an existing one.
        /// </summary>
        /// <param name="p_filePath"></param>
        private void CreatePST(string p_fileName, TORTEZA.Writer.SysWriterCommon.Mode p_pstFileMode, int p_FileFormat)
        {
            string strLocalMethodName = "createPST";

            try
            {
                //to remove forbidden chars from fileName
                int iPos = p_fileName.LastIndexOf(Path.DirectorySeparatorChar);
                // Splits the path at its last separator. strFileName keeps the separator as its
                // first character; since the separator is one of Path.GetInvalidFileNameChars,
                // RemoveInvalidCharsForPST strips it and the next line adds it back. Example:
                // "C:\out\a:b?.pst" gives "C:\out" and "\a:b?.pst", cleaned to "ab.pst" and
                // rejoined as "C:\out\ab.pst". A path with no separator gives an index of -1,
                // Substring throws, and the outer catch logs it with no session opened.
                string strFilePath = p_fileName.Substring(0, iPos);
                string strFileName = p_fileName.Substring(iPos, (p_fileName.Length - iPos));
                strFileName = RemoveInvalidCharsForPST(strFileName);
                p_fileName = strFilePath + Path.DirectorySeparatorChar + strFileName;

                // APPEND reopens an existing file; any other mode creates a new file and picks a
                // free name if the requested one exists.
                if (p_pstFileMode == TORTEZA.Writer.SysWriterCommon.Mode.APPEND)
                {
                    //Opening the existing data file.
                    try
                    {

                        if (p_fileName == null)
                        {
                            throw new PSTWriterException(PSTErrorCode.PathNull);
                        }

                        m_RDOSessionForDest = new Redemption.RDOSession();
                        // Opens the existing file at the cleaned path with format value 2, and its
                        // IPM root becomes the base for folder paths. This branch does not set
                        // m_pstFileName.
                        m_RDOPstStoreDest = m_RDOSessionForDest.LogonPstStore(p_fileName,2);
                        m_RDOFolderDest = m_RDOPstStoreDest.IPMRootFolder;

                        if (m_RDOSessionForDest == null)
                            throw new PSTWriterException(PSTErrorCode.SessionNull);
                    }
                    catch (Exception ex)
                    {
                        // A failed open is logged and leaves the fields as far as they were
                        // assigned.
                        m_objLogFile.LogError("RedemptionWriter", strLocalMethodName + ":::p_pstFileMode == Mode.APPEND ->" ," Exception :" + ex);
                    }
                }
                else
                {
                    m_RDOSessionForDest = new Redemption.RDOSession();

                    // Suffix counter for this call only; it is unrelated to m_splitPstCount.
                    int fileCount = 1;
                    try
                    {
                        string fileName2 = p_fileName;
                        // Each pass rebuilds the name from the original p_fileName, so suffixes
                        // replace rather than stack. Example: if "box.pst" and "box(1).pst" exist,
                        // the loop tries "box(1).pst" and then settles on "box(2).pst". These
                        // names have no space before the parenthesis, unlike rollover names.
                        while (File.Exists(fileName2))  // if file already exists, this loop appends (x) to the current filename and tries again
                        {
                            string fileNameOnly = Path.GetFileNameWithoutExtension(p_fileName);
                            fileNameOnly = fileNameOnly + "(" + fileCount++ + ").pst";
                            fileName2 = Path.GetDirectoryName(p_fileName);
                            fileName2 = fileName2 + Path.DirectorySeparatorChar + fileNameOnly;
                        }
                        if (m_RDOSessionForDest == null)
                            return;

                        // The store's display name is the chosen file name without its directory
                        // and its first ".pst": "box(2).pst" becomes "box(2)".
                        string strProfileName = fileName2.Substring(fileName2.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                        if (strProfileName.EndsWith(".pst"))
                            strProfileName = strProfileName.Remove(strProfileName.IndexOf(".pst"), 4);
                        // 0 means no format was requested; 2 is used instead, the same value the
                        // APPEND branch passes.
                        if (p_FileFormat == 0)
                        {
                            p_FileFormat =2;
                        }
                        // Creates the store file under the chosen name with the given format and
                        // display name.
                        m_RDOPstStoreDest = m_RDOSessionForDest.LogonPstStore(fileName2, p_FileFormat, strProfileName);
                        // Recorded only after the logon succeeds, so a failed creation leaves
                        // m_pstFileName unset and the constructor falls back to the given path.
                        m_pstFileName = fileName2;
                        // Has Redemption validate the store's IPM folder tree before the tree's
                        // root is taken as the base for folder paths.
                        m_RDOPstStoreDest.ValidateIPMTree();
                        m_RDOFolderDest = m_RDOPstStoreDest.IPMRootFolder;
                    }
                    catch (Exception ex1)
                    {
                        m_objLogFile.LogError("RedemptionWriter", strLocalMethodName + ":::else ->" , " Exception :" + ex1);
                    }
                }
             
            }
            
            catch (Exception ex)
            {
                // Catches the path-splitting failures above; nothing is rethrown to the
                // constructor.
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, " Exception :" + ex);
            }
        }

        /// <summary>
        /// For invalid char removal.
        /// </summary>
        /// <param name="p_strName"></param>
        /// <returns></returns>
        private string RemoveInvalidCharsForPST(string p_strName)
        {
            // Null or empty input is returned unchanged.
            if (!string.IsNullOrEmpty(p_strName))
            {
                // Each character in Path.GetInvalidFileNameChars is removed outright, not
                // replaced, unlike removeInvalidChar, which substitutes '_'. Example: "\Mail:
                // box?.pst" becomes "Mail box.pst".
                foreach (char chrInvalidChar in Path.GetInvalidFileNameChars())
                {
                    if (p_strName.Contains(chrInvalidChar.ToString()))
                        p_strName = p_strName.Replace(chrInvalidChar.ToString(), "");
                }
                p_strName = p_strName.Replace(@":", "");
            }
            return p_strName;
        }

        /// <summary>
        /// Method to create a folder in pst under the logon profile.
        /// </summary>
        /// <param name="p_strFolderName"></param>
        /// <returns></returns>
        public override bool AddFolder(TORTEZA.SysMessagingItems.Folder p_objFolder)
        {
            string strLocalMethodName = "AddFolder";
            bool success = false;
            Redemption.RDOFolder destinationFolder = null;
            try
            {
                // A null folder throws PSTWriterException into the outer catch, so the method
                // returns false.
                if (p_objFolder == null)
                    throw new PSTWriterException(PSTErrorCode.ObjectNull);

                try
                {
                    // Creates or finds every segment of the folder's path; a non-null result means
                    // the deepest segment exists.
                    destinationFolder = CreateRDOFolder(p_objFolder);
                    if (destinationFolder != null)
                    {
                        success = true;
                    }
                }catch(Exception ex)
                {
                    m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, " Exception :" + ex);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
            }
            finally
            {
                // The returned folder is needed only to prove that it exists, so its COM reference
                // is released at once. CreateRDOFolder never returns m_RDOFolderDest itself, so
                // the shared root is not released here.
                if (destinationFolder != null)
                    Marshal.ReleaseComObject(destinationFolder);
                destinationFolder = null;
                p_objFolder = null;
            }
            // True only when the full path now exists in the store.
            return success;
        }

        /// <summary>
        /// split the pst if the max size exceeded
        /// </summary>
        /// <param name="f_fileName"></param>
        private void SplitPSTIfMaxSizeExceeded(GenericMessageItem f_messageItem, out long p_Size)
        {
            long _ItemSize = 0;
            // p_Size is assigned first so the out parameter has a value even if the type lookup
            // throws.
            p_Size = _ItemSize;
            System.IO.FileInfo fileInfo = null;
            try
            {
                try
                {
                    // Reads the item's Size through its concrete type. A type not listed leaves
                    // the size at 0, so only the file's own length counts. A mismatched runtime
                    // type throws InvalidCastException, which the inner catch logs before the
                    // check continues with size 0.
                    switch (f_messageItem.m_objIPMClassType)
                    {
                        case SysMessaging.IPMClassType.IPM_Message:
                            _ItemSize = ((TORTEZA.SysMessagingItems.Mail)f_messageItem).Size;
                            break;
                        case SysMessaging.IPMClassType.IPM_Contact:
                            _ItemSize = ((TORTEZA.SysMessagingItems.ContactItem)f_messageItem).Size;
                            break;
                        case SysMessaging.IPMClassType.IPM_DistList:
                            _ItemSize = ((TORTEZA.SysMessagingItems.DistListItem)f_messageItem).Size;
                            break;
                        case SysMessaging.IPMClassType.IPM_Appointment:
                            _ItemSize = ((TORTEZA.SysMessagingItems.AppointmentItem)f_messageItem).Size;
                            break;
                        case SysMessaging.IPMClassType.IPM_Task:
                            _ItemSize = ((TORTEZA.SysMessagingItems.TaskItem)f_messageItem).Size;
                            break;
                        case SysMessaging.IPMClassType.IPM_StickyNotes:
                            _ItemSize = ((TORTEZA.SysMessagingItems.NoteItem)f_messageItem).Size;
                            break;
                        case SysMessaging.IPMClassType.IPM_Activity:
                            _ItemSize = ((TORTEZA.SysMessagingItems.JournalItem)f_messageItem).Size;
                            break;
                    }
                }
                catch(Exception ex)
                {
                    m_objLogFile.LogError("RedemptionWriter", "SplitPSTIfMaxSizeExceeded", " Exception in first try blcok:" + ex);
                }
                // The caller receives the size found, or 0.
                p_Size = _ItemSize;

                try
                {
                    // The file is measured only when it exists; Refresh makes Length reflect the
                    // size on disk at this moment, including data Redemption has written.
                    if (!string.IsNullOrEmpty(m_pstFileName) && File.Exists(m_pstFileName))
                    {
                        fileInfo = new System.IO.FileInfo(m_pstFileName);
                        fileInfo.Refresh();
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError("RedemptionWriter", "SplitPSTIfMaxSizeExceeded", " Exception At Split:" + ex);
                }
                // Byte comparison. With a limit of 48318382080 (45 * 1024^3, as
                // splitSizeBasedOnOutlook produces for 45), a file of 48318000000 bytes plus a
                // 400000-byte item gives 48318400000, which reaches the limit and triggers a split
                // before the item is written.
                if ((fileInfo.Length + _ItemSize) >= m_PSTMaxFileSize)
                {
                    try
                    {
                        // Rollover names come from the original path, not the current file, so the
                        // third file is "box (2).pst" and not "box (1) (1).pst".
                        System.IO.FileInfo _originalFileInfo = new System.IO.FileInfo(m_originalPSTFileName);
                        string directory = _originalFileInfo.Directory.FullName;
                        string filename = Path.GetFileNameWithoutExtension(m_originalPSTFileName);

                        // Skips numbers already used on disk. Example: with the counter at 1 and
                        // "box (1).pst" present, the loop stops at 2 and the new file is "box
                        // (2).pst"; the counter then becomes 3 for the next split.
                        while (File.Exists(Path.Combine(directory, filename + " (" + m_splitPstCount + ").pst")))
                        {
                            m_splitPstCount++;
                        }

                        m_pstFileName = Path.Combine(directory, filename + " (" + m_splitPstCount + ").pst");
                        m_splitPstCount++;

                        // Closes the current store and opens the new file, so the item about to be
                        // written lands in the new file.
                        splitNewPST(m_pstFileName);
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError("RedemptionWriter", "SplitPSTIfMaxSizeExceeded::: Else Splitting pst ->" ," Exception :" + ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the size comparison or the split end here and are only logged;
                // the item is then written to whichever store is open.
                m_objLogFile.LogError("RedemptionWriter", "SplitPSTIfMaxSizeExceeded", " Exception :" + ex);
            }
            finally
            {
                fileInfo = null;
            }
        }

       /// <summary>
       /// Adds a list of messages to a PST folder.
       /// </summary>
       /// <param name="p_objFolder"></param>
       /// <param name="p_objItems"></param>
       /// <returns></returns>
        public override bool AddFolderItems(TORTEZA.SysMessagingItems.Folder p_objFolder, TORTEZA.SysMessagingItems.GenericMessageItem[] p_objItems)
        {
            string strLocalMethodName = "AddFolderItems";
            bool success = false;
            string fileName = string.Empty;

            string strFolderPath = string.Empty;
            try
            {
                // Copied once so Add can rewrite it by reference. For mail items, the rewritten
                // value ("($Inbox)" becoming "Inbox") carries over to the following items and to
                // their ItemInfo.FolderPath.
                string strFolderPathWithoutSplit = p_objFolder.m_folderPath.ToString();
                // A null array throws here, is logged by the outer catch, and ends the method with
                // no events raised.
                foreach (TORTEZA.SysMessagingItems.GenericMessageItem objItem in p_objItems)
                {
                    // A new ItemInfo for each item, so the events of one item never carry fields
                    // from another.
                    ItemInfo objInfo = new ItemInfo();
                    success = false;
                    // ReaderID comes from the folder's mailbox identifier; the same value is set
                    // for every item of the call.
                    strFolderPath = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;
                    objInfo.FolderPath = strFolderPathWithoutSplit;
                    objInfo.ReaderID = strFolderPath;
                    try
                    {
                        // A null entry skips Add, so success stays false and the entry is reported
                        // as a failure.
                        if (objItem != null)
                        {
                            Add(ref success, ref strFolderPathWithoutSplit, objItem, ref objInfo);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError("RedemptionWriter", strLocalMethodName + " Outer", " Exception :" + ex);
                    }
                    finally
                    {
                        // The finally raises exactly one event per array entry, even when Add
                        // throws.
                        if (success)
                            RaiseOnExportSuccess(objInfo);
                        else
                        {
                            objInfo.ErrorMsg = "Fail To Export";
                            RaiseOnExportFailure(objInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName + " Inner", " Exception :" + ex);
            }            
            finally
            {
                p_objFolder = null;
            }
            // Reflects only the last entry: earlier failures are visible through the failure
            // events but not in the return value, and an empty array returns false.
            return success;
        }

        /// <summary>
        /// Same per-entry flow as the overload above, over CreateParams wrappers; a null
        /// CreateParams entry throws inside the per-entry try and is reported as a failure.
        /// </summary>
        public override bool AddFolderItems(TORTEZA.SysMessagingItems.Folder p_objFolder, TORTEZA.Writer.CreateParams[] p_objParams)
        {
            string strLocalMethodName = "AddFolderItems";
            bool success = false;
            string fileName = string.Empty;
            string strFolderPath = string.Empty;
            // Starts true and turns false on any failed entry, so a null or empty array returns
            // true.
            bool isSuccess = true;
            try
            {
                string strFolderPathWithoutSplit = p_objFolder.m_folderPath.ToString();
                // A null or empty array raises no events.
                if (p_objParams != null && p_objParams.Length != 0)
                {
                    for (int i = 0; i < p_objParams.Length; i++)
                    {
                        ItemInfo objInfo = new ItemInfo();
                        success = false;
                        strFolderPath = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;
                        objInfo.FolderPath = strFolderPathWithoutSplit;
                        objInfo.ReaderID = strFolderPath;
                        try
                        {
                            if (p_objParams[i].objGenericMsgItem != null)
                            {
                                Add(ref success, ref strFolderPathWithoutSplit, p_objParams[i].objGenericMsgItem, ref objInfo);
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError("RedemptionWriter", strLocalMethodName + " Outer", " Exception :" + ex);
                        }
                        finally
                        {
                            if (success)
                                RaiseOnExportSuccess(objInfo);
                            else
                            {
                                isSuccess = false;
                                objInfo.ErrorMsg = "Fail To Export";
                                RaiseOnExportFailure(objInfo);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName + " Inner", " Exception :" + ex);
            }
            finally
            {
                p_objFolder = null;
            }
            // True only when every entry was written.
            return isSuccess;
        }

        /// <summary>
        /// split the pst if the max size exceeded
        /// </summary>
        /// <param name="f_fileName"></param>
        private void SplitPSTIfMaxSizeExceeded(GenericMessageItem f_messageItem)
        {
            // Same type-based size lookup as the out overload, but without a separate catch for it
            // and without an existence check; a missing file makes FileInfo.Length throw into the
            // catch at the end.
            long _ItemSize = 0;
            try
            {
                switch (f_messageItem.m_objIPMClassType)
                {
                    case SysMessaging.IPMClassType.IPM_Message:
                        _ItemSize = ((TORTEZA.SysMessagingItems.Mail)f_messageItem).Size;
                        break;
                    case SysMessaging.IPMClassType.IPM_Contact:
                        _ItemSize = ((TORTEZA.SysMessagingItems.ContactItem)f_messageItem).Size;
                        break;
                    case SysMessaging.IPMClassType.IPM_DistList:
                        _ItemSize = ((TORTEZA.SysMessagingItems.DistListItem)f_messageItem).Size;
                        break;
                    case SysMessaging.IPMClassType.IPM_Appointment:
                        _ItemSize = ((TORTEZA.SysMessagingItems.AppointmentItem)f_messageItem).Size;
                        break;
                    case SysMessaging.IPMClassType.IPM_Task:
                        _ItemSize = ((TORTEZA.SysMessagingItems.TaskItem)f_messageItem).Size;
                        break;
                    case SysMessaging.IPMClassType.IPM_StickyNotes:
                        _ItemSize = ((TORTEZA.SysMessagingItems.NoteItem)f_messageItem).Size;
                        break;
                    case SysMessaging.IPMClassType.IPM_Activity:
                        _ItemSize = ((TORTEZA.SysMessagingItems.JournalItem)f_messageItem).Size;
                        break;
                }

                System.IO.FileInfo _pstFile = new System.IO.FileInfo(m_pstFileName);
                _pstFile.Refresh();
                //subtracting 100 mb to the available space so that it does not errors
                long _Subtractmb = 104857600;
                // Here the limit is read as gigabytes less 100 MiB: a limit of 45 gives 45 *
                // 1073741824 - 104857600 = 48213524480 bytes. The multiplication runs in long
                // arithmetic because m_PSTMaxFileSize is a long.
                long _SplitPST = (m_PSTMaxFileSize * 1024 * 1024 * 1024) - _Subtractmb;

                // A split happens when the file plus the incoming item would reach that threshold;
                // naming and switching then follow the same steps as in the out overload.
                if ((_pstFile.Length + _ItemSize) >= _SplitPST)
                {
                    try
                    {
                        System.IO.FileInfo _originalFileInfo = new System.IO.FileInfo(m_originalPSTFileName);
                        string directory = _originalFileInfo.Directory.FullName;
                        string filename = Path.GetFileNameWithoutExtension(m_originalPSTFileName);

                        while (File.Exists(Path.Combine(directory, filename + " (" + m_splitPstCount + ").pst")))
                        {
                            m_splitPstCount++;
                        }

                        m_pstFileName = Path.Combine(directory, filename + " (" + m_splitPstCount + ").pst");
                        m_splitPstCount++;

                        splitNewPST(m_pstFileName);
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError("RedemptionWriter", "SplitPSTIfMaxSizeExceeded::: Else Splitting pst ->", " Exception :" + ex);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", "SplitPSTIfMaxSizeExceeded", " Exception :" + ex);
            }
        }


        /// <summary>
        /// Adds an outlook message to a PST folder .. Method defination is in parent class..method      
        /// </summary>
        /// <param name="p_objFolder"></param>
        /// <param name="p_objItem"></param>
        /// <returns></returns>
        public override bool AddItem(TORTEZA.SysMessagingItems.Folder p_objFolder, TORTEZA.Writer.CreateParams p_objParams)
        {
            bool success = false;
            string fileName = string.Empty;

            string folderPath = string.Empty;
            string strFolderPath = string.Empty;

            // Created before the try so the finally can always report it.
            ItemInfo objInfo = new ItemInfo();
            try
            {
                // Returning here still runs the finally, so a null folder is reported through
                // RaiseOnExportFailure.
                if (p_objFolder == null)
                {
                    return false;
                }
                if (!string.IsNullOrEmpty(p_objFolder.m_folderPath))
                {
                    // The folder path as text. An item in a folder without a path later fails,
                    // because CreateFolderIfNotPresent resolves no destination folder for an empty
                    // path.
                    folderPath = p_objFolder.m_folderPath.ToString();
                }

                // Example: "D:\work\tmp\" becomes "D:\work\tmp\Attachments"; without a temp path
                // the relative default is restored. A null p_objParams throws here and is reported
                // as a failure.
                if (!string.IsNullOrEmpty(p_objParams.TempStorageFolderPath))
                {
                    m_strTempFolderPath = p_objParams.TempStorageFolderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + "Attachments";
                }
                else
                {
                    m_strTempFolderPath = "Attachments"; 
                }

                // Created up front because every attachment path below writes into this folder.
                if (!Directory.Exists(m_strTempFolderPath))
                {
                    Directory.CreateDirectory(m_strTempFolderPath);
                }
                // A missing link in the folder-ID chain is ignored; the item is still exported,
                // with ReaderID left unset in its events.
                try
                {
                    strFolderPath = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;
                    objInfo.FolderPath = folderPath;
                    objInfo.ReaderID = strFolderPath;
                }
                catch { }
                // Nothing is written when there is no item, and the finally then reports a
                // failure.
                if (p_objParams != null && p_objParams.objGenericMsgItem != null)
                {
                    Add(ref success, ref folderPath, p_objParams.objGenericMsgItem, ref objInfo);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", "AddItem", ex);
            }
            finally
            {
                if (success)
                    RaiseOnExportSuccess(objInfo);
                else
                {
                    objInfo.ErrorMsg = "Fail To Export";
                    RaiseOnExportFailure(objInfo);
                }
            }
            return success;
        }

        /// <summary>
        /// Saves the item to the PST according to its type.
        /// </summary>
        /// <param name="f_itemCreated"></param>
        /// <param name="FolderPath"></param>
        /// <param name="f_messageItem"></param>
        private void Add(ref bool f_itemCreated, ref string FolderPath, GenericMessageItem f_messageItem, ref ItemInfo f_InfoObj)
        {
            TORTEZA.SysMessagingItems.Mail _mailItem = null;
            long _Size = 0;
            // The size check runs before every write so that a file near its limit is rolled over
            // before the item is added; the returned size is not used further here.
            SplitPSTIfMaxSizeExceeded(f_messageItem, out _Size);
            // Re-arms the retry loops in the save methods for each item. Those loops keep retrying
            // Save after a disk-full error only while this stays true.
            DiskFullContinue = true;
            // AddFolderItems does not create the temp folder itself, so its existence is ensured
            // here for every item.
            if (!Directory.Exists(m_strTempFolderPath))
            {
                Directory.CreateDirectory(m_strTempFolderPath);
            }
            // Items of a type not listed here leave f_itemCreated as the caller set it, which is
            // false in every caller in this class, and fill no ItemInfo fields.
            switch (f_messageItem.m_objIPMClassType)
            {
                case SysMessaging.IPMClassType.IPM_Message:
                    _mailItem = (TORTEZA.SysMessagingItems.Mail)f_messageItem;
                    string strEmlPath = _mailItem.m_strEMLFilePath;
                    string newPstFileName = null;
                    // Source folder names in parentheses are mapped to the standard folder names;
                    // FolderPath is a ref parameter, so the caller's variable keeps the rewritten
                    // path.
                    if (!string.IsNullOrEmpty(FolderPath))
                    {
                        if (FolderPath.Contains("($Inbox)"))
                        {
                            FolderPath = FolderPath.Replace("($Inbox)", "Inbox");
                        }
                        if (FolderPath.Contains("($Sent)"))
                        {
                            FolderPath = FolderPath.Replace("($Sent)", "Sent Items");
                        }
                        if (FolderPath.Contains("($Drafts)"))
                        {
                            FolderPath = FolderPath.Replace("($Drafts)", "Drafts");
                        }
                    }
                    // Writes the mail by import or field mapping with duplicate checking off; the
                    // file name is passed through and comes back unchanged.
                    f_itemCreated = saveSysEmailToPST(_mailItem, strEmlPath, FolderPath, m_pstFileName, out newPstFileName, false);

                    // One retry only, and only when the save failed with the size error that sets
                    // m_MaxSizeExceeded. By then m_PSTMaxFileSize holds splitSizeBasedOnOutlook's
                    // byte count, so the size check measures the file against it, may switch to a
                    // new file, and the item is saved again there.
                    if (!f_itemCreated && m_MaxSizeExceeded)
                    {
                        //split (if already splitted else normal)
                        try
                        {
                            SplitPSTIfMaxSizeExceeded(f_messageItem, out _Size);
                            f_itemCreated = saveSysEmailToPST(_mailItem, strEmlPath, FolderPath, m_pstFileName, out newPstFileName, false);
                        }
                        catch(Exception ex)
                        {
                            m_MaxSizeExceeded = false;
                        }
                        // Cleared on every path, so the next item starts without a pending retry.
                        m_MaxSizeExceeded = false;
                    }
                    // Mail events carry subject, type and EML path; the other types below carry
                    // only their type, and appointments also their ICS path.
                    f_InfoObj.Subject = _mailItem.Subject;
                    f_InfoObj.Type = TORTEZA.Writer.ItemType.Mail;
                    f_InfoObj.EmlPath = _mailItem.m_strEMLFilePath;
                    break;
                case SysMessaging.IPMClassType.IPM_Contact:
                    // Contacts, distribution lists, appointments, tasks, notes and journal entries
                    // follow the same pattern as mail: save, one split-and-retry on the size
                    // error, then clear the flag.
                    f_itemCreated = SaveContactToPST(f_messageItem, FolderPath);
                    if (!f_itemCreated && m_MaxSizeExceeded)
                    {
                        //split (if already splitted else normal)
                        try
                        {
                            SplitPSTIfMaxSizeExceeded(f_messageItem, out _Size);
                            f_itemCreated = SaveContactToPST(f_messageItem, FolderPath);
                        }
                        catch (Exception ex)
                        {

                            m_MaxSizeExceeded = false;
                        }
                        m_MaxSizeExceeded = false;
                    }
                    f_InfoObj.Type = TORTEZA.Writer.ItemType.Contact;
                    break;
                case SysMessaging.IPMClassType.IPM_DistList:
                    f_itemCreated = SaveDistListToPST(f_messageItem, FolderPath);
                    if (!f_itemCreated && m_MaxSizeExceeded)
                    {
                        //split (if already splitted else normal)
                        try
                        {
                            SplitPSTIfMaxSizeExceeded(f_messageItem, out _Size);
                            f_itemCreated = SaveDistListToPST(f_messageItem, FolderPath);
                        }
                        catch (Exception ex)
                        {

                            m_MaxSizeExceeded = false;
                        }
                        m_MaxSizeExceeded = false;
                    }

                    f_InfoObj.Type = TORTEZA.Writer.ItemType.DistList;
                    break;
                case SysMessaging.IPMClassType.IPM_Appointment:
                    f_itemCreated = SaveAppointmentToPST(f_messageItem, FolderPath);
                    if (!f_itemCreated && m_MaxSizeExceeded)
                    {
                        //split (if already splitted else normal)
                        try
                        {
                            SplitPSTIfMaxSizeExceeded(f_messageItem, out _Size);
                            f_itemCreated = SaveAppointmentToPST(f_messageItem, FolderPath);
                        }
                        catch (Exception ex)
                        {

                            m_MaxSizeExceeded = false;
                        }
                        m_MaxSizeExceeded = false;
                    }

                    f_InfoObj.Type = TORTEZA.Writer.ItemType.Appointment;
                    // The ICS path is read through a second cast and is recorded even when the
                    // save failed.
                    f_InfoObj.EmlPath = ((TORTEZA.SysMessagingItems.AppointmentItem)f_messageItem).ICSPath;
                    break;
                case SysMessaging.IPMClassType.IPM_Task:
                    f_itemCreated = SaveTaskItemToPST(f_messageItem, FolderPath);

                    if (!f_itemCreated && m_MaxSizeExceeded)
                    {
                        //split (if already splitted else normal)
                        try
                        {
                            SplitPSTIfMaxSizeExceeded(f_messageItem, out _Size);
                            f_itemCreated = SaveTaskItemToPST(f_messageItem, FolderPath);
                        }
                        catch (Exception ex)
                        {

                            m_MaxSizeExceeded = false;
                        }
                        m_MaxSizeExceeded = false;
                    }

                    f_InfoObj.Type = TORTEZA.Writer.ItemType.Task;
                    break;
                case SysMessaging.IPMClassType.IPM_StickyNotes:
                    f_itemCreated = SaveNoteItemToPST(f_messageItem, FolderPath);
                    if (!f_itemCreated && m_MaxSizeExceeded)
                    {
                        //split (if already splitted else normal)
                        try
                        {
                            SplitPSTIfMaxSizeExceeded(f_messageItem, out _Size);
                            f_itemCreated = SaveNoteItemToPST(f_messageItem, FolderPath);
                        }
                        catch (Exception ex)
                        {

                            m_MaxSizeExceeded = false;
                        }
                        m_MaxSizeExceeded = false;
                    }
                    f_InfoObj.Type = TORTEZA.Writer.ItemType.Note;
                    break;
                case SysMessaging.IPMClassType.IPM_Activity:
                    f_itemCreated = SaveJournalItemToPST(f_messageItem, FolderPath);
                    if (!f_itemCreated && m_MaxSizeExceeded)
                    {
                        //split (if already splitted else normal)
                        try
                        {
                            SplitPSTIfMaxSizeExceeded(f_messageItem, out _Size);
                            f_itemCreated = SaveJournalItemToPST(f_messageItem, FolderPath);
                        }
                        catch (Exception ex)
                        {

                            m_MaxSizeExceeded = false;
                        }
                        m_MaxSizeExceeded = false;
                    }

                    f_InfoObj.Type = TORTEZA.Writer.ItemType.Journal;
                    break;
            }
            f_messageItem = null;
        }

        /// <summary>
        /// Method used for checking hardc disk drive status before writing emails to pst
        /// </summary>
        /// <param name="p_ItemSize"></param>
        /// <returns></returns>
        private bool checkForDriveFull(long p_ItemSize)
        {
            bool _rtnStatus = false;
            try
            {
                // The drive root is the first three characters of the PST path, such as "D:\" from
                // "D:\out\box.pst"; a UNC path or a null name throws and is logged.
                System.IO.DriveInfo DInfo = new System.IO.DriveInfo(m_pstFileName.Substring(0, 3));
                // Only raises the drive-full notification; the method returns false in every case.
                if (DInfo.TotalFreeSpace < p_ItemSize)
                {
                    RaiseOnExportDriveFull();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", "checkForDriveFull", " Exception :" + ex);
            }
            return _rtnStatus;
        }

        /// <summary>
        /// CloseExistingSession
        /// </summary>
        private void CloseExistingSession()
        {
            // Logs off and releases the session only when it is logged on; the store and root
            // folder references are released either way, so splitNewPST can open the next file
            // with fresh references.
            if (m_RDOSessionForDest != null && m_RDOSessionForDest.LoggedOn)
            {
                m_RDOSessionForDest.Logoff();
                Marshal.ReleaseComObject(m_RDOSessionForDest);
                m_RDOSessionForDest = null;
            }
            if (m_RDOPstStoreDest != null)
            {
                Marshal.ReleaseComObject(m_RDOPstStoreDest);
                m_RDOPstStoreDest = null;
            }
            if (m_RDOFolderDest != null)
            {
                Marshal.ReleaseComObject(m_RDOFolderDest);
                m_RDOFolderDest = null;
            }
        }

        /// <summary>
        /// Method used for saving Appointment to Outlook pst file.
        /// </summary>
        /// <param name="p_OutlookFolderName"></param>
        /// <param name="p_FolderPath"></param>
        /// <param name="p_messageItem"></param>
        /// <returns>bool: returns true or false on success or failure.</returns>
        private bool SaveAppointmentToPST(GenericMessageItem p_messageItem, string FolderPath)
        {
            #region variable declaration starts

            string strLocalMethodName = "SaveAppointmentToPST";

            Redemption.RDOFolder objPSTFolder = null;
            Redemption.RDOAppointmentItem objNewAppointment = null;
            Redemption.RDOItems pstItems = null;
            TORTEZA.SysMessagingItems.AppointmentItem objSysAppointment = null;
            string TempICSPath = null;
            bool success = false;
            #endregion variable declaration ends

            try
            {
                // Resolved before the cast, so the folder exists even if the item turns out not to
                // be an appointment; a null folder makes the Items access below throw into the
                // outer catch.
                objPSTFolder = CreateFolderIfNotPresent(FolderPath);
                // An item of another type throws InvalidCastException into the outer catch and the
                // method returns false.
                objSysAppointment = (TORTEZA.SysMessagingItems.AppointmentItem)p_messageItem;
                if (objSysAppointment != null)
                {
                    // Import is used only when an ICS file is named and the item is under 52428800
                    // bytes (50 * 1024 * 1024); larger items and items without an ICS file are
                    // mapped field by field through setProperties.
                    TempICSPath = objSysAppointment.ICSPath;
                    //if split is not present
                    if (!string.IsNullOrEmpty(TempICSPath) && objSysAppointment.Size < 52428800)
                    {
                        // Kept in a local so the finally can release the Items collection.
                        pstItems = objPSTFolder.Items;
                        objNewAppointment = (Redemption.RDOAppointmentItem)(pstItems.Add(Redemption.rdoItemType.olAppointmentItem));
                        try
                        {
                            //set appointment properties
                            objNewAppointment.Import(TempICSPath, Redemption.rdoSaveAsType.olICal);
                            // Retries while DiskFullContinue holds: a disk-full error raises the
                            // notification and loops to try Save again, while any other error is
                            // logged and stops with success false. Because Save errors are handled
                            // inside the loop, the bare catch after it runs only when Import
                            // throws; it then builds and saves a second appointment through
                            // setProperties and leaves the partly imported one unsaved.
                            while (DiskFullContinue)
                            {
                                try
                                {
                                    objNewAppointment.Save();
                                    success = true;
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    if (ex.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                                    {
                                        RaiseOnExportDriveFull();
                                    }
                                    else
                                    {
                                        m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
                                        success = false;
                                        break;
                                    }
                                    success = false;
                                }
                            }
                        }
                        catch
                        {
                            //if import of ics fails then will perform manual processing
                            if (setProperties(objSysAppointment, objPSTFolder))
                                success = true;
                        }
                    }
                    else//if split present all members are manually mapped in appointmentitem
                    {
                        // Field mapping builds and saves its own appointment in the same folder.
                        if (setProperties(objSysAppointment, objPSTFolder))
                            success = true;
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors reaching here, such as a failed cast or folder lookup, still raise the
                // drive-full notification when their message says the disk is full.
                if (ex.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                {
                    RaiseOnExportDriveFull();                  
                }
                success = false;
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, " Exception :" + ex);
                success = false;
            }
            finally
            {
                // Releases the folder, the new appointment and the Items collection; the ICS file
                // itself is left in place.
                if (objPSTFolder != null)
                {
                    Marshal.ReleaseComObject(objPSTFolder);
                    objPSTFolder = null;
                }
                if (objNewAppointment != null)
                {
                    Marshal.ReleaseComObject(objNewAppointment);
                    objNewAppointment = null;
                }
                if (pstItems != null)
                {
                    Marshal.ReleaseComObject(pstItems);
                    pstItems = null;
                }

                objSysAppointment = null;
                TempICSPath = null;
               
            }
            return success;

        }

        /// <summary>
        /// Creates an appointment in the folder from the appointment's fields and saves it, when its ICS file can't be imported.
        /// </summary>
        /// <param name="p_objAppointment">SYSObject.</param>
        /// <param name="p_objFolder">The PST folder.</param>
        /// <returns>True when the appointment was saved.</returns>
        private bool setProperties(SysMessaging.AppointmentItem p_objAppointment, Redemption.RDOFolder p_objFolder)
        {
            string strLocalMethodName = "setProperties";
            Redemption.RDOAppointmentItem objNewAppointment = null;
            bool success = false;
            try
            {
                // Creates a fresh appointment, so when this runs after a failed ICS import the
                // partly filled item in SaveAppointmentToPST is not reused.
                objNewAppointment = (Redemption.RDOAppointmentItem)(p_objFolder.Items.Add(Redemption.rdoItemType.olAppointmentItem));
                AppointmentItemToRDOAppt(p_objAppointment, ref objNewAppointment);
                // Same retry rule as the other save loops: retry after a disk-full notification,
                // stop on any other error.
                while (DiskFullContinue)
                {
                    try
                    {
                        objNewAppointment.Save();
                        success = true;
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                        {
                            RaiseOnExportDriveFull();
                        }
                        else
                        {
                            m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
                            success = false;
                            break;
                        }
                        success = false;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
                success = false;
            }
            finally
            {
                if (objNewAppointment != null)
                {
                    Marshal.ReleaseComObject(objNewAppointment);
                    objNewAppointment = null;
                }
            }
            return success;
        }

        /// <summary>
        /// Maps the fields and attachments of an appointment to a Redemption appointment.
        /// </summary>
        /// <param name="f_objAppointment">SYSObject.</param>
        /// <param name="f_objRDOAppointment">PST Object.</param>
        private void AppointmentItemToRDOAppt(SysMessaging.AppointmentItem f_objAppointment, ref Redemption.RDOAppointmentItem f_objRDOAppointment)
        {
            string strLocalMethodName = "AppointmentItemToRDOAppt";
            try
            {
                // MessageClass is set explicitly because the item is filled by hand rather than
                // from an ICS file.
                f_objRDOAppointment.MessageClass = "IPM.Appointment";
                f_objRDOAppointment.Subject = f_objAppointment.Subject;
                f_objRDOAppointment.Location = f_objAppointment.Location;
                // Body and HTMLBody are each assigned only when present.
                if (!string.IsNullOrEmpty(f_objAppointment.Body))
                    f_objRDOAppointment.Body = f_objAppointment.Body;
                if (!string.IsNullOrEmpty(f_objAppointment.HTMLBody))
                    f_objRDOAppointment.HTMLBody = f_objAppointment.HTMLBody;
                // DateTime.MinValue and MaxValue mark unset source dates throughout this class;
                // such values are never written.
                if (f_objAppointment.Start != DateTime.MinValue && f_objAppointment.Start != DateTime.MaxValue)
                    f_objRDOAppointment.Start = f_objAppointment.Start;
                if (f_objAppointment.End != DateTime.MinValue && f_objAppointment.End != DateTime.MaxValue)
                    f_objRDOAppointment.End = f_objAppointment.End;
                // Categories sit in their own try, so a value the store rejects is logged without
                // stopping the rest of the mapping.
                try
                {
                    f_objRDOAppointment.Categories = f_objAppointment.Categories;
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, "error in setting categories", ex);
                }
                // Only 0 to 2 is copied; any other value leaves the new item's default importance.
                if (f_objAppointment.Importance >= 0 && f_objAppointment.Importance <= 2)
                    f_objRDOAppointment.Importance = f_objAppointment.Importance;
                f_objRDOAppointment.Sensitivity = f_objAppointment.Sensitivity;
                // Reminder fields are copied only when the source has a reminder, so an unset
                // reminder time is never written.
                if (f_objAppointment.ReminderSet)
                {
                    f_objRDOAppointment.ReminderSet = f_objAppointment.ReminderSet;
                    if (f_objAppointment.ReminderTime != DateTime.MinValue && f_objAppointment.ReminderTime != DateTime.MaxValue)
                        f_objRDOAppointment.ReminderTime = f_objAppointment.ReminderTime;
                }
                f_objRDOAppointment.UnRead = f_objAppointment.UnRead;
                // The caller type string tells MapToRDOEmbeddedAttachmentObject to treat the
                // parent as an appointment when it turns embedded items into .msg attachments.
                AddAttachmentsToRDOItem("torteza.sysmessagingitems.appointmentitem", f_objRDOAppointment, f_objRDOAppointment.Attachments, f_objAppointment.Attachments);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
            }
        }

        private void constructweekdaysstring()
        {
            
        }

        /// <summary>
        /// add ocntacts to pst.
        /// </summary>
        /// <param name="p_OutlookFolderName"></param>
        /// <param name="p_FolderPath"></param>
        /// <param name="p_messageItem"></param>
        /// <returns></returns>
        private bool SaveContactToPST(GenericMessageItem p_messageItem, string FolderPath)
        {
            string strLocalMethodName = "SaveContactToPST";
            Redemption.RDOFolder objPSTFolder = null;
            TORTEZA.SysMessagingItems.ContactItem ContItem = null;
            Redemption.RDOContactItem objNewContact = null;
            bool success = false;
            try
            {
                // The folder is resolved from the full path on each call; a null result makes
                // Items.Add throw into the outer catch.
                objPSTFolder = CreateFolderIfNotPresent(FolderPath);
                // An item of another type throws InvalidCastException, which the outer catch logs.
                ContItem = (TORTEZA.SysMessagingItems.ContactItem)p_messageItem;
                // The contact is created in the folder before the choice between vCard import and
                // field mapping.
                objNewContact = (Redemption.RDOContactItem)(objPSTFolder.Items.Add(Redemption.rdoItemType.olContactItem));
                try
                {
                    // vCard import is used when a vCard file is named and the item is under
                    // 52428800 bytes (50 MiB); otherwise the fields are mapped by
                    // SetContactProperties.
                    if (!string.IsNullOrEmpty(ContItem.VCardPath) && ContItem.Size < 52428800)
                    {
                        objNewContact.Import(ContItem.VCardPath, Redemption.rdoSaveAsType.olVCard);
                        // A Save error whose message contains 0x8004060C swaps in the
                        // Outlook-based byte limit and sets m_MaxSizeExceeded so Add can split and
                        // retry; the error then counts as a non-disk error, is logged, and ends
                        // the loop.
                        while (DiskFullContinue)
                        {
                            try
                            {
                                objNewContact.Save();
                                success = true;
                                break;
                            }
                            catch (Exception ex)
                            {
                                if (ex.Message.Contains("0x8004060C"))
                                {
                                    try
                                    {
                                        m_PSTMaxFileSize = splitSizeBasedOnOutlook();
                                        m_MaxSizeExceeded = true;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                if (ex.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                                {
                                    RaiseOnExportDriveFull();
                                }
                                else
                                {
                                    m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
                                    success = false;
                                    break;
                                }
                                success = false;
                            }
                        }
                    }
                    else
                    {
                        //if there is no vcf then will do manual mapping
                        SetContactProperties(ContItem, ref objNewContact);
                    }
                }
                catch (Exception ex)
                {
                    // An Import or mapping failure is logged, and the save loop below still runs,
                    // saving whatever the contact holds.
                    m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, " Exception :" + ex);
                }
                // Runs after both branches: a mapped contact is saved for the first time here, and
                // an imported contact that already saved is saved again.
                while (DiskFullContinue)
                {
                    try
                    {
                        objNewContact.Save();
                        success = true;
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("0x8004060C"))
                        {
                            try
                            {
                                m_PSTMaxFileSize = splitSizeBasedOnOutlook();
                                m_MaxSizeExceeded = true;
                            }
                            catch (Exception)
                            {
                            }
                        }
                        if (ex.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                        {
                            RaiseOnExportDriveFull();
                        }
                        else
                        {
                            m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
                            success = false;
                            break;
                        }
                        success = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers the folder lookup, the cast and the item creation.
                if (ex.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                {
                    RaiseOnExportDriveFull();
                }
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, " Exception :" + ex);
                success = false;
            }
            finally
            {
                if (objPSTFolder != null)
                {
                    Marshal.ReleaseComObject(objPSTFolder);
                    objPSTFolder = null;
                }
                if (objNewContact != null)
                {
                    Marshal.ReleaseComObject(objNewContact);
                    objNewContact = null;
                }
                ContItem = null;
                p_messageItem = null;
            }
            return success;
        }


        /// <summary>
        /// Maps properties from Source ContactItem objet to Destination due to failure in file import.        
        /// </summary>
        /// <param name="f_contactItem">SYSObject.</param>
        /// <param name="f_objRDOContact">PST Object.</param>
        private void SetContactProperties(SysMessaging.ContactItem f_contactItem, ref Redemption.RDOContactItem f_objRDOContact)
        {

            try
            {
                // Runs on a new contact when no vCard is imported, and on scratch contacts built
                // for embedded attachments. The whole mapping sits in one try, so the first
                // failing assignment outside the inner tries stops everything after it.
                if (!string.IsNullOrEmpty(f_contactItem.Body))
                    f_objRDOContact.Body = f_contactItem.Body;

                if (!string.IsNullOrEmpty(f_contactItem.HTMLBody))
                    f_objRDOContact.HTMLBody = f_contactItem.HTMLBody;
                // RTF is written only when Body is null; an empty but non-null Body still blocks
                // it.
                if (!string.IsNullOrEmpty(f_contactItem.RTFBody) && f_contactItem.Body == null)
                    f_objRDOContact.RTFBody = f_contactItem.RTFBody;
                f_objRDOContact.AlternateRecipientAllowed = f_contactItem.AlternateRecipientAllowed;
               
                // Anniversary and Birthday, like every date here, are written only when they are
                // neither MinValue nor MaxValue.
                if (f_contactItem.Anniversary != DateTime.MinValue && f_contactItem.Anniversary != DateTime.MaxValue)
                    f_objRDOContact.Anniversary = f_contactItem.Anniversary;

                // Most of the following fields are copied without any check.
                f_objRDOContact.AssistantName = f_contactItem.AssistantName;
                f_objRDOContact.AssistantTelephoneNumber = f_contactItem.AssistantTelephoneNumber;
                f_objRDOContact.AutoForwarded = f_contactItem.AutoForwarded;
                f_objRDOContact.BCC = f_contactItem.BCC;
                f_objRDOContact.BillingInformation = f_contactItem.BillingInformation;
                
                if (f_contactItem.Birthday != DateTime.MinValue && f_contactItem.Birthday != DateTime.MaxValue)
                    f_objRDOContact.Birthday = f_contactItem.Birthday;

                f_objRDOContact.Business2TelephoneNumber = f_contactItem.Business2TelephoneNumber;
                f_objRDOContact.BusinessAddress = f_contactItem.BusinessAddress;
                f_objRDOContact.BusinessAddressCity = f_contactItem.BusinessAddressCity;
                f_objRDOContact.BusinessAddressCountry = f_contactItem.BusinessAddressCountry;
                f_objRDOContact.BusinessAddressPostalCode = f_contactItem.BusinessAddressPostalCode;
                f_objRDOContact.BusinessAddressPostOfficeBox = f_contactItem.BusinessAddressPostOfficeBox;
                f_objRDOContact.BusinessAddressState = f_contactItem.BusinessAddressState;
                f_objRDOContact.BusinessAddressStreet = f_contactItem.BusinessAddressStreet;
                f_objRDOContact.BusinessFaxNumber = f_contactItem.BusinessFaxNumber;
                f_objRDOContact.BusinessHomePage = f_contactItem.BusinessHomePage;
                f_objRDOContact.BusinessTelephoneNumber = f_contactItem.BusinessTelephoneNumber;
                f_objRDOContact.CallbackTelephoneNumber = f_contactItem.CallbackTelephoneNumber;
                f_objRDOContact.CarTelephoneNumber = f_contactItem.CarTelephoneNumber;

                try
                {
                    f_objRDOContact.Categories = f_contactItem.Categories;
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError("RedemptionWriter", "SetContactProperties", "error in setting categories", ex);
                }

                f_objRDOContact.CC = f_contactItem.CC;
                f_objRDOContact.Children = f_contactItem.Children;
                // Companies and CompanyName are assigned only when present; CompanyName is
                // assigned again a few lines below without that check.
                if (!string.IsNullOrEmpty(f_contactItem.Companies))
                    f_objRDOContact.Companies = f_contactItem.Companies;

                if (!string.IsNullOrEmpty(f_contactItem.CompanyName))
                    f_objRDOContact.CompanyName = f_contactItem.CompanyName;

                f_objRDOContact.CompanyMainTelephoneNumber = f_contactItem.CompanyMainTelephoneNumber;
                f_objRDOContact.CompanyName = f_contactItem.CompanyName;
                f_objRDOContact.ComputerNetworkName = f_contactItem.ComputerNetworkName;
                f_objRDOContact.ContactAccount = f_contactItem.ContactAccount;
                f_objRDOContact.ConversationTopic = f_contactItem.ConversationTopic;
                f_objRDOContact.CustomerID = f_contactItem.CustomerID;

                if (f_contactItem.DeferredDeliveryTime != DateTime.MaxValue && f_contactItem.DeferredDeliveryTime != DateTime.MinValue)
                    f_objRDOContact.DeferredDeliveryTime = f_contactItem.DeferredDeliveryTime;

                f_objRDOContact.DeleteAfterSubmit = f_contactItem.DeleteAfterSubmit;
                f_objRDOContact.Department = f_contactItem.Department;
                f_objRDOContact.DownloadPictures = f_contactItem.DownloadPictures;

                // With no Email1Address the address description is stored instead, through a named
                // MAPI property addressed by its schema path; the display name on the next line
                // goes through a named property in the same way.
                if (!string.IsNullOrEmpty(f_contactItem.Email1Address))
                    f_objRDOContact.Email1Address = f_contactItem.Email1Address;
                else
                    f_objRDOContact["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/8084001F"] = f_contactItem.Email1AddressDescription;

                f_objRDOContact["http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/8080001F"] = f_contactItem.Email1DisplayName;

                f_objRDOContact.Email2Address = f_contactItem.Email2Address;
                f_objRDOContact.Email2DisplayName = f_contactItem.Email2DisplayName;
                f_objRDOContact.Email3Address = f_contactItem.Email3Address;
                f_objRDOContact.Email3DisplayName = f_contactItem.Email3DisplayName;
                if (f_contactItem.ExpiryTime != DateTime.MaxValue && f_contactItem.ExpiryTime != DateTime.MinValue)
                    f_objRDOContact.ExpiryTime = f_contactItem.ExpiryTime;
                f_objRDOContact.FileAs = f_contactItem.FileAs;

                // Only 1 to 5 is cast to rdoFileUnderId; other values leave the default.
                if (f_contactItem.FileUnderId > 0 && f_contactItem.FileUnderId < 6)
                    f_objRDOContact.FileUnderId = (Redemption.rdoFileUnderId)f_contactItem.FileUnderId;
                f_objRDOContact.FirstName = f_contactItem.FirstName;
                if (f_contactItem.FlagDueBy != DateTime.MinValue && f_contactItem.FlagDueBy != DateTime.MaxValue)
                    f_objRDOContact.FlagDueBy = f_contactItem.FlagDueBy;
                f_objRDOContact.FlagRequest = f_contactItem.FlagRequest;

                if (f_contactItem.FlagStatus >= 0)
                    f_objRDOContact.FlagStatus = f_contactItem.FlagStatus;
                else
                    f_objRDOContact.FlagStatus = f_contactItem.FlagStatus;

                if (f_contactItem.FlagIcon >= 0)
                    f_objRDOContact.FlagIcon = f_contactItem.FlagIcon;
                else
                    f_objRDOContact.FlagIcon = f_contactItem.FlagIcon;

                // UnRead is set here only when true; it is assigned again, unconditionally,
                // further down.
                if (f_contactItem.UnRead)
                    f_objRDOContact.UnRead = f_contactItem.UnRead;

                // TaskState, and TeamTask when set, go to named properties addressed by their
                // schema paths.
                f_objRDOContact["http://schemas.microsoft.com/mapi/id/{00062003-0000-0000-C000-000000000046}/81010003"] = f_contactItem.TaskState;

                if (f_contactItem.TeamTask != false)
                    f_objRDOContact["http://schemas.microsoft.com/mapi/id/{00062003-0000-0000-C000-000000000046}/8103000B"] = f_contactItem.TeamTask;

                f_objRDOContact.FTPSite = f_contactItem.FTPSite;
                f_objRDOContact.FullName = f_contactItem.FullName;
                // Gender, and SelectedMailingAddress below, are cast straight to Redemption enums,
                // so the source values must use the same numbering.
                f_objRDOContact.Gender = (Redemption.rdoGender)f_contactItem.Gender;
                f_objRDOContact.GovernmentIDNumber = f_contactItem.GovernmentIDNumber;
                f_objRDOContact.HidePaperClip = f_contactItem.HidePaperClip;
                f_objRDOContact.Hobby = f_contactItem.Hobby;
                f_objRDOContact.Home2TelephoneNumber = f_contactItem.Home2TelephoneNumber;
                f_objRDOContact.HomeAddress = f_contactItem.HomeAddress;
                f_objRDOContact.HomeAddressCity = f_contactItem.HomeAddressCity;
                f_objRDOContact.HomeAddressCountry = f_contactItem.HomeAddressCountry;
                f_objRDOContact.HomeAddressPostalCode = f_contactItem.HomeAddressPostalCode;
                f_objRDOContact.HomeAddressPostOfficeBox = f_contactItem.HomeAddressPostOfficeBox;
                f_objRDOContact.HomeAddressState = f_contactItem.HomeAddressState;
                f_objRDOContact.HomeAddressStreet = f_contactItem.HomeAddressStreet;
                f_objRDOContact.HomeFaxNumber = f_contactItem.HomeFaxNumber;
                f_objRDOContact.HomeTelephoneNumber = f_contactItem.HomeTelephoneNumber;
                f_objRDOContact.IMAddress = f_contactItem.IMAddress;

                // Importance is copied only in the range 0 to 2.
                if (f_contactItem.Importance >= 0 && f_contactItem.Importance <= 2)
                    f_objRDOContact.Importance = f_contactItem.Importance;

                f_objRDOContact.Initials = f_contactItem.Initials;
                f_objRDOContact.InternetCodepage = f_contactItem.InternetCodepage;
                f_objRDOContact.InternetFreeBusyAddress = f_contactItem.InternetFreeBusyAddress;
                f_objRDOContact.ISDNNumber = f_contactItem.ISDNNumber;
                f_objRDOContact.JobTitle = f_contactItem.JobTitle;
                f_objRDOContact.Journal = f_contactItem.Journal;
                f_objRDOContact.Language = f_contactItem.Language;
                f_objRDOContact.LastName = f_contactItem.LastName;
                f_objRDOContact.MailingAddress = f_contactItem.MailingAddress;
                f_objRDOContact.MailingAddressCity = f_contactItem.MailingAddressCity;
                f_objRDOContact.MailingAddressCountry = f_contactItem.MailingAddressCountry;
                f_objRDOContact.MailingAddressPostalCode = f_contactItem.MailingAddressPostalCode;
                f_objRDOContact.MailingAddressPostOfficeBox = f_contactItem.MailingAddressPostOfficeBox;
                f_objRDOContact.MailingAddressState = f_contactItem.MailingAddressState;
                f_objRDOContact.MailingAddressStreet = f_contactItem.MailingAddressStreet;
                f_objRDOContact.ManagerName = f_contactItem.ManagerName;
                // MessageClass is set explicitly since no vCard supplied it.
                f_objRDOContact.MessageClass = "IPM.Contact";
                f_objRDOContact.MiddleName = f_contactItem.MiddleName;
                f_objRDOContact.Mileage = f_contactItem.Mileage;
                f_objRDOContact.MobileTelephoneNumber = f_contactItem.MobileTelephoneNumber;
                f_objRDOContact.NetMeetingAlias = f_contactItem.NetMeetingAlias;
                f_objRDOContact.NetMeetingServer = f_contactItem.NetMeetingServer;
                f_objRDOContact.NickName = f_contactItem.NickName;
                f_objRDOContact.NoAging = f_contactItem.NoAging;
                f_objRDOContact.OfficeLocation = f_contactItem.OfficeLocation;
                f_objRDOContact.OrganizationalIDNumber = f_contactItem.OrganizationalIDNumber;
                f_objRDOContact.OriginatorDeliveryReportRequested = f_contactItem.OriginatorDeliveryReportRequested;
                f_objRDOContact.OtherAddress = f_contactItem.OtherAddress;
                f_objRDOContact.OtherAddressCity = f_contactItem.OtherAddressCity;
                f_objRDOContact.OtherAddressCountry = f_contactItem.OtherAddressCountry;
                f_objRDOContact.OtherAddressPostalCode = f_contactItem.OtherAddressPostalCode;
                f_objRDOContact.OtherAddressPostOfficeBox = f_contactItem.OtherAddressPostOfficeBox;
                f_objRDOContact.OtherAddressState = f_contactItem.OtherAddressState;
                f_objRDOContact.OtherAddressStreet = f_contactItem.OtherAddressStreet;
                f_objRDOContact.OtherFaxNumber = f_contactItem.OtherFaxNumber;
                f_objRDOContact.OtherTelephoneNumber = f_contactItem.OtherTelephoneNumber;
                f_objRDOContact.PagerNumber = f_contactItem.PagerNumber;
                f_objRDOContact.PersonalHomePage = f_contactItem.PersonalHomePage;
                f_objRDOContact.PrimaryTelephoneNumber = f_contactItem.PrimaryTelephoneNumber;
                f_objRDOContact.Profession = f_contactItem.Profession;
                f_objRDOContact.RadioTelephoneNumber = f_contactItem.RadioTelephoneNumber;
                f_objRDOContact.ReadReceiptRequested = f_contactItem.ReadReceiptRequested;
                f_objRDOContact.ReceivedByEntryID = f_contactItem.ReceivedByEntryID;
                f_objRDOContact.ReceivedByName = f_contactItem.ReceivedByName;
                f_objRDOContact.ReceivedOnBehalfOfEntryID = f_contactItem.ReceivedOnBehalfOfEntryID;
                f_objRDOContact.ReceivedOnBehalfOfName = f_contactItem.ReceivedOnBehalfOfName;
                if (f_contactItem.ReceivedTime != DateTime.MinValue && f_contactItem.ReceivedTime != DateTime.MaxValue)
                    f_objRDOContact.ReceivedTime = f_contactItem.ReceivedTime;
 
                f_objRDOContact.RecipientReassignmentProhibited = f_contactItem.RecipientReassignmentProhibited;
               
                f_objRDOContact.FlagStatus = f_contactItem.FlagStatus;
                f_objRDOContact.ReferredBy = f_contactItem.ReferredBy;
             
                // ExpiryTime, already copied above, is overwritten one day later whenever it is
                // set: a source value at 09:00 is stored as 09:00 on the following day.
                if (f_contactItem.ExpiryTime > DateTime.MinValue && f_contactItem.ExpiryTime != DateTime.MaxValue)
                    f_objRDOContact.ExpiryTime = f_contactItem.ExpiryTime.AddDays(1);

                // The task start time is likewise written one day later, into a named property.
                if (f_contactItem.TaskStartTime > DateTime.MinValue && f_contactItem.TaskStartTime != DateTime.MaxValue)
                    f_objRDOContact["http://schemas.microsoft.com/mapi/id/{00062003-0000-0000-C000-000000000046}/81040040"] = f_contactItem.TaskStartTime.AddDays(1);

                // Linked contacts are written as a string to a named property.
                f_objRDOContact["http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/8586001F"] = f_contactItem.Contacts; 

               
                // CreationTime is written as-is to "DAV:creationdate" when later than MinValue;
                // unlike NoteItemToRDONote, no UTC offset is applied.
                if (f_contactItem.CreationTime > DateTime.MinValue)
                    f_objRDOContact["DAV:creationdate"] = f_contactItem.CreationTime;

                // Reminder fields are copied only when the source has a reminder; ReferredBy is
                // written a second time inside this block.
                if (f_contactItem.ReminderSet)
                {
                    f_objRDOContact.ReferredBy = f_contactItem.ReferredBy;
                    f_objRDOContact.ReminderOverrideDefault = f_contactItem.ReminderOverrideDefault;
                    f_objRDOContact.ReminderPlaySound = f_contactItem.ReminderPlaySound;
                    f_objRDOContact.ReminderSet = f_contactItem.ReminderSet;
                    f_objRDOContact.ReminderSoundFile = f_contactItem.ReminderSoundFile;
                    if (f_contactItem.ReminderTime != DateTime.MaxValue && f_contactItem.ReminderTime != DateTime.MinValue)
                        f_objRDOContact.ReminderTime = f_contactItem.ReminderTime;
                }
                // SelectedMailingAddress is cast straight to rdoMailingAddress, so the source
                // numbering must match.
                f_objRDOContact.SelectedMailingAddress = (Redemption.rdoMailingAddress)f_contactItem.SelectedMailingAddress;
                f_objRDOContact.SenderEmailAddress = f_contactItem.SenderEmailAddress;
                f_objRDOContact.SenderEmailType = f_contactItem.SenderEmailType;
                f_objRDOContact.SenderEntryID = f_contactItem.SenderEntryID;
                f_objRDOContact.SenderName = f_contactItem.SenderName;
                f_objRDOContact.Sensitivity = f_contactItem.Sensitivity;
                f_objRDOContact.Sent = f_contactItem.Sent;
                if (f_contactItem.SentOn != DateTime.MaxValue && f_contactItem.SentOn != DateTime.MinValue)
                    f_objRDOContact.SentOn = f_contactItem.SentOn;
                f_objRDOContact.SentOnBehalfOfEmailAddress = f_contactItem.SentOnBehalfOfEmailAddress;
                f_objRDOContact.SentOnBehalfOfEmailType = f_contactItem.SentOnBehalfOfEmailType;
                f_objRDOContact.SentOnBehalfOfEntryID = f_contactItem.SentOnBehalfOfEntryID;
                f_objRDOContact.SentOnBehalfOfName = f_contactItem.SentOnBehalfOfName;
                f_objRDOContact.Spouse = f_contactItem.Spouse;
                f_objRDOContact.Subject = f_contactItem.Subject;
                f_objRDOContact.Suffix = f_contactItem.Suffix;
                f_objRDOContact.TelexNumber = f_contactItem.TelexNumber;
                f_objRDOContact.Title = f_contactItem.Title;
                f_objRDOContact.To = f_contactItem.To;
                f_objRDOContact.TTYTDDTelephoneNumber = f_contactItem.TTYTDDTelephoneNumber;
                // Assigned unconditionally, so the final UnRead matches the source whatever was
                // set above.
                f_objRDOContact.UnRead = f_contactItem.UnRead;
                f_objRDOContact.User1 = f_contactItem.User1;
                f_objRDOContact.User2 = f_contactItem.User2;
                f_objRDOContact.User3 = f_contactItem.User3;
                f_objRDOContact.User4 = f_contactItem.User4;
                f_objRDOContact.UserCertificate = f_contactItem.UserCertificate;
                f_objRDOContact.VotingOptions = f_contactItem.VotingOptions;
                f_objRDOContact.VotingResponse = f_contactItem.VotingResponse;
                f_objRDOContact.WebPage = f_contactItem.WebPage;
                f_objRDOContact.YomiCompanyName = f_contactItem.YomiCompanyName;
                f_objRDOContact.YomiFirstName = f_contactItem.YomiFirstName;
                f_objRDOContact.YomiLastName = f_contactItem.YomiLastName;
                #region custom properties
                // Custom properties are added only when the source has a property table; the form
                // description and page directive go into named properties first. Every failure in
                // this region is swallowed without logging, so one bad property silently ends the
                // rest of the custom properties.
                try
                {
                    if (f_contactItem != null && f_contactItem.m_objCustomPropertiesHash != null)
                    {
                        f_objRDOContact["http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/850F0102"] = f_contactItem.CustomFormDiscription;
                        f_objRDOContact["http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/85420003"] = 50331648;
                        f_objRDOContact[" http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/85130102"] = f_contactItem.PageDirective;
                        Redemption.RDOUserProperty op_userProp = null;

                        foreach (string strPropName in f_contactItem.m_objCustomPropertiesHash.Keys)
                        {
                            if (!string.IsNullOrEmpty(strPropName))
                            {
                                if (f_contactItem.m_objCustomPropertiesDataType != null)
                                {
                                    int _iDataType = 0;
                                    // A name missing from the type table yields 0 and falls to the
                                    // default branch.
                                    f_contactItem.m_objCustomPropertiesDataType.TryGetValue(strPropName, out _iDataType);

                                    // Source data-type codes map to user property types: 2, 5 and
                                    // 14 to number, 3 to duration, 4 to integer, 6 to currency, 7
                                    // to date-time, 9 to text and 11 to yes/no. Other codes become
                                    // keywords when the name contains "Keyword" and text
                                    // otherwise; for example code 0 on "ProjectKeywords" gives a
                                    // keywords property.
                                    switch (_iDataType)
                                    {
                                        case 2:
                                        case 14:
                                            op_userProp = f_objRDOContact.UserProperties.Add(strPropName, Redemption.rdoUserPropertyType.olNumber, true, 8);
                                            break;
                                        case 3:
                                            op_userProp = f_objRDOContact.UserProperties.Add(strPropName, Redemption.rdoUserPropertyType.olDuration, true, 8);
                                            break;
                                        case 4:
                                            op_userProp = f_objRDOContact.UserProperties.Add(strPropName, Redemption.rdoUserPropertyType.olInteger, true, 8);
                                            break;
                                        case 5:
                                            op_userProp = f_objRDOContact.UserProperties.Add(strPropName, Redemption.rdoUserPropertyType.olNumber, true, 8);
                                            break;
                                        case 6:
                                            op_userProp = f_objRDOContact.UserProperties.Add(strPropName, Redemption.rdoUserPropertyType.olCurrency, true, 8);
                                            break;
                                        case 7:
                                            op_userProp = f_objRDOContact.UserProperties.Add(strPropName, Redemption.rdoUserPropertyType.olDateTime, true, 8);
                                            break;
                                        case 9:
                                            op_userProp = f_objRDOContact.UserProperties.Add(strPropName, Redemption.rdoUserPropertyType.olText, true, 8);
                                            break;
                                        case 11:
                                            op_userProp = f_objRDOContact.UserProperties.Add(strPropName, Redemption.rdoUserPropertyType.olYesNo, true, 8);
                                            break;
                                        default:
                                            if (strPropName.Contains("Keyword"))
                                            {
                                                op_userProp = f_objRDOContact.UserProperties.Add(strPropName, Redemption.rdoUserPropertyType.olKeywords, true, 8);
                                                break;
                                            }
                                            else
                                            {
                                                op_userProp = f_objRDOContact.UserProperties.Add(strPropName, Redemption.rdoUserPropertyType.olText, true, 8);
                                                break;
                                            }
                                    }
                                }
                                else
                                {
                                    // Without any type table every custom property is added as
                                    // keywords.
                                    op_userProp = f_objRDOContact.UserProperties.Add(strPropName, Redemption.rdoUserPropertyType.olKeywords, true, 8);
                                }

                                // A null value leaves the property without a value; a value whose
                                // string form is empty is written as "" rather than as the
                                // original object.
                                if (f_contactItem.m_objCustomPropertiesHash[strPropName] != null)
                                {
                                    if (!string.IsNullOrEmpty(f_contactItem.m_objCustomPropertiesHash[strPropName].ToString()))
                                        op_userProp.Value = f_contactItem.m_objCustomPropertiesHash[strPropName];
                                    else
                                        op_userProp.Value = "";
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }

                #endregion
               
                #region Attachments
                // Attachments are added only on this mapped path; a contact filled by vCard import
                // does not pass through here.
                if (f_contactItem.Attachments != null && f_contactItem.Attachments.Count > 0)
                {
                    Redemption.RDOAttachment objAttach = null;
                    for (int i = 0; i < f_contactItem.Attachments.Count; i++)
                    {
                        try
                        {
                            TORTEZA.SysMessagingItems.Attachment objSysAttachment = (TORTEZA.SysMessagingItems.Attachment)f_contactItem.Attachments[i];
                            if (objSysAttachment != null)
                            {
                                // Plain files and OLE objects go through the temp folder; embedded
                                // items that are not OLE objects go to
                                // MapToRDOEmbeddedAttachmentObject.
                                if (!objSysAttachment.IsEmbeded || objSysAttachment.IsOLEObject)
                                {
                                    //write files in temp folder
                                    string szTmpFilePath = m_strTempFolderPath;
                                    string fileName = string.Empty;
                                    // Name order: FileName, then DisplayName, then "Sys_Recovered"
                                    // plus the extension, then "Sys_Recovered" alone.
                                    // removeInvalidChar then turns each invalid character into
                                    // '_', so "a/b.txt" becomes "a_b.txt".
                                    if (!string.IsNullOrEmpty(objSysAttachment.FileName))
                                    {
                                        fileName = objSysAttachment.FileName;
                                    }
                                    else if (!string.IsNullOrEmpty(objSysAttachment.DisplayName))
                                    {
                                        fileName = objSysAttachment.DisplayName;
                                    }
                                    else if (!string.IsNullOrEmpty(objSysAttachment.Extension))
                                    {
                                        fileName = "Sys_Recovered" + objSysAttachment.Extension;
                                    }
                                    else
                                    {
                                        fileName = "Sys_Recovered";
                                    }
                                    fileName = removeInvalidChar(fileName);
                                    // All three branches append the same name, so the temp path is
                                    // always m_strTempFolderPath, a separator and the cleaned
                                    // name. The file is not deleted here; it stays until Release
                                    // removes the folder.
                                    if (!string.IsNullOrEmpty(objSysAttachment.FileName))
                                    {
                                        szTmpFilePath += Path.DirectorySeparatorChar + fileName;
                                    }
                                    else if (!string.IsNullOrEmpty(objSysAttachment.DisplayName))
                                    {
                                        szTmpFilePath += Path.DirectorySeparatorChar + fileName;
                                    }
                                    else
                                    {
                                        szTmpFilePath += Path.DirectorySeparatorChar + fileName;
                                    }
                                    byte[] byt = objSysAttachment.AsArray;
                                    // A failed write is logged and processing continues with the
                                    // add step.
                                    try
                                    {
                                        System.IO.File.WriteAllBytes(szTmpFilePath, byt);
                                    }
                                    catch (Exception ex)
                                    {
                                        m_objLogFile.LogError("RedemptionWriter", "SetContactProperties", "Exception in write bytes", ex);
                                    }

                                    // A contact-photo attachment becomes the contact's picture
                                    // instead of an ordinary attachment; by-value files are placed
                                    // at index i and OLE objects at their recorded Position.
                                    if (objSysAttachment.AttachmentContactPhoto)
                                    {
                                        f_objRDOContact.AddPicture(szTmpFilePath);
                                    }
                                    else if (!objSysAttachment.IsOLEObject)
                                        objAttach = f_objRDOContact.Attachments.Add(szTmpFilePath, Redemption.rdoAttachmentType.olByValue, i, objSysAttachment.FileName);

                                    else if (objSysAttachment.IsOLEObject)
                                        objAttach = f_objRDOContact.Attachments.Add(szTmpFilePath, Redemption.rdoAttachmentType.olOLE, objSysAttachment.Position, objSysAttachment.FileName);

                                    // objAttach stays null for a picture, so Save runs only on an
                                    // attachment that was actually created.
                                    if (objAttach != null)
                                        objAttach.Save();
                                }
                                else if (objSysAttachment.IsEmbeded)
                                {
                                    // The parent is passed as an object so the embedded-item
                                    // mapper can cast it back according to the caller type string.
                                    object op_parentobject = f_objRDOContact;
                                    MapToRDOEmbeddedAttachmentObject("torteza.sysmessagingitems.contactitem", ref op_parentobject, ref objAttach, objSysAttachment);
                                    op_parentobject = null;
                                }
                                objSysAttachment = null;
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError("RedemptionWriter", "SetContactProperties", "While adding attachment :: ", ex);
                        }
                        finally
                        {
                            // Released per attachment so COM references do not pile up across a
                            // long list.
                            if (objAttach != null)
                            {
                                Marshal.ReleaseComObject(objAttach);
                                objAttach = null;
                            }
                        }
                    }
                }
                #endregion Attachments
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", "SetContactProperties", ex);
            }
        }

        /// <summary>
        /// True as soon as one attachment is an embedded item with a message object, or has a file
        /// name ending in ".eml" (case-sensitive). saveSysEmailToPST uses it to decide whether
        /// embedded items must be added by hand after the first import attempt failed.
        /// </summary>
        private bool IsEmbeddedItemsPresent(SysMessaging.Mail p_objMail)
        {
            bool isPresent = false;
            string strLocalMethodName = "IsEmbeddedItemsPresent";
            try
            {
                if (p_objMail == null || p_objMail.Attachments == null || p_objMail.Attachments.Count == 0)
                {
                    return isPresent;
                }
                int count = p_objMail.Attachments.Count;
                // A per-attachment catch logs a bad entry and moves on to the next one.
                for (short i = 0; i < count; i++)
                {
                    try
                    {
                        TORTEZA.SysMessagingItems.Attachment objSysAttachment = (TORTEZA.SysMessagingItems.Attachment)p_objMail.Attachments[i];
                        if (objSysAttachment != null && objSysAttachment.IsEmbeded)
                        {
                            SysMessaging.GenericMessageItem emailObj = (SysMessaging.GenericMessageItem)objSysAttachment.EmbeddedMessage;

                            if (emailObj != null)
                            {
                                isPresent = true;
                                break;
                            }
                        }
                        else if (objSysAttachment != null && !string.IsNullOrEmpty(objSysAttachment.FileName) && objSysAttachment.FileName.EndsWith(".eml"))
                        {
                            isPresent = true;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogInformation("In loop");
                        m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
            }
            return isPresent;
        }

        /// <summary>
        /// Removes every attachment whose name ends in ".eml" or ".dat" and returns whether any was
        /// seen. Names are collected first and removed in a second pass, because removing from the
        /// COM collection shifts the indices.
        /// </summary>
        private bool RemoveAllEmbededEMLAttachments(ref Redemption.RDOMail p_objMail)
        {
            string strLocalMethodName = "RemoveAllEmbededEMLAttachments";
            bool detected = false;
            System.Collections.ArrayList alNames = null;
            int count = 0;
            try
            {
                if(p_objMail == null || p_objMail.Attachments == null || p_objMail.Attachments.Count == 0)
                {
                    return detected;
                }
                count = p_objMail.Attachments.Count;
                alNames = new ArrayList();

                // Redemption collections are 1-based, so indices run from 1 to Count.
                for (short i = 1; i <= count; i++)
                {
                    try
                    {
                        Redemption.RDOAttachment objSysAttachment = p_objMail.Attachments[i];
                        
                        if (objSysAttachment.FileName.EndsWith(".eml") || objSysAttachment.FileName.EndsWith(".dat"))
                        {
                            detected = true;
                            alNames.Add(objSysAttachment.FileName);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogInformation("In loop");
                        m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
                    }
                }

                // After a removal i is set to 0, and the loop's increment restarts the scan at
                // index 1 with a fresh Count. Example: with a.eml, b.txt and c.dat, index 1 is
                // removed and the scan restarts; b.txt is kept, c.dat (now at 2) is removed, and a
                // last scan passes over the remaining b.txt.
                for(short i = 1; i <= count; i++)
                {
                    try
                    {
                        Redemption.RDOAttachment objSysAttachment = p_objMail.Attachments[i];

                        // Matching is by name, so any attachment that shares a name with a found
                        // .eml or .dat file is removed as well.
                        if (objSysAttachment != null && alNames.Contains(objSysAttachment.FileName))
                        {
                            p_objMail.Attachments.Remove(i);
                            i = 0;
                            count = p_objMail.Attachments.Count;
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogInformation("In loop");
                        m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
            }
            finally
            {
                if (alNames != null)
                {
                    alNames.Clear();
                    alNames = null;
                }
            }
            return detected;
        }

        /// <summary>
        /// Creates a task item with all the fields under Tasks Folder
        /// </summary>
        /// <param name="liTmpTaskItm"></param>
        private bool SaveTaskItemToPST(GenericMessageItem f_messageItem, string FolderPath)
        {
            string strLocalMethodName = "createTaskItem";
            TORTEZA.SysMessagingItems.TaskItem TaskItm = null;
            Redemption.RDOTaskItem objTaskItm = null;
            Redemption.RDOFolder objFolder = null;
            Redemption.RDORecurrencePattern objRecurrencePattern = null;
            bool success = false, blFlagBodyCreated = false;

            try
            {
                // Folder first, then the cast; an item of another type throws into the outer catch
                // after the folder lookup.
                objFolder = CreateFolderIfNotPresent(FolderPath);
                TaskItm = (TORTEZA.SysMessagingItems.TaskItem)f_messageItem;

                objTaskItm = (Redemption.RDOTaskItem)(objFolder.Items.Add(Redemption.rdoItemType.olTaskItem));

                #region setting all task fields

                // Fields, attachments and recurrence are all set before the first Save.
                TaskItemToRDOTask(TaskItm, ref objTaskItm);
                // The reminder flag is written once more through a named property addressed by its
                // schema path.
                objTaskItm["http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/8503000B"] = TaskItm.ReminderSet;

                // Same retry rule as the other save loops, including the size-error handling that
                // lets Add split and retry.
                while (DiskFullContinue)
                {
                    try
                    {
                        objTaskItm.Save();
                        success = true;
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("0x8004060C"))
                        {
                            try
                            {
                                m_PSTMaxFileSize = splitSizeBasedOnOutlook();
                                m_MaxSizeExceeded = true;
                            }
                            catch (Exception)
                            {
                            }
                        }
                        if (ex.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                        {
                            RaiseOnExportDriveFull();
                        }
                        else
                        {
                            m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
                            success = false;
                            break;
                        }
                        success = false;
                    }
                }
                #endregion setting all task fields
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                {
                    RaiseOnExportDriveFull();
                }
                success = false;
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, " Exception :" + ex);
            }
            finally
            {
                if (objFolder != null)
                {
                    Marshal.ReleaseComObject(objFolder);
                    objFolder = null;
                }
                if (objTaskItm != null)
                {
                    Marshal.ReleaseComObject(objTaskItm);
                    objTaskItm = null;
                }
                TaskItm = null;
            }
            return success;
        }

        /// <summary>
        /// Maps the fields, attachments and recurrence of a task to a Redemption task.
        /// </summary>
        /// <param name="TaskItm">SYSObject.</param>
        /// <param name="objTaskItm">PST Object.</param>
        private void TaskItemToRDOTask(SysMessaging.TaskItem TaskItm, ref Redemption.RDOTaskItem objTaskItm)
        {
            string strLocalMethodName = "TaskItemToRDOTask";
            Redemption.RDORecurrencePattern objRecurrencePattern = null;
            bool blFlagBodyCreated = false;

            try
            {
                // Maps a task onto a Redemption task, both for top-level tasks and for scratch
                // tasks built for embedded attachments. The whole method sits in one try, so an
                // exception skips everything after it.
                objTaskItm.ActualWork = TaskItm.ActualWork;
                //set the Alternate recipient allowed 
                objTaskItm.AlternateRecipientAllowed = TaskItm.AlternateRecipientAllowed;
                //setting autoforwarded
                objTaskItm.AutoForwarded = TaskItm.AutoForwarded;
                //setting BCC
                objTaskItm.BCC = TaskItm.BCC;
                objTaskItm.BillingInformation = TaskItm.BillingInformation;
                // A plain Body wins: it sets BodyFormat 1 and blFlagBodyCreated, which blocks the
                // HTML and RTF bodies below. Without it, HTML sets format 2, and RTF, checked
                // later, sets rich text; when both are present RTF is applied last.
                if (!string.IsNullOrEmpty(TaskItm.Body))
                {
                    objTaskItm.Body = TaskItm.Body;
                    objTaskItm.BodyFormat = 1;
                    blFlagBodyCreated = true;
                }
                objTaskItm.CardData = TaskItm.CardData;
                // A rejected Categories value is logged and mapping continues.
                try
                {
                    objTaskItm.Categories = TaskItm.Categories;
                }
                catch(Exception ex)
                {
                    m_objLogFile.LogInformation(ex.Message);
                    m_objLogFile.LogInformation(ex.StackTrace);
                }
                objTaskItm.CC = TaskItm.CC;
                objTaskItm.Companies = TaskItm.Companies;
                objTaskItm.Complete = TaskItm.Complete;
                objTaskItm.ConversationTopic = TaskItm.ConversationTopic;
                // Dates equal to MinValue or MaxValue are treated as unset and skipped.
                if (TaskItm.DateCompleted != DateTime.MinValue && TaskItm.DateCompleted != DateTime.MaxValue)
                    objTaskItm.DateCompleted = TaskItm.DateCompleted;
                if (TaskItm.DeferredDeliveryTime != DateTime.MinValue && TaskItm.DeferredDeliveryTime != DateTime.MaxValue)
                    objTaskItm.DeferredDeliveryTime = TaskItm.DeferredDeliveryTime;
                // DelegationState is cast straight to the Redemption enum, so the source must use
                // the same numbering.
                objTaskItm.DelegationState = (Redemption.rdoTaskDelegationState)TaskItm.DelegationState;
                objTaskItm.DeleteAfterSubmit = TaskItm.DeleteAfterSubmit;
                objTaskItm.DownloadPictures = TaskItm.DownloadPictures;
                if (TaskItm.ExpiryTime != DateTime.MinValue && TaskItm.ExpiryTime != DateTime.MaxValue)
                    objTaskItm.ExpiryTime = TaskItm.ExpiryTime;
                // Flag fields are copied only when FlagRequest is not null.
                if (TaskItm.FlagRequest != null)
                {
                    if (TaskItm.FlagDueBy != DateTime.MinValue && TaskItm.FlagDueBy != DateTime.MaxValue)
                        objTaskItm.FlagDueBy = TaskItm.FlagDueBy;
                    objTaskItm.FlagIcon = TaskItm.FlagIcon;
                    objTaskItm.FlagRequest = TaskItm.FlagRequest;
                    objTaskItm.FlagStatus = TaskItm.FlagStatus;
                }
                objTaskItm.HidePaperClip = TaskItm.HidePaperClip;
                if (!string.IsNullOrEmpty(TaskItm.HTMLBody) && !blFlagBodyCreated)
                {
                    objTaskItm.HTMLBody = TaskItm.HTMLBody;
                    objTaskItm.BodyFormat = 2;
                }
                objTaskItm.Importance = TaskItm.Importance;
                objTaskItm.InternetCodepage = TaskItm.InternetCodepage;
                objTaskItm.MessageClass = "IPM.Task";
                // Mileage is skipped when null.
                if (TaskItm.Mileage != null)
                    objTaskItm.Mileage = TaskItm.Mileage;
                objTaskItm.NoAging = TaskItm.NoAging;
                objTaskItm.Ordinal = TaskItm.Ordinal;
                objTaskItm.OriginatorDeliveryReportRequested = TaskItm.OriginatorDeliveryReportRequested;
                objTaskItm.Owner = TaskItm.Owner;
                objTaskItm.PercentComplete = TaskItm.PercentComplete;
                objTaskItm.ReadReceiptRequested = TaskItm.ReadReceiptRequested;
                objTaskItm.ReceivedByEntryID = TaskItm.ReceivedByEntryID;
                objTaskItm.ReceivedByName = TaskItm.ReceivedByName;
                objTaskItm.ReceivedOnBehalfOfEntryID = TaskItm.ReceivedOnBehalfOfEntryID;
                objTaskItm.ReceivedOnBehalfOfName = TaskItm.ReceivedOnBehalfOfName;
                if (TaskItm.ReceivedTime != DateTime.MinValue && TaskItm.ReceivedTime != DateTime.MaxValue)
                    objTaskItm.ReceivedTime = TaskItm.ReceivedTime;
                objTaskItm.RecipientReassignmentProhibited = TaskItm.RecipientReassignmentProhibited;
                objTaskItm.ReminderOverrideDefault = TaskItm.ReminderOverrideDefault;
                // Reminder details are copied only when the source has a reminder;
                // ReminderOverrideDefault above is copied regardless.
                if (TaskItm.ReminderSet)
                {
                    objTaskItm.ReminderPlaySound = TaskItm.ReminderPlaySound;
                    objTaskItm.ReminderSet = TaskItm.ReminderSet;
                    objTaskItm.ReminderSoundFile = TaskItm.ReminderSoundFile;
                    if (TaskItm.ReminderTime != DateTime.MinValue && TaskItm.ReminderTime != DateTime.MaxValue)
                        objTaskItm.ReminderTime = TaskItm.ReminderTime;
                }
                objTaskItm.Role = TaskItm.Role;
                //setting rtfbody
                if (!string.IsNullOrEmpty(TaskItm.RTFBody) && !blFlagBodyCreated)
                {
                    objTaskItm.RTFBody = TaskItm.RTFBody;
                    objTaskItm.BodyFormat = (int)rdoBodyFormat.olFormatRichText;
                }
                objTaskItm.SchedulePlusPriority = TaskItm.SchedulePlusPriority;
                objTaskItm.SenderEmailAddress = TaskItm.SenderEmailAddress;
                objTaskItm.SenderEmailType = TaskItm.SenderEmailType;
                objTaskItm.SenderEntryID = TaskItm.SenderEntryID;
                objTaskItm.SenderName = TaskItm.SenderName;
                objTaskItm.Sensitivity = TaskItm.Sensitivity;
                objTaskItm.Sent = TaskItm.Sent;
                if (TaskItm.SentOn != DateTime.MinValue && TaskItm.SentOn != DateTime.MaxValue)
                    objTaskItm.SentOn = TaskItm.SentOn;
                objTaskItm.SentOnBehalfOfEmailAddress = TaskItm.SentOnBehalfOfEmailAddress;
                objTaskItm.SentOnBehalfOfEmailType = TaskItm.SentOnBehalfOfEmailType;
                objTaskItm.SentOnBehalfOfEntryID = TaskItm.SentOnBehalfOfEntryID;
                objTaskItm.SentOnBehalfOfName = TaskItm.SentOnBehalfOfName;
                if (TaskItm.StartDate != DateTime.MinValue && TaskItm.StartDate != DateTime.MaxValue)
                    objTaskItm.StartDate = TaskItm.StartDate;
                if (TaskItm.DueDate != DateTime.MinValue && TaskItm.DueDate != DateTime.MaxValue)
                    objTaskItm.DueDate = TaskItm.DueDate;
                objTaskItm.Status = TaskItm.Status;
                objTaskItm.StatusOnCompletionRecipients = TaskItm.StatusOnCompletionRecipients;
                objTaskItm.StatusUpdateRecipients = TaskItm.StatusUpdateRecipients;
                objTaskItm.TeamTask = TaskItm.TeamTask;
                objTaskItm.TotalWork = TaskItm.TotalWork;
                objTaskItm.Subject = TaskItm.Subject;
                objTaskItm.To = TaskItm.To;
                objTaskItm.UnRead = TaskItm.UnRead;
                objTaskItm.VotingOptions = TaskItm.VotingOptions;
                objTaskItm.VotingResponse = TaskItm.VotingResponse;

                #region IMPORTANT---- TO SET THE FLAG STATUS ON OTHER CLIENTS LIKE OUTLOOK, OWA
                // FlagStatus and FlagIcon are written again here when not negative, so these are
                // the values that reach Save.
                if (TaskItm.FlagStatus >= 0)
                {
                    objTaskItm.FlagStatus = TaskItm.FlagStatus;
                }
                if (TaskItm.FlagIcon >= 0)
                {
                    objTaskItm.FlagIcon = TaskItm.FlagIcon;
                }
                if (TaskItm.UnRead)
                    objTaskItm.UnRead = TaskItm.UnRead;
                // Priority goes to a MAPI property addressed by its property tag.
                objTaskItm["http://schemas.microsoft.com/mapi/proptag/0x00260003"] = TaskItm.Priority;

                #endregion

                #region Attachments
                if (TaskItm.Attachments != null && TaskItm.Attachments.Count > 0)
                {
                    Redemption.RDOAttachment objAttach = null;
                    for (int i = 0; i < TaskItm.Attachments.Count; i++)
                    {
                        try
                        {
                            TORTEZA.SysMessagingItems.Attachment objSysAttachment = (TORTEZA.SysMessagingItems.Attachment)TaskItm.Attachments[i];
                            if (objSysAttachment != null)
                            {
                                if (!objSysAttachment.IsEmbeded || objSysAttachment.IsOLEObject)
                                {
                                    //write files in temp folder
                                    string szTmpFilePath = m_strTempFolderPath;
                                    // Null, carriage-return and line-feed characters are removed
                                    // from the source attachment's FileName itself, so the cleaned
                                    // name is also what the attach call and any later reader of
                                    // that attachment see.
                                    if (objSysAttachment.FileName != null)
                                    {
                                        objSysAttachment.FileName = objSysAttachment.FileName.Replace("\0", "");
                                        objSysAttachment.FileName = objSysAttachment.FileName.Replace("\r", "");
                                        objSysAttachment.FileName = objSysAttachment.FileName.Replace("\n", "");
                                    }
                                    string fileName = string.Empty;
                                    // Same naming order as for contact attachments: FileName,
                                    // DisplayName, "Sys_Recovered" plus extension, then
                                    // "Sys_Recovered"; invalid characters become '_'.
                                    if (!string.IsNullOrEmpty(objSysAttachment.FileName))
                                    {
                                        fileName = objSysAttachment.FileName;
                                    }
                                    else if (!string.IsNullOrEmpty(objSysAttachment.DisplayName))
                                    {
                                        fileName = objSysAttachment.DisplayName;
                                    }
                                    else if (!string.IsNullOrEmpty(objSysAttachment.Extension))
                                    {
                                        fileName = "Sys_Recovered" + objSysAttachment.Extension;
                                    }
                                    else
                                    {
                                        fileName = "Sys_Recovered";
                                    }
                                    fileName = removeInvalidChar(fileName);
                                    if (!string.IsNullOrEmpty(objSysAttachment.FileName))
                                    {
                                        szTmpFilePath += Path.DirectorySeparatorChar + fileName;
                                    }
                                    else if (!string.IsNullOrEmpty(objSysAttachment.DisplayName))
                                    {
                                        szTmpFilePath += Path.DirectorySeparatorChar + fileName;
                                    }
                                    else
                                    {
                                        szTmpFilePath += Path.DirectorySeparatorChar + fileName;
                                    }
                                    // Unlike the contact path, the temp file is deleted right
                                    // after it is attached.
                                    byte[] byt = objSysAttachment.AsArray;
                                    System.IO.File.WriteAllBytes(szTmpFilePath, byt);
                                    if (!objSysAttachment.IsOLEObject)
                                        objAttach = objTaskItm.Attachments.Add(szTmpFilePath, Redemption.rdoAttachmentType.olByValue, i, objSysAttachment.FileName);
                                    else if (objSysAttachment.IsOLEObject)
                                        objAttach = objTaskItm.Attachments.Add(szTmpFilePath, Redemption.rdoAttachmentType.olOLE, objSysAttachment.Position, objSysAttachment.FileName);

                                    if (File.Exists(szTmpFilePath))
                                        File.Delete(szTmpFilePath);
                                }
                                else if (objSysAttachment.IsEmbeded)
                                {
                                    // Embedded items come back through objAttach by reference, so
                                    // the shared Save below applies to them too.
                                    object op_parentobject = objTaskItm;
                                    MapToRDOEmbeddedAttachmentObject("torteza.sysmessagingitems.taskitem", ref op_parentobject, ref objAttach, objSysAttachment);
                                    op_parentobject = null;
                                }
                                
                            }
                            objSysAttachment = null;
                            // Save runs for both branches; when no attachment was created, the
                            // resulting exception is logged by the catch and the loop moves on.
                            objAttach.Save();
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, "While adding attachment :: ", ex);
                        }
                        finally
                        {
                            if (objAttach != null)
                            {
                                Marshal.ReleaseComObject(objAttach);
                                objAttach = null;
                            }
                        }
                    }
                }
                #endregion Attachments

                #region setting properties if recurring.
                // Recurrence is handled only for recurring tasks: the recurring flag goes into a
                // named property, and the pattern is rebuilt from ObjectRecurrence when no raw
                // RecurrenceState is kept, or that raw value is written below.
                if (TaskItm.IsRecurring)
                {
                    objTaskItm["http://schemas.microsoft.com/mapi/id/{00062003-0000-0000-C000-000000000046}/8126000B"] = TaskItm.IsRecurring;
                    if (string.IsNullOrEmpty(TaskItm.RecurrenceState))
                    {
                        // The pattern object is taken from the task and filled according to the
                        // source's recurrence type.
                        objRecurrencePattern = objTaskItm.GetRecurrencePattern();
                        Recurrence objTempRecur = TaskItm.ObjectRecurrence;
                        if (TaskItm.ObjectRecurrence != null)
                        {
                            switch (TaskItm.ObjectRecurrence.RecurrencePattern)
                            {
                                case SysMessaging.RecType.TaskRecursDaily:
                                    // Daily: the interval is set only when positive, occurrences
                                    // only from 1 to 999 and only when EndAfter is set, and
                                    // EveryWeekDay sets the mask 62 for an every-weekday pattern.
                                    if (objTempRecur.DailyRecurrence != null)
                                    {
                                        objRecurrencePattern.RecurrenceType = Redemption.rdoRecurrenceType.olRecursDaily;
                                        //setting the interval i.e., gap for recurrence
                                        if (objTempRecur.DailyRecurrence.Interval > 0)
                                            objRecurrencePattern.Interval = objTempRecur.DailyRecurrence.Interval;
                                        //setting no. of recurrences
                                        if (objTempRecur.DailyRecurrence.Occurrence < 1000 && objTempRecur.DailyRecurrence.Occurrence > 0 && objTempRecur.DailyRecurrence.EndAfter)
                                            objRecurrencePattern.Occurrences = objTempRecur.DailyRecurrence.Occurrence;
                                        // Regenerate is set only when the source asks for it; a
                                        // false source value leaves the pattern's default.
                                        if (objTempRecur.DailyRecurrence.RegenerateNewTask)
                                            objRecurrencePattern.Regenerate = true;
                                        // "1/1/4500 12:00:00 AM" and MinValue are both treated as
                                        // no date, so neither is written as the pattern's start or
                                        // end. The string is parsed with the current culture on
                                        // each comparison.
                                        if (objTempRecur.RecurrenceStartDate != DateTime.Parse("1/1/4500 12:00:00 AM") && objTempRecur.RecurrenceStartDate != DateTime.MinValue)
                                            objRecurrencePattern.PatternStartDate = objTempRecur.RecurrenceStartDate;//setting the start date of the recurrence
                                        if (objTempRecur.DailyRecurrence.EveryWeekDay)
                                            objRecurrencePattern.DayOfWeekMask = 62;//Monday to Friday
                                        // NoEndDate is copied as given; EndBy then switches the
                                        // end kind to a date and sets the end date when one is
                                        // present. Failures of these end settings are swallowed.
                                        objRecurrencePattern.NoEndDate = objTempRecur.DailyRecurrence.NoEndDate;//chk no endby.
                                        try
                                        {
                                            if (objTempRecur.DailyRecurrence.EndBy)// means No of occurrences not define, so end date is required.
                                            {
                                                objRecurrencePattern.PatternEndKind = Redemption.rdoRecurrenceEndKind.rekEndByDate;
                                                if (objTempRecur.RecurrenceEndDate != DateTime.Parse("1/1/4500 12:00:00 AM") && objTempRecur.RecurrenceEndDate != DateTime.MinValue)
                                                    objRecurrencePattern.PatternEndDate = objTempRecur.RecurrenceEndDate;//setting the end Date to the recurrence pattern.
                                            }
                                        }
                                        catch 
                                        {

                                        }
                                    }

                                    break;
                                case SysMessaging.RecType.TaskRecursWeekly:
                                    // Weekly follows the daily rules for interval, occurrences,
                                    // start date and regeneration.
                                    if (TaskItm.ObjectRecurrence.WeeklyRecurrence != null)
                                    {
                                        objRecurrencePattern.RecurrenceType = Redemption.rdoRecurrenceType.olRecursWeekly;
                                        //setting the interval i.e., gap for recurrence
                                        if (objTempRecur.WeeklyRecurrence.Interval > 0)
                                            objRecurrencePattern.Interval = objTempRecur.WeeklyRecurrence.Interval;
                                        //setting no. of recurrences
                                        if (objTempRecur.WeeklyRecurrence.Occurrence < 1000 && objTempRecur.WeeklyRecurrence.Occurrence > 0 && objTempRecur.WeeklyRecurrence.EndAfter)
                                            objRecurrencePattern.Occurrences = objTempRecur.WeeklyRecurrence.Occurrence;
                                        //setting the start date of the recurrence
                                        if (objTempRecur.RecurrenceStartDate != DateTime.Parse("1/1/4500 12:00:00 AM") && objTempRecur.RecurrenceStartDate != DateTime.MinValue)
                                            objRecurrencePattern.PatternStartDate = objTempRecur.RecurrenceStartDate;
                                        //setting  WeeklyRecurrence.RegenerateNewTask
                                        if (objTempRecur.WeeklyRecurrence.RegenerateNewTask)
                                            objRecurrencePattern.Regenerate = true;
                                        objRecurrencePattern.NoEndDate = objTempRecur.WeeklyRecurrence.NoEndDate;
                                        // A numeric mask from 1 to 127 is used directly; otherwise
                                        // the ';'-separated day digits 0 to 6 (0 for Sunday) are
                                        // OR'd onto the pattern's current mask. Example: "1;3;5"
                                        // adds olMonday (2), olWednesday (8) and olFriday (32),
                                        // which gives 42 when the mask starts at 0.
                                        if (objTempRecur.WeeklyRecurrence.WeekDaysInNumber > 0 && objTempRecur.WeeklyRecurrence.WeekDaysInNumber < 128)
                                        {
                                            objRecurrencePattern.DayOfWeekMask = objTempRecur.WeeklyRecurrence.WeekDaysInNumber;
                                        }
                                        else if (!string.IsNullOrEmpty(objTempRecur.WeeklyRecurrence.WeekDays))
                                        {
                                            string[] _weekDays = objTempRecur.WeeklyRecurrence.WeekDays.Split(';');
                                            string weekDay = string.Empty;
                                            for (int i = 0; i < _weekDays.Length; i++)
                                            {
                                                switch (_weekDays[i])
                                                {
                                                    case "1":
                                                        objRecurrencePattern.DayOfWeekMask = objRecurrencePattern.DayOfWeekMask | (int)Redemption.rdoDaysOfWeek.olMonday;
                                                        break;
                                                    case "2":
                                                        objRecurrencePattern.DayOfWeekMask = objRecurrencePattern.DayOfWeekMask | (int)Redemption.rdoDaysOfWeek.olTuesday;
                                                        break;
                                                    case "3":
                                                        objRecurrencePattern.DayOfWeekMask = objRecurrencePattern.DayOfWeekMask | (int)Redemption.rdoDaysOfWeek.olWednesday;
                                                        break;
                                                    case "4":
                                                        objRecurrencePattern.DayOfWeekMask = objRecurrencePattern.DayOfWeekMask | (int)Redemption.rdoDaysOfWeek.olThursday;
                                                        break;
                                                    case "5":
                                                        objRecurrencePattern.DayOfWeekMask = objRecurrencePattern.DayOfWeekMask | (int)Redemption.rdoDaysOfWeek.olFriday;
                                                        break;
                                                    case "6":
                                                        objRecurrencePattern.DayOfWeekMask = objRecurrencePattern.DayOfWeekMask | (int)Redemption.rdoDaysOfWeek.olSaturday;
                                                        break;
                                                    case "0":
                                                        objRecurrencePattern.DayOfWeekMask = objRecurrencePattern.DayOfWeekMask | (int)Redemption.rdoDaysOfWeek.olSunday;
                                                        break;
                                                }
                                            }
                                        }
                                        try
                                        {
                                            if (objTempRecur.WeeklyRecurrence.EndBy)// means No of occurrences not define, so end date is required.
                                            {
                                                objRecurrencePattern.PatternEndKind = Redemption.rdoRecurrenceEndKind.rekEndByDate;
                                                if (objTempRecur.RecurrenceEndDate != DateTime.Parse("1/1/4500 12:00:00 AM") && objTempRecur.RecurrenceEndDate != DateTime.MinValue)
                                                    objRecurrencePattern.PatternEndDate = objTempRecur.RecurrenceEndDate;//setting the end Date to the recurrence pattern.
                                            }
                                        }
                                        catch 
                                        {
                                        }
                                    }
                                    break;
                                case SysMessaging.RecType.TaskRecursMonthly:
                                    if (TaskItm.ObjectRecurrence.MonthlyRecurrence != null)
                                    {
                                        // Monthly: a date-based source becomes olRecursMonthly and
                                        // a day-of-month-based one olRecursMonthNth; any other
                                        // subtype leaves the pattern's type as it was.
                                        if (objTempRecur.MonthlyRecurrence.RecSubType == RecSubType.DateBased)//monthly recurrence
                                            objRecurrencePattern.RecurrenceType = Redemption.rdoRecurrenceType.olRecursMonthly;
                                        else if (objTempRecur.MonthlyRecurrence.RecSubType == RecSubType.DayOfTheMonthBased)//nth weedkday of month recurrence
                                            objRecurrencePattern.RecurrenceType = Redemption.rdoRecurrenceType.olRecursMonthNth;
                                        //setting the interval i.e., gap for recurrence
                                        if (objTempRecur.MonthlyRecurrence.Interval > 0)
                                            objRecurrencePattern.Interval = objTempRecur.MonthlyRecurrence.Interval;
                                        //setting no. of recurrences
                                        if (objTempRecur.MonthlyRecurrence.Occurrence < 1000 && objTempRecur.MonthlyRecurrence.Occurrence > 0 && objTempRecur.MonthlyRecurrence.EndAfter)
                                            objRecurrencePattern.Occurrences = objTempRecur.MonthlyRecurrence.Occurrence;
                                        //setting the start date of the recurrence

                                        if (objTempRecur.RecurrenceStartDate != DateTime.Parse("1/1/4500 12:00:00 AM") && objTempRecur.RecurrenceStartDate != DateTime.MinValue)
                                            objRecurrencePattern.PatternStartDate = objTempRecur.RecurrenceStartDate;
                                        // The mask is taken only from 1 to 127 and the week number
                                        // only from 1 to 5, which becomes the pattern's Instance,
                                        // such as 2 for the second Tuesday of the month.
                                        if (objTempRecur.MonthlyRecurrence.WeekDaysInNumber > 0 && objTempRecur.MonthlyRecurrence.WeekDaysInNumber < 128)
                                            objRecurrencePattern.DayOfWeekMask = objTempRecur.MonthlyRecurrence.WeekDaysInNumber;
                                        if (objTempRecur.MonthlyRecurrence.Week > 0 && objTempRecur.MonthlyRecurrence.Week < 6)
                                            objRecurrencePattern.Instance = objTempRecur.MonthlyRecurrence.Week;

                                        if (objTempRecur.MonthlyRecurrence.RegenerateNewTask)
                                            objRecurrencePattern.Regenerate = true;
                                        objRecurrencePattern.NoEndDate = objTempRecur.MonthlyRecurrence.NoEndDate;
                                        try
                                        {
                                            if (objTempRecur.MonthlyRecurrence.EndBy)// means No of occurrences not define, so end date is required.
                                            {
                                                objRecurrencePattern.PatternEndKind = Redemption.rdoRecurrenceEndKind.rekEndByDate;
                                                if (objTempRecur.RecurrenceEndDate != DateTime.Parse("1/1/4500 12:00:00 AM") && objTempRecur.RecurrenceEndDate != DateTime.MinValue)
                                                    objRecurrencePattern.PatternEndDate = objTempRecur.RecurrenceEndDate;//setting the end Date to the recurrence pattern.
                                            }
                                        }
                                        catch 
                                        {  
                                        }
                                    }
                                    break;
                                case SysMessaging.RecType.TaskRecursYearly:
                                    if (TaskItm.ObjectRecurrence.YearlyRecurrence != null)
                                    {
                                        int instance = 0;
                                        int weekDaysInNumber = 0;
                                        // Yearly: date-based gives olRecursYearly and
                                        // day-of-month-based olRecursYearNth, with the same
                                        // occurrence, start and end rules as above.
                                        if (objTempRecur.YearlyRecurrence.RecSubType == RecSubType.DateBased)//yearly recurrence based on date
                                            objRecurrencePattern.RecurrenceType = Redemption.rdoRecurrenceType.olRecursYearly;
                                        else if (objTempRecur.YearlyRecurrence.RecSubType == RecSubType.DayOfTheMonthBased)//yearly recurrence based on day of the month
                                            objRecurrencePattern.RecurrenceType = Redemption.rdoRecurrenceType.olRecursYearNth;
                                        //setting no. of recurrences
                                        if (objTempRecur.YearlyRecurrence.Occurrence < 1000 && objTempRecur.YearlyRecurrence.Occurrence > 0 && objTempRecur.YearlyRecurrence.EndAfter)
                                            objRecurrencePattern.Occurrences = objTempRecur.YearlyRecurrence.Occurrence;
                                        //setting the start date of the recurrence
                                        if (objTempRecur.RecurrenceStartDate != DateTime.Parse("1/1/4500 12:00:00 AM") && objTempRecur.RecurrenceStartDate != DateTime.MinValue)
                                            objRecurrencePattern.PatternStartDate = objTempRecur.RecurrenceStartDate;
                                        objRecurrencePattern.NoEndDate = objTempRecur.YearlyRecurrence.NoEndDate;
                                        //setting  WeeklyRecurrence.RegenerateNewTask
                                        if (objTempRecur.YearlyRecurrence.RegenerateNewTask)
                                            objRecurrencePattern.Regenerate = true;
                                        if (objTempRecur.YearlyRecurrence.Interval > 0)
                                            objRecurrencePattern.Interval = objTempRecur.YearlyRecurrence.Interval;
                                        // DayOfMonth is parsed with int.Parse, so a non-numeric
                                        // string throws and ends the whole mapping in the outer
                                        // catch.
                                        if (!string.IsNullOrEmpty(objTempRecur.YearlyRecurrence.DayOfMonth))
                                            objRecurrencePattern.DayOfMonth = int.Parse(objTempRecur.YearlyRecurrence.DayOfMonth);
                                        // The week enum becomes 1 to 5 and is applied only in that
                                        // range; the weekday enum becomes a mask, which stays 0
                                        // when its name matches no case.
                                        setInstanceValue(ref instance, objTempRecur.YearlyRecurrence.WeekEnum);
                                        if (instance > 0 && instance < 6)
                                            objRecurrencePattern.Instance = instance;
                                        setWeekDayValue(ref weekDaysInNumber, objTempRecur.YearlyRecurrence.WeekDaysEnum);
                                        objRecurrencePattern.DayOfWeekMask = weekDaysInNumber;
                                        try
                                        {
                                            if (objTempRecur.YearlyRecurrence.EndBy)// means No of occurrences not defined & end by is defined, so end date is required.
                                            {
                                                objRecurrencePattern.PatternEndKind = Redemption.rdoRecurrenceEndKind.rekEndByDate;
                                                if (objTempRecur.RecurrenceEndDate != DateTime.Parse("1/1/4500 12:00:00 AM") && objTempRecur.RecurrenceEndDate != DateTime.MinValue)
                                                    objRecurrencePattern.PatternEndDate = objTempRecur.RecurrenceEndDate;//setting the end Date to the recurrence pattern.
                                            }
                                        }
                                        catch 
                                        {
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    try
                    {
                        if (!string.IsNullOrEmpty(TaskItm.RecurrenceState))
                        {
                            // A kept RecurrenceState is written as-is into a named property; any
                            // failure here is swallowed.
                            objTaskItm["http://schemas.microsoft.com/mapi/id/{00062003-0000-0000-C000-000000000046}/81160102"] = TaskItm.RecurrenceState;
                        }
                    }
                    catch(Exception ex)
                    {
                        
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Only logged; the caller still saves the task with whatever was set before the
                // failure.
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, " Exception :" + ex);
            }
        }

        /// <summary>
        /// Maps a WeekDays value, by its enum name, to a Redemption day mask: single days give one
        /// bit, while "Weekday", "WeekendDay" and "Day" give combined masks. An unmatched name
        /// leaves p_WeekDayValue unchanged.
        /// </summary>
        private void setWeekDayValue(ref int p_WeekDayValue, WeekDays p_WeekDay)
        {
            try
            {
                switch (p_WeekDay.ToString())
                {
                    case "Sunday":
                        p_WeekDayValue = (int)Redemption.rdoDaysOfWeek.olSunday;
                        break;
                    case "Monday":
                        p_WeekDayValue = (int)Redemption.rdoDaysOfWeek.olMonday;
                        break;
                    case "Tuesday":
                        p_WeekDayValue = (int)Redemption.rdoDaysOfWeek.olTuesday;
                        break;
                    case "Wednesday":
                        p_WeekDayValue = (int)Redemption.rdoDaysOfWeek.olWednesday;
                        break;
                    case "Thursday":
                        p_WeekDayValue = (int)Redemption.rdoDaysOfWeek.olThursday;
                        break;
                    case "Friday":
                        p_WeekDayValue = (int)Redemption.rdoDaysOfWeek.olFriday;
                        break;
                    case "Saturday":
                        p_WeekDayValue = (int)Redemption.rdoDaysOfWeek.olSaturday;
                        break;
                    case "Weekday":
                        p_WeekDayValue = 62;//Monday to Friday
                        break;
                    case "WeekendDay":
                        p_WeekDayValue = 65;//Saturday and Sunday
                        break;
                    case "Day":
                        p_WeekDayValue = 127;//every day
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", "setWeekDayValue", ex);
            }
        }

        /// <summary>
        /// Maps a Weeks value by name: First to Fourth give 1 to 4 and Last gives 5. An unmatched
        /// name leaves the value unchanged, so the caller's 0 keeps Instance from being set.
        /// </summary>
        private void setInstanceValue(ref int p_intInstanceValue, Weeks p_Week)
        {
            try
            {
                switch (p_Week.ToString())
                {
                    case "First":
                        p_intInstanceValue = 1;
                        break;
                    case "Second":
                        p_intInstanceValue = 2;
                        break;
                    case "Third":
                        p_intInstanceValue = 3;
                        break;
                    case "Fourth":
                        p_intInstanceValue = 4;
                        break;
                    case "Last":
                        p_intInstanceValue = 5;
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", "setInstanceValue", ex);
            }
        }

        /// <summary>
        /// Creates a notes item with all the fields under Notes Folder
        /// </summary>
        /// <param name="liTmpNoteItem"></param>
        /// <returns></returns>
        private bool SaveNoteItemToPST(GenericMessageItem f_messageItem, string p_FolderPath)
        {
            string strLocalMethodName = "SaveNoteItemToPST";
            TORTEZA.SysMessagingItems.NoteItem NoteItm = null;
            Redemption.RDONoteItem objNote = null;
            Redemption.RDOFolder objFolder = null;

            bool success = false;
            try
            {
                // The cast comes before the folder lookup here, so an item of another type fails
                // without creating any folder.
                NoteItm = (TORTEZA.SysMessagingItems.NoteItem)f_messageItem;
                objFolder = CreateFolderIfNotPresent(p_FolderPath);
                // The note is created in the folder and filled by NoteItemToRDONote; no file is
                // imported.
                objNote = (Redemption.RDONoteItem)(objFolder.Items.Add(Redemption.rdoItemType.olNoteItem));

                #region adding all note fields manually insted of import

                NoteItemToRDONote(NoteItm, ref objNote);
                // Same save-retry rule as the other item types.
                while (DiskFullContinue)
                {
                    try
                    {
                        objNote.Save();
                        success = true;
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("0x8004060C"))
                        {
                            try
                            {
                                m_PSTMaxFileSize = splitSizeBasedOnOutlook();
                                m_MaxSizeExceeded = true;
                            }
                            catch (Exception)
                            {
                            }
                        }
                        if (ex.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                        {
                            RaiseOnExportDriveFull();
                        }
                        else
                        {
                            m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
                            success = false;
                            break;
                        }
                        success = false;
                    }
                }
                #endregion adding all fields manually insted of import
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                {
                    RaiseOnExportDriveFull();
                }
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, " Exception :" + ex);
                success = false;
            }
            finally
            {
                if (objFolder != null)
                {
                    Marshal.ReleaseComObject(objFolder);
                    objFolder = null;
                }
                if (objNote != null)
                {
                    Marshal.ReleaseComObject(objNote);
                    objNote = null;
                }
                NoteItm = null;
            }
            return success;
        }

        /// <summary>
        /// Maps the fields and attachments of a sticky note to a Redemption note.
        /// </summary>
        /// <param name="NoteItm">SYSObject.</param>
        /// <param name="objNote">PST Object.</param>
        private void NoteItemToRDONote(SysMessaging.NoteItem NoteItm, ref Redemption.RDONoteItem objNote)
        {
            string strLocalMethodName = "NoteItemToRDONote";

            try
            {

                // Fills a note, top-level or a scratch one for an embedded attachment, field by
                // field inside one try, so an exception skips all later fields and attachments.
                objNote.AlternateRecipientAllowed = NoteItm.AlternateRecipientAllowed;
                objNote.AutoForwarded = NoteItm.AutoForwarded;
                objNote.BCC = NoteItm.BCC;

                // A null subject is stored as an empty string.
                if (NoteItm.Subject == null)
                {
                    objNote.Subject = string.Empty;
                }
                else
                {
                    objNote.Subject = NoteItm.Subject;
                }

                if (!string.IsNullOrEmpty(NoteItm.Body))
                {
                    objNote.Body = NoteItm.Body;
                }
                objNote.BodyFormat = NoteItm.BodyFormat;
                try
                {
                    objNote.Categories = NoteItm.Categories;
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, "error in setting categories", ex);
                }
                objNote.CC = NoteItm.CC;
                // Color is cast straight to rdoNoteColor, so the source must use the same
                // numbering.
                objNote.Color = (Redemption.rdoNoteColor)NoteItm.Color;
                objNote.Companies = NoteItm.Companies;
                try
                {
                    // A ConversationIndex the store rejects is ignored silently.
                    objNote.ConversationIndex = NoteItm.ConversationIndex;
                }
                catch 
                {

                }
                objNote.ConversationTopic = NoteItm.ConversationTopic;
                try
                {
                    // CreationTime is treated as local time and shifted to UTC before it is
                    // written: with a local offset of +02:00, 14:00 is stored as 12:00. The offset
                    // is taken for that very date, so daylight-saving changes are respected.
                    TimeSpan duration = TimeZoneInfo.Local.GetUtcOffset(NoteItm.CreationTime);
                    if (NoteItm.CreationTime != DateTime.MinValue && NoteItm.CreationTime != DateTime.MaxValue)
                        objNote["DAV:creationdate"] = NoteItm.CreationTime.Subtract(duration);
                }
                catch 
                {

                }
                if (NoteItm.DeferredDeliveryTime != DateTime.MinValue && NoteItm.DeferredDeliveryTime != DateTime.MaxValue)
                    objNote.DeferredDeliveryTime = NoteItm.DeferredDeliveryTime;
                objNote.DownloadPictures = NoteItm.DownloadPictures;
                if (NoteItm.ExpiryTime != DateTime.MaxValue && NoteItm.ExpiryTime != DateTime.MinValue)
                    objNote.ExpiryTime = NoteItm.ExpiryTime;
                if (NoteItm.FlagDueBy != DateTime.MinValue && NoteItm.FlagDueBy != DateTime.MaxValue)
                    objNote.FlagDueBy = NoteItm.FlagDueBy;
                objNote.FlagIcon = NoteItm.FlagIcon;
                objNote.FlagRequest = NoteItm.FlagRequest;
                objNote.FlagStatus = NoteItm.FlagStatus;
                // Height, Left and Top carry the note window's size and position.
                objNote.Height = NoteItm.Height;
                objNote.HidePaperClip = NoteItm.HidePaperClip;
                if (!string.IsNullOrEmpty(NoteItm.HTMLBody))
                {
                    objNote.HTMLBody = NoteItm.HTMLBody;
                }
                objNote.Importance = NoteItm.Importance;
                objNote.InternetCodepage = NoteItm.InternetCodepage;
                objNote.Left = NoteItm.Left;
                objNote.Mileage = NoteItm.Mileage;
                objNote.NoAging = NoteItm.NoAging;
                objNote.OriginatorDeliveryReportRequested = NoteItm.OriginatorDeliveryReportRequested;
                objNote.ReadReceiptRequested = NoteItm.ReadReceiptRequested;
                objNote.ReceivedByEntryID = NoteItm.ReceivedByEntryID;
                objNote.ReceivedByName = NoteItm.ReceivedByName;
                objNote.ReceivedOnBehalfOfEntryID = NoteItm.ReceivedOnBehalfOfEntryID;
                objNote.ReceivedOnBehalfOfName = NoteItm.ReceivedOnBehalfOfName;
                if (NoteItm.ReceivedTime != DateTime.MaxValue && NoteItm.ReceivedTime != DateTime.MinValue)
                    objNote.ReceivedTime = NoteItm.ReceivedTime;
                objNote.RecipientReassignmentProhibited = NoteItm.RecipientReassignmentProhibited;
                if (NoteItm.ReminderSet)
                {
                    objNote.ReminderOverrideDefault = NoteItm.ReminderOverrideDefault;
                    objNote.ReminderPlaySound = NoteItm.ReminderPlaySound;
                    objNote.ReminderSet = NoteItm.ReminderSet;
                    objNote.ReminderSoundFile = NoteItm.ReminderSoundFile;
                    if (NoteItm.ReminderTime != DateTime.MinValue && NoteItm.ReminderTime != DateTime.MaxValue)
                        objNote.ReminderTime = NoteItm.ReminderTime;
                }
                if (!string.IsNullOrEmpty(NoteItm.RTFBody))
                {
                    objNote.RTFBody = NoteItm.RTFBody;
                }
                objNote.SenderEmailAddress = NoteItm.SenderEmailAddress;
                objNote.SenderEmailType = NoteItm.SenderEmailType;
                objNote.SenderEntryID = NoteItm.SenderEntryID;
                objNote.SenderName = NoteItm.SenderName;
                objNote.Sensitivity = NoteItm.Sensitivity;
                objNote.Sent = NoteItm.Sent;
                if (NoteItm.SentOn != DateTime.MaxValue && NoteItm.SentOn != DateTime.MinValue)
                    objNote.SentOn = NoteItm.SentOn;
                objNote.SentOnBehalfOfEmailAddress = NoteItm.SentOnBehalfOfEmailAddress;
                objNote.SentOnBehalfOfEmailType = NoteItm.SentOnBehalfOfEmailType;
                objNote.SentOnBehalfOfEntryID = NoteItm.SentOnBehalfOfEntryID;
                objNote.SentOnBehalfOfName = NoteItm.SentOnBehalfOfName;
                objNote.Top = NoteItm.Top;
                // MessageClass is set explicitly for a sticky note.
                objNote.MessageClass = "IPM.StickyNote";
                objNote.To = NoteItm.To;
                objNote.UnRead = NoteItm.UnRead;
                objNote.VotingOptions = NoteItm.VotingOptions;
                objNote.VotingResponse = NoteItm.VotingResponse;

                if (NoteItm.FlagStatus >= 0)
                {
                    objNote.FlagStatus = NoteItm.FlagStatus;
                }
                if (NoteItm.FlagIcon >= 0)
                {
                    objNote.FlagIcon = NoteItm.FlagIcon;
                }
                if (NoteItm.UnRead)
                    objNote.UnRead = NoteItm.UnRead;
                #region Attachments
                // This loop has no per-attachment catch, so one failing attachment ends the loop
                // and the method's catch skips the remaining ones.
                if (NoteItm.Attachments != null && NoteItm.Attachments.Count > 0)
                {

                    for (int i = 0; i < NoteItm.Attachments.Count; i++)
                    {
                        TORTEZA.SysMessagingItems.Attachment objSysAttachment = (TORTEZA.SysMessagingItems.Attachment)NoteItm.Attachments[i];
                        // Non-embedded files go through the temp folder; every other entry goes to
                        // MapToRDOEmbeddedAttachmentObject with the note as parent.
                        if (objSysAttachment != null && !objSysAttachment.IsEmbeded)
                        {
                            //write files in temp folder
                            string szTmpFilePath = m_strTempFolderPath;
                            string fileName = string.Empty;
                            if (!string.IsNullOrEmpty(objSysAttachment.FileName))
                            {
                                fileName = objSysAttachment.FileName;
                            }
                            else if (!string.IsNullOrEmpty(objSysAttachment.DisplayName))
                            {
                                fileName = objSysAttachment.DisplayName;
                            }
                            else if (!string.IsNullOrEmpty(objSysAttachment.Extension))
                            {
                                fileName = "Sys_Recovered" + objSysAttachment.Extension;
                            }
                            else
                            {
                                fileName = "Sys_Recovered";
                            }
                            fileName = removeInvalidChar(fileName);
                            if (!string.IsNullOrEmpty(objSysAttachment.FileName))
                            {
                                szTmpFilePath += Path.DirectorySeparatorChar + fileName;
                            }
                            else if (!string.IsNullOrEmpty(objSysAttachment.DisplayName))
                            {
                                szTmpFilePath += Path.DirectorySeparatorChar + fileName;
                            }
                            else
                            {
                                szTmpFilePath += Path.DirectorySeparatorChar + fileName;
                            }
                            byte[] byt = objSysAttachment.AsArray;
                            System.IO.File.WriteAllBytes(szTmpFilePath, byt);
                            // OLE objects are not treated separately here: every file is added by
                            // value at index i, and the temp file is deleted afterwards.
                            objNote.Attachments.Add(szTmpFilePath, Redemption.rdoAttachmentType.olByValue, i, objSysAttachment.FileName);
                            if (File.Exists(szTmpFilePath))
                                File.Delete(szTmpFilePath);
                        }
                        else
                        {
                            object op_parentobject = objNote;
                            Redemption.RDOAttachment op_prdoAttach = null;
                            // The created attachment comes back by reference only so it can be
                            // released here.
                            MapToRDOEmbeddedAttachmentObject("torteza.sysmessagingitems.noteitem", ref op_parentobject, ref op_prdoAttach, objSysAttachment);

                            if (op_prdoAttach != null)
                            {
                                Marshal.ReleaseComObject(op_prdoAttach);
                                op_prdoAttach = null;
                            }

                            op_parentobject = null;
                        }
                        objSysAttachment = null;
                    }
                }

                #endregion Attachments
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, " Exception while setting property :" + ex);
            }
        }

        /// <summary>
        /// create journal item
        /// </summary>
        /// <param name="liTmpJrnl"></param>
        private bool SaveJournalItemToPST(GenericMessageItem f_messageItem, string FolderPath)
        {
            string strLocalMethodName = "createJournalItem";
            // The cast runs outside the try, so an item of another type throws
            // InvalidCastException out of this method to Add's caller, where it is logged and
            // reported as a failure.
            TORTEZA.SysMessagingItems.JournalItem JrnlItm = (TORTEZA.SysMessagingItems.JournalItem)f_messageItem;
            Redemption.RDOFolder objFolder = null;
            string strSubject = string.Empty, strBody = string.Empty, strEmailBody = string.Empty, strRTFBody = null;
            Redemption.RDOJournalItem objJournalItem = null;
            DateTime startTime = DateTime.MinValue, endTime = DateTime.MinValue;
            bool success = false;

            try
            {
                objFolder = CreateFolderIfNotPresent(FolderPath);
                strSubject = JrnlItm.Subject;
                strBody = JrnlItm.Body;
                startTime = JrnlItm.CreationTime;
                endTime = JrnlItm.End;
                try
                {
                    strRTFBody = JrnlItm.Categories;
                }
                catch
                {
                }
                objJournalItem = null;
                // Creation and mapping failures are logged and the save loop still runs; with no
                // item created, Save throws, which that loop logs as a non-disk error, leaving
                // success false.
                try
                {
                    objJournalItem = (Redemption.RDOJournalItem)(objFolder.Items.Add(Redemption.rdoItemType.olJournalItem));
                    JournalItemToRDOJrnl(JrnlItm, ref objJournalItem);
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, " Exception while setting property :" + ex);
                }

                // Same retry rule as the other save loops.
                while (DiskFullContinue)
                {
                    try
                    {
                        objJournalItem.Save();
                        success = true;
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("0x8004060C"))
                        {
                            try
                            {
                                m_PSTMaxFileSize = splitSizeBasedOnOutlook();
                                m_MaxSizeExceeded = true;
                            }
                            catch (Exception)
                            {
                            }
                        }
                        if (ex.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                        {
                            RaiseOnExportDriveFull();
                        }
                        else
                        {
                            m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
                            success = false;
                            break;
                        }
                        success = false;
                    }
                }


                // When the source has RTF and the saved item is not in rich-text format, the RTF
                // is converted to plain text with a WinForms RichTextBox, written as Body, and
                // saved again under the same retry rule. Example: RTF "{\rtf1 Hello}" is stored as
                // "Hello".
                if (!string.IsNullOrEmpty(JrnlItm.RTFBody) && objJournalItem.BodyFormat != Convert.ToInt32(rdoBodyFormat.olFormatRichText))
                {
                    using (RichTextBox objRichText = new RichTextBox())
                    {
                        objRichText.Rtf = JrnlItm.RTFBody;
                        objJournalItem.Body = objRichText.Text;
                        while (DiskFullContinue)
                        {
                            try
                            {
                                objJournalItem.Save();
                                success = true;
                                break;
                            }
                            catch (Exception ex)
                            {
                                if (ex.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                                {
                                    RaiseOnExportDriveFull();
                                }
                                else
                                {
                                    m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
                                    success = false;
                                    break;
                                }
                                success = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
                if (ex.Message.Contains(" MAPI_E_NOT_ENOUGH_DISK"))
                {
                    RaiseOnExportDriveFull();
                }
                success = false;
            }
            finally
            {
                if (objFolder != null)
                {
                    Marshal.ReleaseComObject(objFolder);
                    objFolder = null;
                }
                if (objJournalItem != null)
                {
                    Marshal.ReleaseComObject(objJournalItem);
                    objJournalItem = null;
                }
                JrnlItm = null;
            }
            return success;
        }

        /// <summary>
        /// Maps the fields and attachments of a journal entry to a Redemption journal item.
        /// </summary>
        /// <param name="JrnlItm">SYSObject.</param>
        /// <param name="objJournalItem">PST Object.</param>
        private void JournalItemToRDOJrnl(SysMessaging.JournalItem JrnlItm, ref Redemption.RDOJournalItem objJournalItem)
        {
            string strLocalMethodName = "JournalItemToRDOJrnl";
            try
            {
                    // Fills a journal item, top-level or a scratch one for an embedded attachment,
                    // inside one try.
                    objJournalItem.AlternateRecipientAllowed = JrnlItm.AlternateRecipientAllowed;
                    //setting autoforwarded
                    objJournalItem.AutoForwarded = JrnlItm.AutoForwarded;
                    //setting BCC
                    objJournalItem.BCC = JrnlItm.BCC;
                    objJournalItem.BillingInformation = JrnlItm.BillingInformation;
                    // Only one body is copied, in the order HTML, plain text, RTF; the first one
                    // present wins.
                    if (!string.IsNullOrEmpty(JrnlItm.HTMLBody))
                        objJournalItem.HTMLBody = JrnlItm.HTMLBody;
                    else if (!string.IsNullOrEmpty(JrnlItm.Body))
                        objJournalItem.Body = JrnlItm.Body;
                    else if (!string.IsNullOrEmpty(JrnlItm.RTFBody))
                        objJournalItem.RTFBody = JrnlItm.RTFBody;
                    try
                    {
                        objJournalItem.Categories = JrnlItm.Categories;
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, "error in setting categories", ex);
                    }
                    objJournalItem.CC = JrnlItm.CC;
                    objJournalItem.Companies = JrnlItm.Companies;
                    objJournalItem.ConversationTopic = JrnlItm.ConversationTopic;
                    if (JrnlItm.DeferredDeliveryTime != DateTime.MinValue && JrnlItm.DeferredDeliveryTime != DateTime.MaxValue)
                        objJournalItem.DeferredDeliveryTime = JrnlItm.DeferredDeliveryTime;
                    objJournalItem.DeleteAfterSubmit = JrnlItm.DeleteAfterSubmit;
                    objJournalItem.DocPosted = JrnlItm.DocPosted;
                    objJournalItem.DocPrinted = JrnlItm.DocPrinted;
                    objJournalItem.DocRouted = JrnlItm.DocRouted;
                    objJournalItem.DocSaved = JrnlItm.DocSaved;
                    // Linked contacts are written to "urn:schemas:calendar:contact" when not
                    // empty.
                    if (JrnlItm.Contacts != null && JrnlItm.Contacts != "")
                        objJournalItem["urn:schemas:calendar:contact"] = JrnlItm.Contacts;

                    objJournalItem.DownloadPictures = JrnlItm.DownloadPictures;
                    if (JrnlItm.End != DateTime.MinValue && JrnlItm.End != DateTime.MaxValue)
                        objJournalItem.End = JrnlItm.End;
                    if (JrnlItm.ExpiryTime != DateTime.MinValue && JrnlItm.ExpiryTime != DateTime.MaxValue)
                        objJournalItem.ExpiryTime = JrnlItm.ExpiryTime;
                    if (JrnlItm.FlagDueBy != DateTime.MinValue && JrnlItm.FlagDueBy != DateTime.MaxValue)
                        objJournalItem.FlagDueBy = JrnlItm.FlagDueBy;
                    objJournalItem.FlagIcon = JrnlItm.FlagIcon;
                    objJournalItem.FlagRequest = JrnlItm.FlagRequest;
                    objJournalItem.FlagStatus = JrnlItm.FlagStatus;
                    objJournalItem.HidePaperClip = JrnlItm.HidePaperClip;
                    objJournalItem.Importance = JrnlItm.Importance;
                    objJournalItem.InternetCodepage = JrnlItm.InternetCodepage;
                    // MessageClass is set explicitly for a journal entry.
                    objJournalItem.MessageClass = "IPM.Activity";
                    objJournalItem.Mileage = JrnlItm.Mileage;
                    objJournalItem.NoAging = JrnlItm.NoAging;
                    objJournalItem.OriginatorDeliveryReportRequested = JrnlItm.OriginatorDeliveryReportRequested;
                    objJournalItem.ReadReceiptRequested = JrnlItm.ReadReceiptRequested;
                    objJournalItem.ReceivedByEntryID = JrnlItm.ReceivedByEntryID;
                    objJournalItem.ReceivedByName = JrnlItm.ReceivedByName;
                    objJournalItem.ReceivedOnBehalfOfEntryID = JrnlItm.ReceivedOnBehalfOfEntryID;
                    objJournalItem.ReceivedOnBehalfOfName = JrnlItm.ReceivedOnBehalfOfName;
                    if (JrnlItm.ReceivedTime != DateTime.MinValue && JrnlItm.ReceivedTime != DateTime.MaxValue)
                        objJournalItem.ReceivedTime = JrnlItm.ReceivedTime;
                    objJournalItem.RecipientReassignmentProhibited = JrnlItm.RecipientReassignmentProhibited;
                    if (JrnlItm.ReminderSet)
                    {
                        objJournalItem.ReminderOverrideDefault = JrnlItm.ReminderOverrideDefault;
                        objJournalItem.ReminderPlaySound = JrnlItm.ReminderPlaySound;
                        objJournalItem.ReminderSet = JrnlItm.ReminderSet;
                        objJournalItem.ReminderSoundFile = JrnlItm.ReminderSoundFile;
                        if (JrnlItm.ReminderTime != DateTime.MaxValue && JrnlItm.ReminderTime != DateTime.MinValue)
                            objJournalItem.ReminderTime = JrnlItm.ReminderTime;
                    }
                    objJournalItem.SenderEmailAddress = JrnlItm.SenderEmailAddress;
                    objJournalItem.SenderEmailType = JrnlItm.SenderEmailType;
                    objJournalItem.SenderEntryID = JrnlItm.SenderEntryID;
                    objJournalItem.SenderName = JrnlItm.SenderName;
                    objJournalItem.Sensitivity = JrnlItm.Sensitivity;
                    if (JrnlItm.SentOn != DateTime.MinValue && JrnlItm.SentOn != DateTime.MaxValue)
                        objJournalItem.SentOn = JrnlItm.SentOn;
                    objJournalItem.SentOnBehalfOfEmailAddress = JrnlItm.SentOnBehalfOfEmailAddress;
                    objJournalItem.SentOnBehalfOfEmailType = JrnlItm.SentOnBehalfOfEmailType;
                    objJournalItem.SentOnBehalfOfEntryID = JrnlItm.SentOnBehalfOfEntryID;
                    objJournalItem.SentOnBehalfOfName = JrnlItm.SentOnBehalfOfName;
                    if (JrnlItm.Start != DateTime.MinValue && JrnlItm.Start != DateTime.MaxValue)
                        objJournalItem.Start = JrnlItm.Start;
                    objJournalItem.Subject = JrnlItm.Subject;
                    objJournalItem.To = JrnlItm.To;
                    try
                    {
                        // Type falls back to EntryID when the source has no Type; a failure is
                        // logged and mapping continues.
                        if (JrnlItm.Type != null)
                            objJournalItem.Type = JrnlItm.Type;
                        else if (JrnlItm.EntryID != null)
                            objJournalItem.Type = JrnlItm.EntryID;
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, " Exception while setting type :" + ex);
                    }
                    objJournalItem.UnRead = JrnlItm.UnRead;
                    objJournalItem.VotingOptions = JrnlItm.VotingOptions;
                    objJournalItem.VotingResponse = JrnlItm.VotingResponse;
                    // A negative duration is not written.
                    if (JrnlItm.Duration >= 0)
                        objJournalItem.Duration = JrnlItm.Duration;
                    if (JrnlItm.FlagStatus >= 0)
                    {
                        objJournalItem.FlagStatus = JrnlItm.FlagStatus;
                    }
                    if (JrnlItm.FlagIcon >= 0)
                    {
                        objJournalItem.FlagIcon = JrnlItm.FlagIcon;
                    }
                    if (JrnlItm.UnRead)
                        objJournalItem.UnRead = JrnlItm.UnRead;


                    if (JrnlItm.FlagStatus >= 0)
                        objJournalItem.FlagStatus = JrnlItm.FlagStatus;
                    else
                        objJournalItem.FlagStatus = JrnlItm.FlagStatus;

                    if (JrnlItm.FlagIcon >= 0)
                        objJournalItem.FlagIcon = JrnlItm.FlagIcon;
                    else
                        objJournalItem.FlagIcon = JrnlItm.FlagIcon;

                    if (JrnlItm.UnRead)
                        objJournalItem.UnRead = JrnlItm.UnRead;
                    #region Attachments
                    // Same attachment handling as for tasks: files go through the temp folder at
                    // index i or at their OLE position, and embedded items become .msg files. Each
                    // attachment's failure is swallowed without logging.
                    if (JrnlItm.Attachments != null && JrnlItm.Attachments.Count > 0)
                    {
                        Redemption.RDOAttachment objAttach = null;
                        for (int i = 0; i < JrnlItm.Attachments.Count; i++)
                        {
                            try
                            {
                                TORTEZA.SysMessagingItems.Attachment objSysAttachment = (TORTEZA.SysMessagingItems.Attachment)JrnlItm.Attachments[i];
                                if (objSysAttachment != null)
                                {
                                    if (!objSysAttachment.IsEmbeded || objSysAttachment.IsOLEObject)
                                    {
                                        //write files in temp folder
                                        string szTmpFilePath = m_strTempFolderPath;
                                        string fileName = string.Empty;
                                        if (!string.IsNullOrEmpty(objSysAttachment.FileName))
                                        {
                                            fileName = objSysAttachment.FileName;
                                        }
                                        else if (!string.IsNullOrEmpty(objSysAttachment.DisplayName))
                                        {
                                            fileName = objSysAttachment.DisplayName;
                                        }
                                        else if (!string.IsNullOrEmpty(objSysAttachment.Extension))
                                        {
                                            fileName = "Sys_Recovered" + objSysAttachment.Extension;
                                        }
                                        else
                                        {
                                            fileName = "Sys_Recovered";
                                        }
                                        fileName = removeInvalidChar(fileName);
                                        if (!string.IsNullOrEmpty(objSysAttachment.FileName))
                                        {
                                            szTmpFilePath += Path.DirectorySeparatorChar + fileName;
                                        }
                                        else if (!string.IsNullOrEmpty(objSysAttachment.DisplayName))
                                        {
                                            szTmpFilePath += Path.DirectorySeparatorChar + fileName;
                                        }
                                        else
                                        {
                                            szTmpFilePath += Path.DirectorySeparatorChar + fileName;
                                        }
                                        byte[] byt = objSysAttachment.AsArray;
                                        System.IO.File.WriteAllBytes(szTmpFilePath, byt);
                                        if (!objSysAttachment.IsOLEObject)
                                            objAttach = objJournalItem.Attachments.Add(szTmpFilePath, Redemption.rdoAttachmentType.olByValue, i, objSysAttachment.FileName);
                                        else if (objSysAttachment.IsOLEObject)
                                            objAttach = objJournalItem.Attachments.Add(szTmpFilePath, Redemption.rdoAttachmentType.olOLE, objSysAttachment.Position, objSysAttachment.FileName);
                                        if (File.Exists(szTmpFilePath))
                                            File.Delete(szTmpFilePath);
                                    }
                                    else if (objSysAttachment.IsEmbeded)
                                    {
                                        object op_parentobject = objJournalItem;
                                        MapToRDOEmbeddedAttachmentObject("torteza.sysmessagingitems.journalitem", ref op_parentobject, ref objAttach, objSysAttachment);
                                        op_parentobject = null;
                                    }
                                }
                                objSysAttachment = null;
                            }
                            catch
                            {
                            }
                            finally
                            {
                                if (objAttach != null)
                                {
                                    Marshal.ReleaseComObject(objAttach);
                                    objAttach = null;
                                }
                            }
                        }
                    }
                    #endregion Attachments
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, " Exception while setting property :" + ex);
            }
        }

        /// <summary>
        /// Creates the specified folder can be used for nested folder creation also since input to this function
        /// is full folder path.
        /// </summary>
        /// <param name="folderPath">The folder path past "\\"is assumed to be the folder that is to created</param>
        /// <returns>The created folder object</returns>
        private Redemption.RDOFolder CreateRDOFolder(Folder p_Folder)
        {
            string strLocalMethodName = "CreateRDOFolder";
            Redemption.RDOFolder _iFd = null;

            Redemption.RDOFolder tempFolder = null;
            string[] strFolderName = null;
            string iFdName = null;
            string subFolderName = null;
            Redemption.RDOFolders _iFds = null;
            try
            {
                // A null or empty path leaves strFolderName null; the loop then throws, the catch
                // logs it, and null is returned.
                if (!string.IsNullOrEmpty(p_Folder.m_folderPath))
                {
                    // Splits on backslashes and drops empty parts, so "\Inbox\Sub" and
                    // "Inbox\Sub\" both give the segments "Inbox" and "Sub".
                    strFolderName = p_Folder.m_folderPath.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
                    tempFolder = m_RDOFolderDest;
                }
                for (int i = 0; i < strFolderName.Length; i++)
                {
                    try
                    {
                        if (string.IsNullOrEmpty(strFolderName[i]) || strFolderName[i].Length == 0)
                        {
                            continue;
                        }
                        subFolderName = null;
                        iFdName = strFolderName[i];
                        // Decodes escaped separators in each segment: %2F to '/', %5C to '\', then
                        // %25 to '%'. Because %25 is decoded last, "%252F" becomes "%2F" and not
                        // '/'.
                        iFdName = iFdName.Replace("%2F", "/").Replace("%5C", "\\").Replace("%25", "%");
                        // Folders of the current level; released in the finally after each
                        // segment.
                        _iFds = tempFolder.Folders;
                        // Only the last segment gets a default folder type matching the item kind
                        // (calendar, contacts, journal, inbox, notes or tasks); intermediate
                        // segments are added as plain folders. A FolderType not listed adds
                        // nothing for that segment.
                        switch (p_Folder.m_FolderType)
                        {
                            case FolderType.IPM_Appointment:
                                if (i == (strFolderName.Length - 1))
                                    _iFd = _iFds.Add(iFdName, Redemption.rdoDefaultFolders.olFolderCalendar);
                                else
                                    _iFd = _iFds.Add(iFdName, null);
                                break;
                            case FolderType.IPM_Contact:
                                if (i == (strFolderName.Length - 1))
                                    _iFd = _iFds.Add(iFdName, Redemption.rdoDefaultFolders.olFolderContacts);
                                else
                                    _iFd = _iFds.Add(iFdName, null);
                                break;

                            case FolderType.IPM_DistList:
                                if (i == (strFolderName.Length - 1))
                                    _iFd = _iFds.Add(iFdName, Redemption.rdoDefaultFolders.olFolderContacts);
                                else
                                    _iFd = _iFds.Add(iFdName, null);
                                break;
                            case FolderType.IPM_Activity:
                                if (i == (strFolderName.Length - 1))
                                    _iFd = _iFds.Add(iFdName, Redemption.rdoDefaultFolders.olFolderJournal);
                                else
                                    _iFd = _iFds.Add(iFdName, null);
                                break;
                            case FolderType.IPM_Message:
                                if (i == (strFolderName.Length - 1))
                                    _iFd = _iFds.Add(iFdName, Redemption.rdoDefaultFolders.olFolderInbox);
                                else
                                    _iFd = _iFds.Add(iFdName, null);
                                break;
                            case FolderType.IPM_StickyNotes:
                                if (i == (strFolderName.Length - 1))
                                    _iFd = _iFds.Add(iFdName, Redemption.rdoDefaultFolders.olFolderNotes);
                                else
                                    _iFd = _iFds.Add(iFdName, null);
                                break;
                            case FolderType.IPM_Task:
                                if (i == (strFolderName.Length - 1))
                                    _iFd = _iFds.Add(iFdName, Redemption.rdoDefaultFolders.olFolderTasks);
                                else
                                    _iFd = _iFds.Add(iFdName, null);
                                break;
                            case FolderType.IPM_SYSFolder:
                                if (i == (strFolderName.Length - 1))
                                    _iFd = _iFds.Add(iFdName, Redemption.rdoDefaultFolders.olFolderInbox);
                                else
                                    _iFd = _iFds.Add(iFdName, null);
                                break;
                            case FolderType.IPM:
                                if (i == (strFolderName.Length - 1))
                                    _iFd = _iFds.Add(iFdName, Redemption.rdoDefaultFolders.olFolderInbox);
                                else
                                    _iFd = _iFds.Add(iFdName, null);
                                break;

                        }
                    }
                    catch (Exception ex1)
                    {
                        // Add throws when the folder already exists; the existing child is then
                        // looked up by case-insensitive name and becomes the current level. A
                        // non-null subFolderName marks this path, so the assignment after the
                        // finally does not overwrite tempFolder.
                        subFolderName = strFolderName[i].Replace("%2F", "/").Replace("%5C", "\\").Replace("%25", "%");
                        foreach (Redemption.RDOFolder _SubFd in tempFolder.Folders)
                        {
                            try
                            {
                                if (_SubFd.Name.ToLower() == subFolderName.ToLower())
                                {
                                    tempFolder = _SubFd;
                                    _iFd = tempFolder;
                                    break;
                                }
                            }
                            catch (Exception ex3)
                            {
                               m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, " Iterating folder array :"+ex1);
                            }
                        }
                    }
                    finally
                    {
                        if (_iFds != null)
                        {
                            Marshal.ReleaseComObject(_iFds);
                            _iFds = null;
                        }
                    }
                    // After a successful Add the new folder becomes the level for the next
                    // segment. Example: "Inbox\Project%2FA" for mail items adds or finds "Inbox"
                    // under the root, then adds "Project/A" under it with the inbox default type.
                    if (subFolderName == null)
                        tempFolder = _iFd;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, " Exception :" + ex);
            }
            finally
            {
                iFdName = null;
                subFolderName = null;
                strFolderName = null;

                // Intermediate folders are released here, but not the returned folder, which the
                // caller releases, nor the shared root.
                if (tempFolder != null && tempFolder != _iFd && tempFolder != m_RDOFolderDest)
                {
                    Marshal.ReleaseComObject(tempFolder);
                    tempFolder = null;
                }
            }
            return _iFd;
        }

        /// <summary>
        /// if the outlook folder name matches with mail folder name
        /// </summary>
        /// <param name="OutlookFolderName"></param>
        /// <param name="FolderToCheck"></param>
        /// <returns></returns>
        private bool CheckIfFolderMatches(Redemption.RDOFolder OutlookFolderName, string FolderToCheck)
        {
            string strOutlookFolderName = null;
            bool foundFdMatch = false;
            try
            {
                // Compares case-insensitively, first the raw folder name, then the name with %2F,
                // %5C and %25 decoded; a null name or target throws, is logged, and gives false.
                strOutlookFolderName = OutlookFolderName.Name;
                if (strOutlookFolderName.ToLower() == FolderToCheck.ToLower()) //if the folder is found
                {
                    foundFdMatch = true;
                }
                else
                {
                    strOutlookFolderName = strOutlookFolderName.Replace("%2F", "/").Replace("%5C", "\\").Replace("%25", "%");
                    if (strOutlookFolderName.ToLower() == FolderToCheck.ToLower()) //if the folder is found
                    {
                        foundFdMatch = true;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", "CheckIfFolderMatches", ex);
            }
            return foundFdMatch;
        }

        /// <summary>
        /// create the folder ud it does not exits
        /// </summary>
        /// <param name="p_strSourceFolderPath"></param>
        /// <returns></returns>
        private Redemption.RDOFolder CreateFolderIfNotPresent(string p_strSourceFolderPath)
        {
            Redemption.RDOFolder _iFd = null;

            Redemption.RDOFolder tempFolder = null;
            Redemption.RDOFolders _iFds = null;
            string[] strFolderName = null;
            string iFdName = null;
            string subFolderName = null;
            try
            {
                // Returns null for an empty path or when no root folder is open; callers then fail
                // when they use the result.
                if (!string.IsNullOrEmpty(p_strSourceFolderPath))
                {
                    strFolderName = p_strSourceFolderPath.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
                    tempFolder = m_RDOFolderDest;
                }
                if (!string.IsNullOrEmpty(p_strSourceFolderPath) && tempFolder != null)
                {
                    // The whole path is decoded before the session-level lookup.
                    p_strSourceFolderPath = p_strSourceFolderPath.Replace("%2F", "/").Replace("%5C", "\\").Replace("%25", "%");

                    try
                    {
                        // Leading backslashes are trimmed before the session is asked for an
                        // existing folder at that path; if the call throws, the error is logged
                        // and the folder is created segment by segment instead.
                        p_strSourceFolderPath = p_strSourceFolderPath.TrimStart('\\');
                        _iFd = m_RDOSessionForDest.GetFolderFromPath(p_strSourceFolderPath);
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogError("RedemptionWriter", "CreateFolderIfNotPresent", "GetFolderFromPath : " + ex);
                    }

                    if(_iFd == null)
                    {
                        // Same walk as CreateRDOFolder, except that every segment is added with
                        // the inbox default type and under its raw, still-encoded name; only the
                        // match after a failed Add uses the decoded name, through
                        // CheckIfFolderMatches.
                        for (int i = 0; i < strFolderName.Length; i++)
                        {
                            try
                            {
                                if (strFolderName[i].Length == 0)
                                {
                                    continue;
                                }
                                subFolderName = null;
                                iFdName = strFolderName[i];
                                _iFds = tempFolder.Folders;
                                _iFd = _iFds.Add(iFdName, Redemption.rdoDefaultFolders.olFolderInbox);
                            }
                            catch (Exception ex1)
                            {
                                subFolderName = strFolderName[i].Replace("%2F", "/").Replace("%5C", "\\").Replace("%25", "%");
                                foreach (Redemption.RDOFolder _SubFd in tempFolder.Folders)
                                {
                                    try
                                    {
                                        if (CheckIfFolderMatches(_SubFd, subFolderName))
                                        {
                                            tempFolder = _SubFd;
                                            _iFd = tempFolder;
                                            break;
                                        }
                                    }
                                    catch (Exception ex3)
                                    {
                                        m_objLogFile.LogError("RedemptionWriter", "CreateFolderIfNotPresent", " iteratung folders:" + ex1);
                                    }
                                }
                            }
                            finally
                            {
                                if (_iFds != null)
                                {
                                    Marshal.ReleaseComObject(_iFds);
                                    _iFds = null;
                                }
                            }
                            if (subFolderName == null)
                            {
                                tempFolder = _iFd;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", "CreateFolderIfNotPresent", ex);
            }
            // The caller releases the returned folder in its finally; intermediate folders found
            // on the way are not released here.
            return _iFd;
        }

        /// <summary>
        /// Static method to remove invalid chararcters from the caller passed string.
        /// </summary>
        /// <param name="strTxtToBeConverted">String object.</param>
        /// <returns>String that doesn't have invalid characters.</returns>
        private string removeInvalidChar(string fileName)
        {
            // Replaces each invalid file-name character with '_' instead of removing it, so
            // "a/b:c.txt" becomes "a_b_c.txt"; null or empty input, or any failure, gives null.
            try
            {
                char[] invalidFileNameChars = System.IO.Path.GetInvalidFileNameChars();
                if (string.IsNullOrEmpty(fileName))
                {
                    return null;
                }
                foreach (char c in invalidFileNameChars)
                {
                    fileName = fileName.Replace(c, '_');
                }

                return fileName;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the values of charset  param of the html file that is to be written as email body the  message body is rendered according to the specified 
        /// param values hence we need to specify the charset  param when passing the values to redemeption library.
        /// </summary>
        /// <param name="p_strHtmlBody">The HTML message.</param>
        /// <returns>The values of the charset  param of the message.</returns>
        protected string getCharSet(string p_strHtmlBody)
        {
            string strCharset = "";
            const string ContentTypeCharSetParam = "charset=";

            try
            {
                if (p_strHtmlBody != null)
                {
                    // get indexes
                    int nStart = p_strHtmlBody.IndexOf(ContentTypeCharSetParam, StringComparison.OrdinalIgnoreCase);
                    // nStart ends up just past "charset="; the end is the first double quote after
                    // it, else the first ';', else the first space, each searched from one
                    // character past the start.
                    int nEnd = -1;
                    int nCharsetLen = 0;
                    // calc parts
                    if (nStart != -1)
                    {
                        nStart += ContentTypeCharSetParam.Length;
                        nEnd = p_strHtmlBody.IndexOf("\"", nStart + 1);
                        if (nEnd == -1)
                            nEnd = p_strHtmlBody.IndexOf(";", nStart + 1);
                        if (nEnd == -1)
                            nEnd = p_strHtmlBody.IndexOf(" ", nStart + 1);
                        // get end
                        if (nEnd != -1 && nEnd > nStart)
                            nCharsetLen = nEnd - nStart;
                        // do copy
                        if (nCharsetLen > 0)
                            strCharset = p_strHtmlBody.Substring(nStart, nCharsetLen);
                    }
                }
                // check length
                if (strCharset.Contains("utf-8") || strCharset.Contains("unicode") || strCharset.Trim() == "")
                {
                    // Example: 'content="text/html; charset=iso-8859-1">' gives nStart at "iso"
                    // and nEnd at the closing quote, so "iso-8859-1". A charset containing "utf-8"
                    // or "unicode", or none found at all, is reported as "utf-8"; the check is
                    // case-sensitive, so "UTF-8" is returned unchanged.
                    strCharset = "utf-8";
                }
                else if (strCharset.IndexOf("\">") != -1)
                {
                    // Strips a leftover '">' when the charset ran up to the end of the tag.
                    strCharset = strCharset.Replace("\">", "").Trim();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogInformation(ex.Message);
                m_objLogFile.LogInformation(ex.StackTrace);
            }
            return strCharset;
        }

        /// <summary>
        /// Saving an attachment in the email to a file system and filenmae.
        /// </summary>
        /// <param name="attachSavePath">The attachment file path.</param>
        /// <param name="attach">The attachment.</param>
        /// <returns>The saved file path of the attachment</returns>
        private string SaveAttachToFile(string attachSavePath, TORTEZA.SysMessagingItems.Attachment attach)
        {
            // Writes the attachment's bytes into a "Temp" folder beside the executing assembly,
            // not into m_strTempFolderPath, named by FileName or else DisplayName. The incoming
            // attachSavePath is replaced by the written path; on failure the method logs and
            // returns whatever attachSavePath held at that point.
            string strAttachmentPath = string.Empty;
            string strFileName = string.Empty;
            try
            {
                // Get the directory were our dll is and find the folder where we save attachments.
                strAttachmentPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                strAttachmentPath = System.IO.Path.Combine(strAttachmentPath, "Temp");

                // check if our directory exists else create folder
                if (!System.IO.Directory.Exists(strAttachmentPath))
                    // Create to our temp directory
                    System.IO.Directory.CreateDirectory(strAttachmentPath);

                // Get full path for our attachment and save it to disk.
                if (!string.IsNullOrEmpty(attach.FileName))
                    strFileName = attach.FileName;
                else if (!string.IsNullOrEmpty(attach.DisplayName))
                    strFileName = attach.DisplayName;

                // With both names empty, Combine returns the folder itself and the write fails
                // into the catch.
                attachSavePath = System.IO.Path.Combine(strAttachmentPath, strFileName);
                System.IO.File.WriteAllBytes(attachSavePath, attach.AsArray);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogInformation(ex.Message);
                m_objLogFile.LogInformation(ex.StackTrace);
            }
            return attachSavePath;
        }



        /// <summary>
        /// Method used for saving Disrt ltst to pst file anyr.
        /// </summary>
        /// <param name="p_OutlookFolderName"></param>
        /// <param name="p_DistListItem"></param>
        /// <returns>bool</returns>
        public bool SaveDistListToPST(GenericMessageItem p_DistListItem, string p_strFolderPath)
        {
            Redemption.RDOFolder objFolder = null;
            // The cast runs before the null check: a null item casts to null and returns false
            // below, while an item of another type throws InvalidCastException out of the method.
            TORTEZA.SysMessagingItems.DistListItem objDistList = (TORTEZA.SysMessagingItems.DistListItem)p_DistListItem;
            Redemption.RDODistListItem objNewDist = null;
            bool success = false;
            try
            {
                if (p_DistListItem == null)
                {
                    return false;
                }
                objFolder = CreateFolderIfNotPresent(p_strFolderPath);
                objNewDist = (Redemption.RDODistListItem)(objFolder.Items.Add(Redemption.rdoItemType.olDistributionListItem));
                // Name, fields and members are mapped before the only Save.
                DistListItemToRDODistLst(objDistList, ref objNewDist);
                // Same save-retry rule as the other item types.
                while (DiskFullContinue)
                {
                    try
                    {
                        objNewDist.Save();
                        success = true;
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("0x8004060C"))
                        {
                            try
                            {
                                m_PSTMaxFileSize = splitSizeBasedOnOutlook();
                                m_MaxSizeExceeded = true;
                            }
                            catch (Exception)
                            {
                            }
                        }
                        if (ex.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                        {
                            RaiseOnExportDriveFull();
                        }
                        else
                        {
                            m_objLogFile.LogError("RedemptionWriter", "SaveDistListToPST", ex);
                            success = false;
                            break;
                        }
                        success = false;
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains(" MAPI_E_NOT_ENOUGH_DISK"))
                {
                    RaiseOnExportDriveFull();
                }
                success = false;
                // Unlike the other save methods, failures here are written through LogInformation.
                m_objLogFile.LogInformation(ex.Message);
                m_objLogFile.LogInformation(ex.StackTrace);
            }
            finally
            {
                if (objFolder != null)
                {
                    Marshal.ReleaseComObject(objFolder);
                    objFolder = null;
                }
                if (objNewDist != null)
                {
                    Marshal.ReleaseComObject(objNewDist);
                    objNewDist = null;
                }
                objDistList = null;
            }
            return success;
        }

        /// <summary>
        /// Maps the name, fields and members of a distribution list to a Redemption distribution list.
        /// </summary>
        /// <param name="f_objDistList">SYSObject.</param>
        /// <param name="f_objRDODistList">PST Object.</param>
        private void DistListItemToRDODistLst(SysMessaging.DistListItem f_objDistList, ref Redemption.RDODistListItem f_objRDODistList)
        {
            string strLocalMethodName = "DistListItemToRDODistLst";
            try
            {
                // Fills a distribution list, top-level or a scratch one for an embedded
                // attachment, inside one try.
                f_objRDODistList.MessageClass = "IPM.DistList";
                f_objRDODistList.DLName = f_objDistList.DLName;
                f_objRDODistList.Subject = f_objDistList.Subject;
                if (!string.IsNullOrEmpty(f_objDistList.Body))
                    f_objRDODistList.Body = f_objDistList.Body;
                try
                {
                    f_objRDODistList.Categories = f_objDistList.Categories;
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, "error in setting categories", ex);
                }
                if (f_objDistList.Importance >= 0 && f_objDistList.Importance <= 2)
                    f_objRDODistList.Importance = f_objDistList.Importance;
                f_objRDODistList.Sensitivity = f_objDistList.Sensitivity;
                f_objRDODistList.UnRead = f_objDistList.UnRead;
                // Each member is added as an SMTP entry with its full name and first e-mail
                // address. The loop casts every member to ContactItem, so a member of another type
                // throws and the remaining members are skipped.
                if (f_objDistList.Members != null)
                {
                    foreach (SysMessaging.ContactItem objMember in f_objDistList.Members)
                    {
                        f_objRDODistList.AddMemberEx(objMember.FullName, objMember.Email1Address, "SMTP");
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
            }
        }

        /// <summary>
        /// convert attachment name to small size.
        /// </summary>
        /// <param name="attachName"></param>
        /// <returns></returns>
        private string convertAttachmentNameTosmaller(string attachName)
        {
            // Keeps the first 151 characters: the counter is incremented before each character is
            // appended and the loop stops once it exceeds 150, so a 200-character name becomes its
            // first 151 characters. A null name throws.
            char[] atachCharNameArray = attachName.ToCharArray();
            int i = 0;
            string newFileName = "";

            foreach (char chName in atachCharNameArray)
            {
                i++;
                newFileName = newFileName + chName.ToString();
                if (i > 150)
                    break;
            }

            return newFileName;
        }

        /// <summary>
        /// map embdedded attachment object.
        /// </summary>
        /// <param name="iCallerType"></param>
        /// <param name="p_ParentObject"></param>
        /// <param name="p_rdoAttach"></param>
        /// <param name="attach"></param>
        protected void MapToRDOEmbeddedAttachmentObject(string iCallerType, ref object p_ParentObject, ref Redemption.RDOAttachment p_rdoAttach, TORTEZA.SysMessagingItems.Attachment attach)
        {
            // iCallerType could be torteza.sysmessagingitems.noteitem or the caller object type

            string strMsgFilePath = null;
           
            // Turns an embedded item into a .msg attachment: a scratch item of the embedded type
            // is created in the parent's folder, filled by the matching mapper, saved as a .msg
            // file in the temp folder, attached to the parent from that file, and the file is then
            // deleted. A null parent returns at once; a null attach throws before the try.
            if (p_ParentObject == null)
            {
                return;
            }
            // The attachment's FileName, or "Untitled", is cleaned with removeInvalidChar and,
            // when longer than 150 characters, cut to 151 and given ".msg".
            if (!string.IsNullOrEmpty(attach.FileName))
            {
                strMsgFilePath = attach.FileName;
            }
            else
            {
                strMsgFilePath = "Untitled";
            }
            strMsgFilePath = removeInvalidChar(strMsgFilePath);
            if (!string.IsNullOrEmpty(strMsgFilePath) && strMsgFilePath.Length > 150)
            {
                strMsgFilePath = convertAttachmentNameTosmaller(strMsgFilePath);
                strMsgFilePath = strMsgFilePath.Trim() + ".msg";
            }
            // The temp path always ends in ".msg". A name without extension gets one appended
            // ("Untitled" becomes "Untitled.msg"); when the source extension occurs in FileName it
            // is replaced ("Invoice.eml" with extension ".eml" becomes "Invoice.msg"); otherwise
            // ".msg" is appended to the whole name, so "notes.v2" with an empty extension becomes
            // "notes.v2.msg".
            if (String.IsNullOrEmpty(Path.GetExtension(strMsgFilePath)))
            {
                strMsgFilePath = m_strTempFolderPath + Path.DirectorySeparatorChar + strMsgFilePath + ".msg";
            }
            else if (!string.IsNullOrEmpty(attach.Extension) && attach.FileName.Contains(attach.Extension))
            {
                strMsgFilePath = m_strTempFolderPath + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(strMsgFilePath) + ".msg";
            }
            else
            {
                strMsgFilePath = m_strTempFolderPath + Path.DirectorySeparatorChar + strMsgFilePath + ".msg";
            }

            // One slot per parent kind; only the one matching iCallerType is filled, and the later
            // if-chains pick the parent's Attachments by finding the non-null slot.
            Redemption.RDOMail objMail = null;
            Redemption.RDOContactItem objCont = null;
            Redemption.RDOAppointmentItem objAppt = null;
            Redemption.RDONoteItem objNote = null;
            Redemption.RDOTaskItem objTask = null;
            Redemption.RDOJournalItem objJrnl = null;
            Redemption.RDODistListItem objDL = null;
            Redemption.RDOFolder parentFolder = null;

            // Scratch items created only to produce the .msg file; the finally releases them, and
            // Save is never called on them.
            Redemption.RDOMail objEmbeddedMail = null;
            Redemption.RDOContactItem objEmbeddedCont = null;
            Redemption.RDOAppointmentItem objEmbeddedAppt = null;
            Redemption.RDONoteItem objEmbeddedNote = null;
            Redemption.RDOTaskItem objEmbeddedTask = null;
            Redemption.RDOJournalItem objEmbeddedJrnl = null;
            Redemption.RDODistListItem objEmbeddedDL = null;

            TORTEZA.SysMessagingItems.Mail objSysMail = null;
            TORTEZA.SysMessagingItems.ContactItem objSysCont = null;
            TORTEZA.SysMessagingItems.AppointmentItem objSysAppt = null;
            TORTEZA.SysMessagingItems.TaskItem objSysTask = null;
            TORTEZA.SysMessagingItems.JournalItem objSysJournal = null;
            TORTEZA.SysMessagingItems.NoteItem objSysNote = null;
            TORTEZA.SysMessagingItems.DistListItem objSysDL = null;

            Redemption.RDOItems pstItems = null;
            Redemption.RDOAttachments objAttachments = null;

            try
            {
                // The caller type string, not the object's runtime type, decides the cast, and the
                // parent's Parent is the folder where the scratch item is created. A string
                // matching no case leaves parentFolder null, so the Items access below throws into
                // the catch.
                switch (iCallerType.ToLower())
                {
                    case "torteza.sysmessagingitems.mail":
                        objMail = (Redemption.RDOMail)p_ParentObject;
                        parentFolder = (Redemption.RDOFolder)objMail.Parent;
                        break;
                    case "torteza.sysmessagingitems.contactitem":
                        objCont = (Redemption.RDOContactItem)p_ParentObject;
                        parentFolder = (Redemption.RDOFolder)objCont.Parent;
                        break;
                    case "torteza.sysmessagingitems.appointmentitem":
                        objAppt = (Redemption.RDOAppointmentItem)p_ParentObject;
                        parentFolder = (Redemption.RDOFolder)objAppt.Parent;
                        break;
                    case "torteza.sysmessagingitems.noteitem":
                        objNote = (Redemption.RDONoteItem)p_ParentObject;
                        parentFolder = (Redemption.RDOFolder)objNote.Parent;
                        break;
                    case "torteza.sysmessagingitems.taskitem":
                        objTask = (Redemption.RDOTaskItem)p_ParentObject;
                        parentFolder = (Redemption.RDOFolder)objTask.Parent;
                        break;
                    case "torteza.sysmessagingitems.journalitem":
                        objJrnl = (Redemption.RDOJournalItem)p_ParentObject;
                        parentFolder = (Redemption.RDOFolder)objJrnl.Parent;
                        break;
                    case "torteza.sysmessagingitems.distlistitem":
                        objDL = (Redemption.RDODistListItem)p_ParentObject;
                        parentFolder = (Redemption.RDOFolder)objDL.Parent;
                        break;
                }
                // The embedded object's runtime type name, lowercased, picks the scratch item's
                // kind and its mapper; mail, contact, appointment, note, task, journal and
                // distribution-list items are handled.
                string type = attach.EmbeddedMessage.GetType().ToString().ToLower();
                pstItems = parentFolder.Items;
                switch (type)
                {
                    case "torteza.sysmessagingitems.mail":
                        // Mail scratch items need no cast, since Items.Add returns an RDOMail.
                        objEmbeddedMail = pstItems.Add(Redemption.rdoItemType.olMailItem);
                        objSysMail = (TORTEZA.SysMessagingItems.Mail)attach.EmbeddedMessage;
                        // The source item is marked read before mapping, so the attached copy
                        // opens as read; this changes the source object itself.
                        objSysMail.UnRead = false;
                        // Embedded mail goes through EmailItemToRDOMail as a non-draft, which adds
                        // its own attachments and so comes back into this method for nested
                        // embedded items, each level writing and deleting its own .msg file.
                        EmailItemToRDOMail(objSysMail, ref objEmbeddedMail, false);
                        // The filled scratch item is written to the temp path in MSG format, the
                        // file the attach call then reads.
                        objEmbeddedMail.SaveAs(strMsgFilePath, Redemption.rdoSaveAsType.olMSG);
                        if (objMail != null)
                        {
                            objAttachments = objMail.Attachments;
                            // The .msg file is attached at the source attachment's Position under
                            // its FileName; for a distribution-list parent, DisplayName is used as
                            // the name instead.
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objCont != null)
                        {
                            objAttachments = objCont.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objAppt != null)
                        {
                            objAttachments = objAppt.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objNote != null)
                        {
                            objAttachments = objNote.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objTask != null)
                        {
                            objAttachments = objTask.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objJrnl != null)
                        {
                            objAttachments = objJrnl.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objDL != null)
                        {
                            objAttachments = objDL.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.DisplayName);
                        }
                        break;
                    case "torteza.sysmessagingitems.contactitem":
                        // The remaining cases follow the same steps with the contact, appointment,
                        // note, task, journal and distribution-list mappers.
                        objEmbeddedCont = (Redemption.RDOContactItem)pstItems.Add(Redemption.rdoItemType.olContactItem);
                        objSysCont = (TORTEZA.SysMessagingItems.ContactItem)attach.EmbeddedMessage;
                        objSysCont.UnRead = false;
                        SetContactProperties(objSysCont, ref objEmbeddedCont);
                        objEmbeddedCont.SaveAs(strMsgFilePath, Redemption.rdoSaveAsType.olMSG);
                        if (objMail != null)
                        {
                            objAttachments = objMail.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objCont != null)
                        {
                            objAttachments = objCont.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objAppt != null)
                        {
                            objAttachments = objAppt.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objNote != null)
                        {
                            objAttachments = objNote.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objTask != null)
                        {
                            objAttachments = objTask.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objJrnl != null)
                        {
                            objAttachments = objJrnl.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objDL != null)
                        {
                            objAttachments = objDL.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.DisplayName);
                        }
                        break;
                    case "torteza.sysmessagingitems.appointmentitem":
                        objEmbeddedAppt = (Redemption.RDOAppointmentItem)pstItems.Add(Redemption.rdoItemType.olAppointmentItem);
                        objSysAppt = (TORTEZA.SysMessagingItems.AppointmentItem)attach.EmbeddedMessage;
                        objSysAppt.UnRead = false;
                        AppointmentItemToRDOAppt(objSysAppt, ref objEmbeddedAppt);
                        objEmbeddedAppt.SaveAs(strMsgFilePath, Redemption.rdoSaveAsType.olMSG);
                        if (objMail != null)
                        {
                            objAttachments = objMail.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objCont != null)
                        {
                            objAttachments = objCont.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objAppt != null)
                        {
                            objAttachments = objAppt.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objNote != null)
                        {
                            objAttachments = objNote.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objTask != null)
                        {
                            objAttachments = objTask.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objJrnl != null)
                        {
                            objAttachments = objJrnl.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objDL != null)
                        {
                            objAttachments = objDL.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.DisplayName);
                        }
                        break;
                    case "torteza.sysmessagingitems.noteitem":
                        objEmbeddedNote = (Redemption.RDONoteItem)pstItems.Add(Redemption.rdoItemType.olNoteItem);
                        objSysNote = (TORTEZA.SysMessagingItems.NoteItem)attach.EmbeddedMessage;
                        objSysNote.UnRead = false;
                        NoteItemToRDONote(objSysNote, ref objEmbeddedNote);
                        objEmbeddedNote.SaveAs(strMsgFilePath, Redemption.rdoSaveAsType.olMSG);
                        if (objMail != null)
                        {
                            objAttachments = objMail.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objCont != null)
                        {
                            objAttachments = objCont.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objAppt != null)
                        {
                            objAttachments = objAppt.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objNote != null)
                        {
                            objAttachments = objNote.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objTask != null)
                        {
                            objAttachments = objTask.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objJrnl != null)
                        {
                            objAttachments = objJrnl.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objDL != null)
                        {
                            objAttachments = objDL.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.DisplayName);
                        }
                        break;
                    case "torteza.sysmessagingitems.taskitem":
                        objEmbeddedTask = (Redemption.RDOTaskItem)pstItems.Add(Redemption.rdoItemType.olTaskItem);
                        objSysTask = (TORTEZA.SysMessagingItems.TaskItem)attach.EmbeddedMessage;
                        objSysTask.UnRead = false;
                        TaskItemToRDOTask(objSysTask, ref objEmbeddedTask);
                        objEmbeddedTask.SaveAs(strMsgFilePath, Redemption.rdoSaveAsType.olMSG);
                        if (objMail != null)
                        {
                            objAttachments = objMail.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objCont != null)
                        {
                            objAttachments = objCont.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objAppt != null)
                        {
                            objAttachments = objAppt.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objNote != null)
                        {
                            objAttachments = objNote.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objTask != null)
                        {
                            objAttachments = objTask.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objJrnl != null)
                        {
                            objAttachments = objJrnl.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objDL != null)
                        {
                            objAttachments = objDL.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.DisplayName);
                        }
                        break;
                    case "torteza.sysmessagingitems.journalitem":
                        objEmbeddedJrnl = (Redemption.RDOJournalItem)pstItems.Add(Redemption.rdoItemType.olJournalItem);
                        objSysJournal = (TORTEZA.SysMessagingItems.JournalItem)attach.EmbeddedMessage;
                        objSysJournal.UnRead = false;
                        JournalItemToRDOJrnl(objSysJournal, ref objEmbeddedJrnl);
                        objEmbeddedJrnl.SaveAs(strMsgFilePath, Redemption.rdoSaveAsType.olMSG);
                        if (objMail != null)
                        {
                            objAttachments = objMail.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objCont != null)
                        {
                            objAttachments = objCont.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objAppt != null)
                        {
                            objAttachments = objAppt.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objNote != null)
                        {
                            objAttachments = objNote.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objTask != null)
                        {
                            objAttachments = objTask.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objJrnl != null)
                        {
                            objAttachments = objJrnl.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objDL != null)
                        {
                            objAttachments = objDL.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.DisplayName);
                        }
                        break;
                    case "torteza.sysmessagingitems.distlistitem":
                        objEmbeddedDL = (Redemption.RDODistListItem)pstItems.Add(Redemption.rdoItemType.olDistributionListItem);
                        objSysDL = (TORTEZA.SysMessagingItems.DistListItem)attach.EmbeddedMessage;
                        objSysDL.UnRead = false;
                        DistListItemToRDODistLst(objSysDL, ref objEmbeddedDL);
                        objEmbeddedDL.SaveAs(strMsgFilePath, Redemption.rdoSaveAsType.olMSG);
                        if (objMail != null)
                        {
                            objAttachments = objMail.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objCont != null)
                        {
                            objAttachments = objCont.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objAppt != null)
                        {
                            objAttachments = objAppt.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objNote != null)
                        {
                            objAttachments = objNote.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objTask != null)
                        {
                            objAttachments = objTask.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objJrnl != null)
                        {
                            objAttachments = objJrnl.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.FileName);
                        }
                        else if (objDL != null)
                        {
                            objAttachments = objDL.Attachments;
                            p_rdoAttach = objAttachments.Add(strMsgFilePath, null, attach.Position, attach.DisplayName);
                        }
                        break;

                }
                // Saves the new attachment on the parent; when no attachment was created this
                // throws and the catch logs it.
                p_rdoAttach.Save();
            }
            catch (Exception ex)
            {
                // Failures are logged through LogInformation only; the parent item is still saved
                // by its caller, without this attachment.
                m_objLogFile.LogInformation(ex.Message);
                m_objLogFile.LogInformation(ex.StackTrace);
            }
            finally
            {
                // The temp .msg file is deleted on every path, whether or not it was attached.
                if (System.IO.File.Exists(strMsgFilePath))
                    System.IO.File.Delete(strMsgFilePath);

                if (objEmbeddedMail != null)
                {
                    Marshal.ReleaseComObject(objEmbeddedMail);
                }
                objEmbeddedMail = null;
                if (objEmbeddedCont != null)
                {
                    Marshal.ReleaseComObject(objEmbeddedCont);
                }
                objEmbeddedCont = null;
                if (objEmbeddedAppt != null)
                {
                    Marshal.ReleaseComObject(objEmbeddedAppt);
                }
                objEmbeddedAppt = null;
                if (objEmbeddedNote != null)
                {
                    Marshal.ReleaseComObject(objEmbeddedNote);
                }
                objEmbeddedNote = null;
                if (objEmbeddedTask != null)
                {
                    Marshal.ReleaseComObject(objEmbeddedTask);
                }
                objEmbeddedTask = null;
                if (objEmbeddedJrnl != null)
                {
                    Marshal.ReleaseComObject(objEmbeddedJrnl);
                }
                objEmbeddedJrnl = null;
                if (objEmbeddedDL != null)
                {
                    Marshal.ReleaseComObject(objEmbeddedDL);
                }
                objEmbeddedDL = null;

                if (pstItems != null)
                {
                    Marshal.ReleaseComObject(pstItems);
                }
                pstItems = null;
                if (objAttachments != null)
                {
                    Marshal.ReleaseComObject(objAttachments);
                }
                objAttachments = null;
                // parentFolder is only cleared, not released.
                parentFolder = null;
            }
        }

        /// <summary>
        ///  Checks If OLEPresetn in attachments, gets hash object and O(1) mapping.
        /// </summary>
        /// <param name="p_objMail"></param>
        /// <returns></returns>
        private bool IsOLEObjectPresent(SysMessaging.Mail p_objMail)
        {
            // True when any attachment is flagged as an OLE object; saveSysEmailToPST then maps
            // the mail field by field instead of importing its EML file.
            bool isOLEPresent = false;
            string strLocalMethodName = "IsOLEObjectPresent";
            try
            {
                if (p_objMail == null || p_objMail.Attachments == null || p_objMail.Attachments.Count == 0)
                {
                    return isOLEPresent;
                }
                int count = p_objMail.Attachments.Count;
                for (short i = 0; i < count; i++)
                {
                    try
                    {
                        TORTEZA.SysMessagingItems.Attachment objSysAttachment = (TORTEZA.SysMessagingItems.Attachment)p_objMail.Attachments[i];
                        if (objSysAttachment != null && objSysAttachment.IsOLEObject == true)
                        {
                            isOLEPresent = true;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.LogInformation("In loop");
                        m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
            }
            return isOLEPresent;
        }

        /// <summary>
        /// Method used to get the outlook version that is installed in users machine.
        /// It Reads the value form registry.
        /// </summary>
        /// <returns></returns>
        internal int GetOutlookVersion()
        {
            // Reads the default value of Outlook.Application\CurVer under HKEY_CLASSES_ROOT, such
            // as "Outlook.Application.16", keeps the text after the last dot and maps it to a
            // version year, so "16" gives 2016. A missing default value is read as
            // "Outlook.Application.9" and gives 2000; a missing key, an unlisted number or any
            // failure gives 1000.
            RegistryKey objRegKey = null;
            try
            {
                objRegKey = Registry.ClassesRoot.OpenSubKey("Outlook.Application\\CurVer", false);
                if (objRegKey != null)
                {
                    string strOutlookVersion = (objRegKey.GetValue("", "Outlook.Application.9")).ToString();
                    // The key is closed right after reading, before the string is parsed.
                    objRegKey.Close();

                    int intindex = strOutlookVersion.LastIndexOf(".");
                    if (intindex >= 0)
                    {
                        strOutlookVersion = strOutlookVersion.Remove(0, intindex + 1);
                        if (strOutlookVersion.Equals("9"))
                            return 2000;
                        if (strOutlookVersion.Equals("10"))
                            return 2002;
                        if (strOutlookVersion.Equals("11"))
                            return 2003;
                        if (strOutlookVersion.Equals("12"))
                            return 2007;
                        if (strOutlookVersion.Equals("14"))
                            return 2010;
                        if (strOutlookVersion.Equals("15"))
                            return 2013;
                        if (strOutlookVersion.Equals("16"))
                            return 2016;
                        if (strOutlookVersion.Equals("19"))
                            return 2019;
                    }

                }
            }
            catch (Exception ex)
            {
                // On failure the key is closed here and 1000 is returned.
                if (objRegKey != null)
                    objRegKey.Close();
            }
            return 1000;
        }

        /// <summary>
        /// To Get the Outlook Max pstsize available in version that is installed in users machine.
        /// </summary>
        /// <returns></returns>
        public int GetMaxPstSize()
        {
            // Maps the detected Outlook version to a size limit that splitSizeBasedOnOutlook
            // multiplies by 1024^3; 18 is used when no version is detected and for any year not
            // listed.
            int iPstMaxSize = 18;
            try
            {
                switch (this.GetOutlookVersion())
                {
                    case 2000:
                        iPstMaxSize = 2;
                        break;
                    case 2002:
                        iPstMaxSize = 2;
                        break;
                    case 2003:
                        iPstMaxSize = 19;
                        break;
                    case 2007:
                        iPstMaxSize = 19;
                        break;
                    case 2010:
                        iPstMaxSize = 45;
                        break;
                    case 2013:
                        iPstMaxSize = 45;
                        break;
                    case 2016:
                        iPstMaxSize = 45;
                        break;
                    case 2019:
                        iPstMaxSize = 50;
                        break;
                    case 1000:
                        iPstMaxSize = 18;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
            }
            return iPstMaxSize;
        }

        /// <summary>
        /// To calculate PST file Space based on GetMaxPstSize() into BYTES for comparison with File .
        /// </summary>
        /// <returns></returns>
        private long splitSizeBasedOnOutlook()
        {
            // Turns GetMaxPstSize into bytes with long arithmetic: 45 gives 45 * 1073741824 =
            // 48318382080. Save failures with 0x8004060C store this as m_PSTMaxFileSize, which the
            // out overload of SplitPSTIfMaxSizeExceeded compares with byte lengths.
            long iUsableSize = 0;
            try
            {
                iUsableSize = ((GetMaxPstSize()) * 1024L * 1024L * 1024L);

            }
            catch (Exception ex)
            {

            }
            return iUsableSize;

        }

        /// <summary>
        /// Write email to pst file format.
        /// </summary>
        /// <param name="p_sysEmail">The mail that is to be exported.</param>
        /// <param name="p_tmpEmlPath">The mail's EML file.</param>
        /// <param name="p_folderName">The folder .</param>
        /// <param name="p_pstFileName">The final PST file name.</param>
        /// <returns>True if the mail was saved, otherwise false.</returns>
        private bool saveSysEmailToPST(TORTEZA.SysMessagingItems.Mail p_sysEmail, string p_tmpEmlPath,
                                                                    string p_folderName, string p_pstFileName, out string p_NewPstFileName, bool p_avoidDuplicates)
        {
            string strLocalMethodName = "saveSysEmailToPST";
            bool success = false;
            bool duplicateFound = false;
            bool isDraft = false;
            bool blImportSuccess = false;

            Redemption.RDOMail objDupFinder = null;
            Redemption.RDOItems pstItemsDupFin = null;

            Redemption.RDOMail objMail = null;
            Redemption.RDOItems pstItems = null;

            Redemption.RDOMail objMailOptimized = null;

            Redemption.RDOAddressBook rdoAdrBook = null;
            Redemption.RDOAddressEntry rdoAdrEntry = null;

            Redemption.RDOUserProperties propsSys = null;
            Redemption.RDOFolder objDestFolder = null;

            // The out name is set to the current file name and is not changed afterwards.
            p_NewPstFileName = p_pstFileName;

            try
            {
                try
                {
                    // Resolves or creates the destination folder; its Items collection and the new
                    // mail are kept for release in the finally.
                    objDestFolder = CreateFolderIfNotPresent(p_folderName);
                    pstItems = objDestFolder.Items;

                    // The mail is added up front and filled later, by import or by field mapping.
                    objMailOptimized = pstItems.Add(Redemption.rdoItemType.olMailItem);
                    try
                    {
                        #region DUPLICATE CHECKING

                        // Duplicate checking runs only when asked for, and Add passes false. A
                        // scratch mail imports the EML file and is hashed; mails in the folder are
                        // filtered with Restrict on ReceivedTime, and each one's "SysUserProp"
                        // value is compared with that hash.
                        if (p_avoidDuplicates)
                        {
                            objDupFinder = pstItems.Add(rdoItemType.olMailItem);

                            if (objDupFinder != null)
                            {
                                // The scratch mail used for hashing is added to the folder's items
                                // but never saved; the finally releases it.
                                objDupFinder.Import(p_tmpEmlPath, (int)PSTFormatsType.olRFC822_Redemption);
                            }

                            string strKeyHashOfMessageObject = GetNoteMD5Hash(objDupFinder);
                            // The filter's time string is built from objMailOptimized's
                            // ReceivedTime, the mail added above, formatted by createDateTime.
                            string strTimeOfMessageObject = createDateTime(objMailOptimized.ReceivedTime.Day, objMailOptimized.ReceivedTime.Month, 
                                                                            objMailOptimized.ReceivedTime.Second, objMailOptimized.ReceivedTime.Minute, 
                                                                            objMailOptimized.ReceivedTime.Hour, objMailOptimized.ReceivedTime.Year);
                            string strPropertyName = "ReceivedTime";

                            // Restrict keeps only the items whose ReceivedTime equals that string.
                            pstItemsDupFin = pstItems.Restrict(strPropertyName + " = '" + strTimeOfMessageObject + "'");

                            for (int i = 1; i <= pstItemsDupFin.Count; i++)
                            {
                                // Items are read by 1-based index from the filtered set; objMail
                                // holds the last one read and is released in the finally.
                                objMail = pstItemsDupFin.Item(i);
                                //to make possible to search in outlook as we searching on user defind properties 
                                Redemption.RDOUserProperty _SysUserProp = objMail.UserProperties.Find("SysUserProp", null);
                                if (_SysUserProp != null)
                                {
                                    // A match records the duplicate and ends the search; the user
                                    // property is released on both paths.
                                    if (strKeyHashOfMessageObject == _SysUserProp.Value.ToString())
                                    {
                                        Marshal.ReleaseComObject(_SysUserProp);
                                        duplicateFound = true;
                                        break;
                                    }
                                    if (_SysUserProp != null)
                                    {
                                        Marshal.ReleaseComObject(_SysUserProp);
                                        propsSys = null;
                                    }
                                }
                            }
                            Marshal.ReleaseComObject(pstItemsDupFin);
                        }
                        // A duplicate returns false before anything is written; the finally still
                        // releases every object.
                        if (duplicateFound)
                        {
                            duplicateFound = false;
                            return false;
                        }

                        #endregion

                        #region WRITE EMAIL AND THEN CHECK FOR HASH DUPLICATES

                        if (objMailOptimized != null)
                        {
                            // Field mapping replaces import when the mail has OLE attachments,
                            // when there is no EML file, or when the mail is 52428800 bytes (50
                            // MiB) or larger. A destination folder named "Drafts", in any case,
                            // makes the mail a draft, which is not marked sent.
                            if (IsOLEObjectPresent(p_sysEmail) || string.IsNullOrEmpty(p_tmpEmlPath) || !File.Exists(p_tmpEmlPath) || p_sysEmail.Size >= 52428800)
                            {
                                if (!string.IsNullOrEmpty(objDestFolder.Name) && objDestFolder.Name.Equals("Drafts", StringComparison.OrdinalIgnoreCase))
                                    isDraft = true;
                                else
                                    isDraft = false;
                                EmailItemToRDOMail(p_sysEmail, ref objMailOptimized, isDraft);
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(p_tmpEmlPath) && File.Exists(p_tmpEmlPath))
                                {
                                    // Import path: the olRFC822_Redemption format is tried first,
                                    // and on an exception the error is logged and the file
                                    // imported again with olRFC822; blImportSuccess records
                                    // whether the first attempt worked.
                                    try
                                    {
                                        try
                                        {
                                            objMailOptimized.Import(p_tmpEmlPath, (int)PSTFormatsType.olRFC822_Redemption);
                                            blImportSuccess = true;
                                        }
                                        catch (Exception ImportEx)
                                        {
                                            m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ImportEx);
                                            objMailOptimized.Import(p_tmpEmlPath, (int)PSTFormatsType.olRFC822);
                                        }

                                        // A result with size 0 and no sender address, sender name
                                        // or body is imported once more with olRFC822_Outlook.
                                        if (objMailOptimized.Size == 0 && string.IsNullOrEmpty(objMailOptimized.SenderEmailAddress) && string.IsNullOrEmpty(objMailOptimized.SenderName) && string.IsNullOrEmpty(objMailOptimized.Body))
                                        {
                                            objMailOptimized.Import(p_tmpEmlPath, (int)PSTFormatsType.olRFC822_Outlook);
                                        }
                                        // Fields the source holds are laid over the imported mail:
                                        // expiry and received time when set, and To, CC, Subject
                                        // and BCC only where the import left them empty.
                                        if (p_sysEmail.ExpiryTime != DateTime.MinValue && p_sysEmail.ExpiryTime != DateTime.MaxValue)
                                        {
                                            objMailOptimized.ExpiryTime = p_sysEmail.ExpiryTime;
                                        }
                                        if (p_sysEmail.ReceivedDateTime != DateTime.MinValue && p_sysEmail.ReceivedDateTime != DateTime.MaxValue)
                                        {
                                            objMailOptimized.ReceivedTime = p_sysEmail.ReceivedDateTime;
                                        }

                                        if (string.IsNullOrEmpty(objMailOptimized.To) && !string.IsNullOrEmpty(p_sysEmail.To))
                                        {
                                            objMailOptimized.To = p_sysEmail.To;
                                        }
                                        if (string.IsNullOrEmpty(objMailOptimized.CC) && !string.IsNullOrEmpty(p_sysEmail.CC))
                                        {
                                            objMailOptimized.CC = p_sysEmail.CC;
                                        }
                                        if (string.IsNullOrEmpty(objMailOptimized.Subject) && !string.IsNullOrEmpty(p_sysEmail.Subject))
                                        {
                                            objMailOptimized.Subject = p_sysEmail.Subject;
                                        }
                                        if (string.IsNullOrEmpty(objMailOptimized.BCC) && !string.IsNullOrEmpty(p_sysEmail.BCC))
                                        {
                                            objMailOptimized.BCC = p_sysEmail.BCC;
                                        }
                                        // Flag request and due date are copied together whenever a
                                        // request text is present, without the unset-date check
                                        // used elsewhere.
                                        if (!string.IsNullOrEmpty(p_sysEmail.FlagRequest))
                                        {
                                            objMailOptimized.FlagRequest = p_sysEmail.FlagRequest;
                                            objMailOptimized.FlagDueBy = p_sysEmail.FlagDueBy;

                                        }
                                        if (p_sysEmail.FlagStatus >= 0)
                                        {
                                            objMailOptimized.FlagStatus = p_sysEmail.FlagStatus;
                                        }
                                        if (p_sysEmail.FlagIcon >= 0)
                                        {
                                            objMailOptimized.FlagIcon = p_sysEmail.FlagIcon;
                                        }
                                        // UnRead is copied only when true, so a read source leaves
                                        // the imported value.
                                        if (p_sysEmail.UnRead)
                                        {
                                            objMailOptimized.UnRead = p_sysEmail.UnRead;
                                        }
                                        // A source reminder sets the reminder and its time.
                                        if (p_sysEmail.ReminderSet)
                                        {
                                            objMailOptimized.ReminderSet = true;
                                            objMailOptimized.ReminderTime = p_sysEmail.ReminderTime;
                                        }
                                        else //if marked as alert/ remind, in eml email file an event is added with RECUR tag. So, when remind report is created, it merges that text into body.
                                        {
                                            // Reached only when the source has no reminder; if the
                                            // import still set one, the reminder is kept on and
                                            // its time is taken from the source.
                                            if (objMailOptimized.ReminderSet && !p_sysEmail.ReminderSet)
                                            {
                                                objMailOptimized.ReminderSet = true;
                                                objMailOptimized.ReminderTime = p_sysEmail.ReminderTime;
                                            }
                                        }
                                        if (p_sysEmail.Importance >= 0 && p_sysEmail.Importance <= 2)
                                            objMailOptimized.Importance = p_sysEmail.Importance;

                                        try
                                        {
                                            // Categories, RTF body and HTML body each overwrite
                                            // the imported values when present, each in its own
                                            // try that ignores failure; the HTML body is applied
                                            // last.
                                            if (!string.IsNullOrEmpty(p_sysEmail.Categories))
                                            {
                                                objMailOptimized.Categories = p_sysEmail.Categories;
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (!string.IsNullOrEmpty(p_sysEmail.RTFBody))
                                            {
                                                objMailOptimized.RTFBody = p_sysEmail.RTFBody;
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        try
                                        {
                                            if (!string.IsNullOrEmpty(p_sysEmail.HTMLBody))
                                            {
                                                objMailOptimized.HTMLBody = p_sysEmail.HTMLBody;

                                            }
                                        }
                                        catch
                                        {

                                        }
                                        // SentOn and ReceivedTime are applied again after the
                                        // bodies.
                                        if (p_sysEmail.SentOn != DateTime.MinValue && p_sysEmail.SentOn != DateTime.MaxValue)
                                        {
                                            objMailOptimized.SentOn = p_sysEmail.SentOn;
                                        }
                                        if (p_sysEmail.ReceivedDateTime != DateTime.MinValue && p_sysEmail.ReceivedDateTime != DateTime.MaxValue)
                                        {
                                            objMailOptimized.ReceivedTime = p_sysEmail.ReceivedDateTime;
                                        }
                                        // Mails outside a folder named "drafts", in any case, are
                                        // marked sent; drafts instead take CreationTime as their
                                        // sent time, without the unset-date check.
                                        if (!(objDestFolder.Name.Equals("drafts", StringComparison.OrdinalIgnoreCase)))
                                        {
                                            objMailOptimized.Sent = true;
                                        }
                                        // for drafts the creation time is used as the sent time.
                                        else
                                        {
                                            objMailOptimized.SentOn = p_sysEmail.CreationTime;
                                        }

                                        // Embedded items are added by hand only when the first
                                        // import attempt threw (blImportSuccess false) and the
                                        // source has embedded items or .eml files. Each embedded
                                        // message of a listed type is attached as a .msg file with
                                        // the mail as parent; distribution lists are not in the
                                        // list and are skipped.
                                        if (IsEmbeddedItemsPresent(p_sysEmail) && !blImportSuccess)
                                        {
                                            for (short i = 0; i < p_sysEmail.Attachments.Count; i++)
                                            {
                                                try
                                                {
                                                    TORTEZA.SysMessagingItems.Attachment objSysAttachment = (TORTEZA.SysMessagingItems.Attachment)p_sysEmail.Attachments[i];
                                                    if (objSysAttachment != null && objSysAttachment.IsEmbeded && objSysAttachment.EmbeddedMessage != null)
                                                    {
                                                        Redemption.RDOAttachment op_rdoAttach = null;
                                                        object op_parentobject = objMailOptimized;
                                                        string type = objSysAttachment.EmbeddedMessage.GetType().ToString();
                                                        switch (type.ToLower())
                                                        {
                                                            case "torteza.sysmessagingitems.contactitem":
                                                                MapToRDOEmbeddedAttachmentObject("torteza.sysmessagingitems.mail", ref op_parentobject, ref op_rdoAttach, objSysAttachment);
                                                                break;
                                                            case "torteza.sysmessagingitems.appointmentitem":
                                                                MapToRDOEmbeddedAttachmentObject("torteza.sysmessagingitems.mail", ref op_parentobject, ref op_rdoAttach, objSysAttachment);
                                                                break;
                                                            case "torteza.sysmessagingitems.noteitem":
                                                                MapToRDOEmbeddedAttachmentObject("torteza.sysmessagingitems.mail", ref op_parentobject, ref op_rdoAttach, objSysAttachment);
                                                                break;
                                                            case "torteza.sysmessagingitems.journalitem":
                                                                MapToRDOEmbeddedAttachmentObject("torteza.sysmessagingitems.mail", ref op_parentobject, ref op_rdoAttach, objSysAttachment);
                                                                break;
                                                            case "torteza.sysmessagingitems.taskitem":
                                                                MapToRDOEmbeddedAttachmentObject("torteza.sysmessagingitems.mail", ref op_parentobject, ref op_rdoAttach, objSysAttachment);
                                                                break;
                                                            case "torteza.sysmessagingitems.mail":
                                                                MapToRDOEmbeddedAttachmentObject("torteza.sysmessagingitems.mail", ref op_parentobject, ref op_rdoAttach, objSysAttachment);
                                                                break;
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    m_objLogFile.LogInformation("In loop");
                                                    m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
                                                }
                                            }
                                        }

                                        // A source with an empty, non-null attachment list has
                                        // every imported attachment removed.
                                        if (p_sysEmail.Attachments != null && p_sysEmail.Attachments.Count <= 0)
                                        {
                                            objMailOptimized.Attachments.Clear();
                                        }

                                        // Each remaining attachment's DisplayName is set to its
                                        // FileName, through 1-based indices; a failure on one is
                                        // logged and the rest continue.
                                        if (objMailOptimized.Attachments.Count > 0)
                                        {
                                            for (int attNum = 1; attNum <= objMailOptimized.Attachments.Count; attNum++)
                                            {
                                                try
                                                {
                                                    string o_strDisplayName = objMailOptimized.Attachments.Item(attNum).FileName.ToString();
                                                    objMailOptimized.Attachments.Item(attNum).DisplayName = o_strDisplayName;
                                                }
                                                catch (Exception ex)
                                                {
                                                    m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // An exception anywhere in the import path logs the mail's
                                        // subject and EML path, then maps the fields onto the same
                                        // mail, which may already hold part of the import.
                                        m_objLogFile.LogDebug(" Exception for mail : " + p_sysEmail.Subject);
                                        m_objLogFile.LogDebug(" Exception for mail : " + p_tmpEmlPath);
                                        m_objLogFile.LogError("RedemptionWriter", strLocalMethodName + "::: Creating Mail Inner ->", " Exception :" + ex);

                                        isDraft = objDestFolder.Name.ToUpper() == "DRAFTS" ? true : false;
                                        EmailItemToRDOMail(p_sysEmail, ref objMailOptimized, isDraft);
                                    }
                                }
                                else
                                    m_objLogFile.LogDebug("Export not handled for this case..!!");
                            }
                        }

                        // The hash of the finished mail is stored as the text user property
                        // "SysUserProp", the value the duplicate check compares against.
                        string hashcode = GetNoteMD5Hash(objMailOptimized);

                        propsSys = objMailOptimized.UserProperties;
                        // Add returns the new property, whose Value is set in the same expression.
                        propsSys.Add("SysUserProp", Redemption.rdoUserPropertyType.olText, null, null).Value = hashcode;

                        #endregion

                        // Sender mapping starts
                        string strEntryID = "";
                        // Runs only when both sender name and address are present: a one-off SMTP
                        // entry is created and set as Sender and SentOnBehalfOf. When the name
                        // contains '@', the address is passed as the entry's name and the name as
                        // its address. Failures here are ignored.
                        if (!string.IsNullOrEmpty(p_sysEmail.SenderName) && !string.IsNullOrEmpty(p_sysEmail.SenderEmailAddress))
                        {
                            try
                            {
                                rdoAdrBook = m_RDOSessionForDest.AddressBook;
                                if (!p_sysEmail.SenderName.Contains("@"))
                                    strEntryID = rdoAdrBook.CreateOneOffEntryID(p_sysEmail.SenderName, "SMTP", p_sysEmail.SenderEmailAddress, false, true);
                                else
                                    strEntryID = rdoAdrBook.CreateOneOffEntryID(p_sysEmail.SenderEmailAddress, "SMTP", p_sysEmail.SenderName, false, true);

                                rdoAdrEntry = rdoAdrBook.GetAddressEntryFromID(strEntryID);
                                objMailOptimized.Sender = rdoAdrEntry;
                                objMailOptimized.SentOnBehalfOf = rdoAdrEntry;
                            }
                            catch
                            {
                            }
                        }
                        // Sensitivity is written only when above 0.
                        if (p_sysEmail.Sensitivity > 0)
                            objMailOptimized.Sensitivity = p_sysEmail.Sensitivity;

                        // A 0x8004060C message switches to the Outlook-based byte limit and sets
                        // m_MaxSizeExceeded for Add's retry, then ends the loop as an unhandled
                        // error. A disk-full message raises the notification and retries. An
                        // out-of-memory message, with the EML file present, re-imports it with
                        // olRFC822_Outlook and saves inside the catch; success is then reset, and
                        // the next pass saves again and ends with success. Any other message is
                        // logged and stops the loop.
                        while (DiskFullContinue)
                        {
                            try
                            {
                                objMailOptimized.Save();
                                success = true;
                                break;
                            }
                            catch (Exception ex)
                            {
                                if (ex.Message.Contains("0x8004060C"))
                                {
                                    try
                                    {
                                        m_PSTMaxFileSize = splitSizeBasedOnOutlook();
                                        m_MaxSizeExceeded = true;
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                if (ex.Message.Contains("MAPI_E_NOT_ENOUGH_DISK"))
                                {
                                    RaiseOnExportDriveFull();
                                }
                                else if (ex.Message.Contains("MAPI_E_NOT_ENOUGH_MEMORY") && !string.IsNullOrEmpty(p_tmpEmlPath) && File.Exists(p_tmpEmlPath))
                                {
                                    objMailOptimized.Import(p_tmpEmlPath, (int)PSTFormatsType.olRFC822_Outlook);
                                    objMailOptimized.Save();
                                }
                                else
                                {
                                    m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
                                    success = false;
                                    break;
                                }
                                success = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions escaping the loop, such as a failed Save inside the
                        // out-of-memory branch, end here with success false.
                        if (ex.Message.Contains(" MAPI_E_NOT_ENOUGH_DISK"))
                        {
                            RaiseOnExportDriveFull();
                        }
                        success = false;
                        m_objLogFile.LogError("RedemptionWriter", strLocalMethodName + "::: Creating Mail Inner ->" , " Exception :" + ex);
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError("RedemptionWriter", strLocalMethodName + "::: Creating Mail Outer->", " p_folderName:" + p_folderName+ ": Exception :=>" + ex);
                    m_objLogFile.LogError("RedemptionWriter", strLocalMethodName + "::: Creating Mail Outer->", " Exception :" + ex);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName + "::: Outer loop ->", " Exception :" + ex);
            }
            finally
            {
                // Every COM object taken above is released here, including on the duplicate early
                // return.
                if (objDupFinder != null)
                {
                    Marshal.ReleaseComObject(objDupFinder);
                    objDupFinder = null;
                }
                if (pstItemsDupFin != null)
                {
                    Marshal.ReleaseComObject(pstItemsDupFin);
                    pstItemsDupFin = null;
                }
                if (objMail != null)
                {
                    Marshal.ReleaseComObject(objMail);
                    objMail = null;
                }
                if (objMailOptimized != null)
                {
                    Marshal.ReleaseComObject(objMailOptimized);
                    objMailOptimized = null;
                }
                if (pstItems != null)
                {
                    Marshal.ReleaseComObject(pstItems);
                    pstItems = null;
                }
                if (rdoAdrBook != null)
                {
                    Marshal.ReleaseComObject(rdoAdrBook);
                    rdoAdrBook = null;
                }
                if (rdoAdrEntry != null)
                {
                    Marshal.ReleaseComObject(rdoAdrEntry);
                    rdoAdrEntry = null;
                }
                if (propsSys != null)
                {
                    Marshal.ReleaseComObject(propsSys);
                    propsSys = null;
                }
                if (objDestFolder != null)
                {
                    Marshal.ReleaseComObject(objDestFolder);
                    objDestFolder = null;
                }
            }
            return success;
        }

        /// <summary>
        /// Maps the fields and attachments of a mail to a Redemption mail, when its EML file can't be imported.
        /// </summary>
        /// <param name="f_objMail">SYSObject.</param>
        /// <param name="f_objRDOMail">PST Object.</param>
        /// <param name="isDraft">A draft is not marked as sent: its creation time stands for its sent time.</param>
        private void EmailItemToRDOMail(SysMessaging.Mail f_objMail, ref Redemption.RDOMail f_objRDOMail, bool isDraft)
        {
            string strLocalMethodName = "EmailItemToRDOMail";
            try
            {
                // Used when the EML import is skipped or fails, and for scratch mails built for
                // embedded attachments; every step sits in one try, so an exception leaves the
                // later fields and the attachments unset.
                f_objRDOMail.MessageClass = "IPM.Note";
                f_objRDOMail.Subject = f_objMail.Subject;
                f_objRDOMail.SenderName = f_objMail.SenderName;
                f_objRDOMail.SenderEmailAddress = f_objMail.SenderEmailAddress;
                f_objRDOMail.SenderEmailType = f_objMail.SenderEmailType;
                f_objRDOMail.SentOnBehalfOfName = f_objMail.SentOnBehalfOfName;
                f_objRDOMail.To = f_objMail.To;
                f_objRDOMail.CC = f_objMail.CC;
                f_objRDOMail.BCC = f_objMail.BCC;
                // Body, HTML body and RTF body are each assigned when present, in that order.
                if (!string.IsNullOrEmpty(f_objMail.Body))
                    f_objRDOMail.Body = f_objMail.Body;
                if (!string.IsNullOrEmpty(f_objMail.HTMLBody))
                    f_objRDOMail.HTMLBody = f_objMail.HTMLBody;
                if (!string.IsNullOrEmpty(f_objMail.RTFBody))
                    f_objRDOMail.RTFBody = f_objMail.RTFBody;
                // Unset dates, MinValue or MaxValue, are skipped.
                if (f_objMail.SentOn != DateTime.MinValue && f_objMail.SentOn != DateTime.MaxValue)
                    f_objRDOMail.SentOn = f_objMail.SentOn;
                if (f_objMail.ReceivedDateTime != DateTime.MinValue && f_objMail.ReceivedDateTime != DateTime.MaxValue)
                    f_objRDOMail.ReceivedTime = f_objMail.ReceivedDateTime;
                if (f_objMail.ExpiryTime != DateTime.MinValue && f_objMail.ExpiryTime != DateTime.MaxValue)
                    f_objRDOMail.ExpiryTime = f_objMail.ExpiryTime;
                // The due date is written only together with a flag request, and only when it is
                // set.
                if (!string.IsNullOrEmpty(f_objMail.FlagRequest))
                {
                    f_objRDOMail.FlagRequest = f_objMail.FlagRequest;
                    if (f_objMail.FlagDueBy != DateTime.MinValue && f_objMail.FlagDueBy != DateTime.MaxValue)
                        f_objRDOMail.FlagDueBy = f_objMail.FlagDueBy;
                }
                if (f_objMail.FlagStatus >= 0)
                    f_objRDOMail.FlagStatus = f_objMail.FlagStatus;
                if (f_objMail.FlagIcon >= 0)
                    f_objRDOMail.FlagIcon = f_objMail.FlagIcon;
                // UnRead is copied as given; MapToRDOEmbeddedAttachmentObject sets it to false on
                // embedded sources before calling here.
                f_objRDOMail.UnRead = f_objMail.UnRead;
                if (f_objMail.ReminderSet)
                {
                    f_objRDOMail.ReminderSet = true;
                    if (f_objMail.ReminderTime != DateTime.MinValue && f_objMail.ReminderTime != DateTime.MaxValue)
                        f_objRDOMail.ReminderTime = f_objMail.ReminderTime;
                }
                if (f_objMail.Importance >= 0 && f_objMail.Importance <= 2)
                    f_objRDOMail.Importance = f_objMail.Importance;
                f_objRDOMail.Sensitivity = f_objMail.Sensitivity;
                try
                {
                    f_objRDOMail.Categories = f_objMail.Categories;
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, "error in setting categories", ex);
                }
                f_objRDOMail.ReadReceiptRequested = f_objMail.ReadReceiptRequested;
                f_objRDOMail.OriginatorDeliveryReportRequested = f_objMail.OriginatorDeliveryReportRequested;
                // A draft keeps Sent unset and takes CreationTime as SentOn when that is set.
                if (!isDraft)
                    f_objRDOMail.Sent = true;
                else if (f_objMail.CreationTime != DateTime.MinValue && f_objMail.CreationTime != DateTime.MaxValue)
                    f_objRDOMail.SentOn = f_objMail.CreationTime;
                // Attachments are added on top of any the item already holds, such as those from a
                // partial import before this fallback ran.
                AddAttachmentsToRDOItem("torteza.sysmessagingitems.mail", f_objRDOMail, f_objRDOMail.Attachments, f_objMail.Attachments);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
            }
        }

        /// <summary>
        /// Adds an item's attachments to a Redemption item: files through the temp folder, embedded items as .msg files.
        /// </summary>
        /// <param name="iCallerType">The kind of the parent item, as MapToRDOEmbeddedAttachmentObject takes it.</param>
        /// <param name="p_ParentObject">The Redemption item.</param>
        /// <param name="p_objRDOAttachments">The Redemption item's attachments.</param>
        /// <param name="p_objAttachments">The item's attachments.</param>
        private void AddAttachmentsToRDOItem(string iCallerType, object p_ParentObject, Redemption.RDOAttachments p_objRDOAttachments, ArrayList p_objAttachments)
        {
            // A null list adds nothing.
            if (p_objAttachments == null)
            {
                return;
            }
            // Each attachment is handled in its own try, so one failure is logged and the rest
            // continue; a null entry is skipped.
            for (int i = 0; i < p_objAttachments.Count; i++)
            {
                Redemption.RDOAttachment objAttach = null;
                try
                {
                    TORTEZA.SysMessagingItems.Attachment objSysAttachment = (TORTEZA.SysMessagingItems.Attachment)p_objAttachments[i];
                    if (objSysAttachment == null)
                    {
                        continue;
                    }
                    // Embedded items that are not OLE objects become .msg attachments through
                    // MapToRDOEmbeddedAttachmentObject with the caller type; every other
                    // attachment is written to the temp folder and added from there.
                    if (objSysAttachment.IsEmbeded && !objSysAttachment.IsOLEObject)
                    {
                        MapToRDOEmbeddedAttachmentObject(iCallerType, ref p_ParentObject, ref objAttach, objSysAttachment);
                    }
                    else
                    {
                        //write files in temp folder
                        string fileName = !string.IsNullOrEmpty(objSysAttachment.FileName) ? objSysAttachment.FileName
                            : !string.IsNullOrEmpty(objSysAttachment.DisplayName) ? objSysAttachment.DisplayName : "Sys_Recovered" + objSysAttachment.Extension;
                        // The name is FileName, else DisplayName, else "Sys_Recovered" plus the
                        // extension, with invalid characters turned into '_'; an unnamed
                        // attachment with extension ".pdf" becomes "Sys_Recovered.pdf".
                        string szTmpFilePath = m_strTempFolderPath + Path.DirectorySeparatorChar + removeInvalidChar(fileName);
                        System.IO.File.WriteAllBytes(szTmpFilePath, objSysAttachment.AsArray);
                        // OLE objects are added as OLE and everything else by value, at the source
                        // Position and under the source FileName; the temp file is deleted once
                        // the attachment is saved.
                        objAttach = p_objRDOAttachments.Add(szTmpFilePath, objSysAttachment.IsOLEObject ? Redemption.rdoAttachmentType.olOLE : Redemption.rdoAttachmentType.olByValue, objSysAttachment.Position, objSysAttachment.FileName);
                        objAttach.Save();
                        if (File.Exists(szTmpFilePath))
                            File.Delete(szTmpFilePath);
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError("RedemptionWriter", "AddAttachmentsToRDOItem", "While adding attachment :: ", ex);
                }
                finally
                {
                    if (objAttach != null)
                    {
                        Marshal.ReleaseComObject(objAttach);
                        objAttach = null;
                    }
                }
            }
        }

        /// <summary>
        /// create mail item.
        /// </summary>
        /// <param name="p_objDestFolder"></param>
        /// <param name="p_objSysEmail"></param>
        private void createMailItem(Redemption.RDOFolder p_objDestFolder, TORTEZA.SysMessagingItems.Mail p_objSysEmail)
        {
            string strLocalMethodName = "createMailItem";
            try
            {
                // Builds a mail directly from source fields: it is created with the folder's
                // default item type and cast to RDOMail, and ReceivedTime is copied from SentOn.
                Redemption.RDOMail objOutlookMail = (Redemption.RDOMail)(p_objDestFolder.Items.Add(p_objDestFolder.DefaultItemType));
                objOutlookMail.SentOn = p_objSysEmail.SentOn; //This would be time were mail was sent.
                objOutlookMail.ReceivedTime = objOutlookMail.SentOn; //We are considering received time as Sent time.
                objOutlookMail.ReceivedByName = p_objSysEmail.ReceivedByName;
                objOutlookMail.SenderEmailAddress = p_objSysEmail.SenderEmailAddress;
                objOutlookMail.To = p_objSysEmail.To;
                objOutlookMail.CC = p_objSysEmail.CC;
                objOutlookMail.BCC = p_objSysEmail.BCC;
                objOutlookMail.Subject = p_objSysEmail.Subject;
                objOutlookMail.DeleteAfterSubmit = Convert.ToBoolean(p_objSysEmail.IsDeleted);
                objOutlookMail.FlagStatus = p_objSysEmail.FlagStatus;
                objOutlookMail.Importance = Convert.ToInt16(p_objSysEmail.Importance);
                objOutlookMail.ReadReceiptRequested = p_objSysEmail.ReadReceiptRequested;

                string strToname = p_objSysEmail.SenderName;
                string[] arrSender = null;
                // Splits the sender name at '<', or at '@' when it has no '<'; the last part is
                // kept in name.
                if (strToname.Contains("\\"))
                {
                    arrSender = strToname.Split('<');
                }
                else if (strToname.Contains("<"))
                {
                    arrSender = strToname.Split('<');
                }
                else
                {
                    arrSender = strToname.Split('@');
                }
                string name = arrSender[arrSender.Length - 1];
                objOutlookMail.SenderName = p_objSysEmail.SenderName;
                objOutlookMail.Sent = true;
                // The To string is also added as a recipient.
                objOutlookMail.Recipients.Add(objOutlookMail.To);
                objOutlookMail.SentOnBehalfOfName = p_objSysEmail.SentOnBehalfOfName;
                objOutlookMail.OriginatorDeliveryReportRequested = p_objSysEmail.OriginatorDeliveryReportRequested;
                objOutlookMail.Sensitivity = p_objSysEmail.Sensitivity;
                // The body is chosen by the name of BodyFormat: RICHTEXT and HTML set format 1 or
                // 2 and allow picture downloads, PLAINTEXT copies only the body, and any other
                // name leaves the body unset.
                switch ((p_objSysEmail.BodyFormat).ToString())
                {
                    case "RICHTEXT":
                        objOutlookMail.DownloadPictures = true;
                        objOutlookMail.BodyFormat = 1;
                        objOutlookMail.Body = p_objSysEmail.Body;
                        break;
                    case "HTML":
                        objOutlookMail.DownloadPictures = true;
                        objOutlookMail.BodyFormat = 2;
                        objOutlookMail.Body = p_objSysEmail.Body;
                        break;
                    case "PLAINTEXT":
                        objOutlookMail.Body = p_objSysEmail.Body;
                        break;

                }
                // Attachments are treated as file paths: each is attached by value and the file is
                // then deleted; failures are logged per file.
                if (p_objSysEmail.Attachments.Count > 0)
                {
                    foreach (string strFilePath in p_objSysEmail.Attachments)
                    {
                        try
                        {
                            int opIndx = 0;
                            objOutlookMail.Attachments.Add(strFilePath, (int)Redemption.rdoAttachmentType.olByValue, ++opIndx, "");
                            File.Delete(strFilePath);
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.LogError("RedemptionWriter", strLocalMethodName + ": Adding Attachments -> ", " Exception :" + ex);
                        }
                    }
                }
                // Sent is set again before the single Save.
                objOutlookMail.Sent = true;
                objOutlookMail.Save();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName + " -> ", " Exception :" + ex);
            }
        }

        /// <summary>
        /// Removes unwanted characters and splits the atrributevalue with delimiter.
        /// </summary>
        /// <param name="p_strAttachPaths">the input string is separated by ";".</param>
        /// <returns>String array.</returns>
        private string[] getAttachmentPaths(string p_strAttachPaths)
        {
            string strLocalMethodName = "getAttachmentPaths";
            string[] strAttachmentPaths = null;
            try
            {
                // Splits a ';'-separated list: "a.txt;b.pdf" gives two paths, and a trailing ';'
                // adds an empty entry. A null input is logged and null is returned.
                strAttachmentPaths = p_strAttachPaths.Split(';');
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, " Exception :" + ex);
            }
            return strAttachmentPaths;
        }

        /// <summary>
        /// Splits the New PST
        /// </summary>
        /// <param name="f_fileName"></param>
        public void splitNewPST(string f_fileName)
        {
            string strLocalMethodName = "splitNewPST";
            string strProfileName = string.Empty;

            try
            {
                // The old store is closed before the new one opens, so writes after this call go
                // only to the new file.
                CloseExistingSession();

                m_RDOSessionForDest = new Redemption.RDOSession();


                if (m_RDOSessionForDest == null)
                    return ;

                // The store's display name is the file name without extension, such as "box (2)".
                strProfileName = Path.GetFileNameWithoutExtension(f_fileName);
                // Creates or opens the file with format value 1 and takes its IPM root as the new
                // base for folder paths; unlike CreatePST, ValidateIPMTree is not called.
                m_RDOPstStoreDest = m_RDOSessionForDest.LogonPstStore(f_fileName,1,strProfileName);
                m_RDOFolderDest = m_RDOPstStoreDest.IPMRootFolder;

                // Reports the original name and m_pstFileName, which the split methods set to
                // f_fileName before calling; a direct caller must set m_pstFileName first for the
                // two names to agree.
                ExportFileInfo arg = new ExportFileInfo();
                arg.OriginalFileName = m_originalPSTFileName;
                arg.ChangedFileName = m_pstFileName;
                RaiseOnFileNameChanged(arg);
            }
            catch (Exception ex)
            {
                // On failure the old store is already closed, so later writes find no root folder
                // until another split or constructor opens one.
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, " Exception :" + ex);
            }
        }

        /// <summary>
        /// To return MD5 hash of a mail
        /// </summary>
        /// <param name="p_EmailObj">The mail to hash.</param>
        /// <returns>MD5 hash as string</returns>
        private string GetNoteMD5Hash(Redemption.RDOMail p_EmailObj)
        {
            string strLocalMethodName = "GetNoteMD5Hash";
            string strHashValue = string.Empty;
            try
            {


                #region CREATE EMAIL HASH

                // Builds a comma-joined key from the trimmed sender address, the trimmed subject,
                // the received time formatted by createDateTime, an empty notes part, To and BCC
                // each followed by a comma, then MD5 hashes of the plain and HTML bodies with
                // spaces removed, and returns the MD5 of the whole key.
                string subject = "";
                string senderEmail = "";
                if (string.IsNullOrEmpty(p_EmailObj.Subject))
                {
                    subject = "";
                }
                else
                {
                    subject = p_EmailObj.Subject;
                    subject = subject.Trim();
                    // Single quotes are doubled, as inside a quoted filter value, and the doubled
                    // form is what gets hashed.
                    subject = subject.Replace("'", "''");
                }

                if (string.IsNullOrEmpty(p_EmailObj.SenderEmailAddress))
                {
                    senderEmail = "";
                }
                else
                {
                    senderEmail = p_EmailObj.SenderEmailAddress;
                    senderEmail = senderEmail.Replace("'", "''");
                }
                string receivetime = null;
                if (p_EmailObj.ReceivedTime.ToString() != "")
                    receivetime = createDateTime(p_EmailObj.ReceivedTime.Day, p_EmailObj.ReceivedTime.Month, p_EmailObj.ReceivedTime.Second, p_EmailObj.ReceivedTime.Minute, p_EmailObj.ReceivedTime.Hour, p_EmailObj.ReceivedTime.Year);
                else
                    receivetime = "";
                //create note hash code//
                string notes = "";
                string hashcodeformation = "";
                // Example: sender S, subject " It's ", time T and the empty notes part give
                // "S,It''s,T,"; with To R and an empty BCC the key grows to "S,It''s,T,,R,,,"
                // before the body hashes are appended.
                hashcodeformation = senderEmail.Trim() + "," + subject.Trim() + "," + receivetime.Trim() + "," + notes.Trim();
                #region add up to now bcc,to

                string EmailTo = "";

                EmailTo += p_EmailObj.To;
                EmailTo += ",";
                if (EmailTo != null)
                {
                    hashcodeformation = hashcodeformation + "," + EmailTo.Trim();
                }
                string Emailbcc = "";
                Emailbcc += p_EmailObj.BCC;
                Emailbcc += ",";
                if (Emailbcc != null)
                {
                    hashcodeformation = hashcodeformation + "," + Emailbcc.Trim();
                }
                #endregion
                #region add up to now body,rtf,html
                if (p_EmailObj.Body != null)
                {
                    string body = p_EmailObj.Body;
                    if (body != null)
                    {
                        body = body.Trim();
                        // Only plain spaces are removed before hashing the body; tabs and line
                        // breaks still count.
                        hashcodeformation = hashcodeformation + "," + createMD5Hash(body.Replace(" ", string.Empty));
                    }

                }
                if (p_EmailObj.HTMLBody != null)
                {
                    string bodyTmp = p_EmailObj.HTMLBody;
                    if (bodyTmp != null)
                    {
                        string body = bodyTmp;
                        body = body.Trim();
                        hashcodeformation = hashcodeformation + "," + createMD5Hash(body.Replace(" ", string.Empty));

                    }

                    #endregion create email hash

                }
                strHashValue = createMD5Hash(hashcodeformation);
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure returns an empty string, which saveSysEmailToPST then stores as the
                // hash.
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
            }
            return strHashValue;
        }


       


        /// <summary>
        /// Creating Hash Code for the input string passed to it.
        /// </summary>
        /// <param name="input">Input String.</param>
        /// <returns>The Calculated Hash Code.</returns>
        private string createMD5Hash(string input)
        {
            // Create a new instance of the MD5 object.
            MD5 md5Hasher = MD5.Create();

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hasher.ComputeHash(Encoding.ASCII.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // Each hash byte becomes two uppercase hex digits, giving a 32-character string.
                // The input is encoded as ASCII, so every non-ASCII character becomes '?' before
                // hashing and texts that differ only in such characters hash the same.
                sBuilder.Append(data[i].ToString("X2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        /// <summary>
        /// Creating Date Time into String.
        /// </summary>
        /// <param name="p_iDay">Day.</param>
        /// <param name="p_iMonth">Month.</param>
        /// <param name="p_iSec">Second.</param>
        /// <param name="p_iMin">Minute.</param>
        /// <param name="p_iHr">Hour.</param>
        /// <param name="p_iYear">Year.</param>
        /// <returns>String.</returns>
        private string createDateTime(int p_iDay, int p_iMonth, int p_iSec, int p_iMin, int p_iHr, int p_iYear)
        {
            string strLocalMethodName = "createDateTime";
            int intDay = 0;
            int intMonth = 0;
            int intHr = 0;
            int intMin = 0;
            int intSec = 0;
            int intSecAhead = 0;
            int intSecLess = 0;
            string strSecAhead = "";
            string strSecLess = "";
            string strMin = "";
            string strHr = "";
            string strDay = "";
            string strMonth = "";
            string strYear = "";
            string strTmpDtTime = "";
            try
            {
                // Builds "yyyy-MM-dd HH:mm:ss" with each part zero-padded to two digits, using one
                // second less than given: hour 9, minute 7, second 30, day 5 and month 3 give
                // "-03-05 09:07:29" after the year. Second 0 stays "00".
                intDay = p_iDay;
                intMonth = p_iMonth;

                intSec = p_iSec;
                intMin = p_iMin;
                intHr = p_iHr;

                strYear = p_iYear.ToString();
                if (intHr < 10)
                    strHr = "0" + intHr.ToString();
                else
                    strHr = intHr.ToString();


                if (intMin < 10)
                    strMin = "0" + intMin.ToString();
                else
                    strMin = intMin.ToString();

                // The one-second-earlier value is the one that enters the result; at second 0 it
                // stays 0.
                if (intSec > 0)
                {
                    intSecLess = intSec - 1;
                    if (intSecLess < 10)
                        strSecLess = "0" + intSecLess.ToString();
                    else
                        strSecLess = intSecLess.ToString();
                }
                else
                {
                    intSecLess = intSec;
                    strSecLess = "0" + intSecLess.ToString();
                }
                if (intSec < 59)
                {
                    intSecAhead = intSec + 1;
                    if (intSecAhead < 10)
                        strSecAhead = "0" + intSecAhead.ToString();
                    else
                        strSecAhead = intSecAhead.ToString();
                }
                else
                {
                    intSecLess = intSec;
                    strSecAhead = "0" + intSecAhead.ToString();
                }

                if (intDay < 10)
                    strDay = "0" + intDay.ToString();
                else
                    strDay = intDay.ToString();

                if (intMonth < 10)
                    strMonth = "0" + intMonth.ToString();
                else
                    strMonth = intMonth.ToString();


                // Application.DoEvents processes the calling thread's pending Windows messages
                // before the string is built.
                Application.DoEvents();
                StringBuilder sbTmpDateTime = new StringBuilder(100);

                sbTmpDateTime.AppendFormat("{0}-{1}-{2} {3}:{4}:{5}", strYear, strMonth, strDay, strHr, strMin, strSecLess);
                strTmpDtTime = sbTmpDateTime.ToString();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
            }
            // An exception returns an empty string.
            return strTmpDtTime;
        }

        /// <summary>
        /// Method to get the Id of the Writer.
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override Guid GetWriterID()
        {
            // The identifier assigned by the constructor; it does not change for the writer's
            // lifetime.
            return m_guid;
        }

        /// <summary>
        /// Release Object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Release()
        {
            string strLocalMethodName = "Release";
            try
            {
                // Saves the PST store, logs off, releases the store, session and root folder, and
                // deletes the temp folder with its contents. It must be the last call, since every
                // other member needs the session. After a profile logon the store is null and only
                // the session and root folder are handled.
                if (m_RDOPstStoreDest != null)
                    m_RDOPstStoreDest.Save();

                m_RDOSessionForDest.Logoff();
                if (m_RDOPstStoreDest != null)
                    Marshal.ReleaseComObject(m_RDOPstStoreDest);
                Marshal.ReleaseComObject(m_RDOSessionForDest);
                if (m_RDOFolderDest != null)
                {
                    Marshal.ReleaseComObject(m_RDOFolderDest);
                }
                m_RDOPstStoreDest = null;
                m_RDOSessionForDest = null;
                m_RDOFolderDest = null;
                // Deletes the folder recursively, including attachment files left behind, such as
                // the contact temp files.
                if (Directory.Exists(m_strTempFolderPath))
                {
                    Directory.Delete(m_strTempFolderPath, true);
                }
                // Forces a garbage collection after the COM references are released.
                GC.Collect();
            }
            catch (Exception ex)
            {
                // A failure at any step skips the remaining steps and is only logged.
                m_objLogFile.LogError("RedemptionWriter", strLocalMethodName, ex);
            }
        }

    }
}
