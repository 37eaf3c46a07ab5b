// Stand-in for Redemption (the COM library over Outlook's MAPI), which needs Windows, COM and Outlook: see README.md.
// A "PST" of the stand-in is its own plain XML file, not Outlook's format: its folders, and in them each saved item.
using System;
using System.IO;
using System.Xml.Linq;

namespace Redemption
{
    /// <summary>
    /// A store in one XML file, rewritten after every change.
    /// </summary>
    public class RDOPstStore
    {
        private const string ROOT_FOLDER_NAME = "Top of Personal Folders";

        private readonly string m_strPath;
        private string m_strDisplayName;
        private RDOFolder m_objRootFolder;

        private RDOPstStore(string p_strPath, string p_strDisplayName)
        {
            m_strPath = p_strPath;
            m_strDisplayName = string.IsNullOrEmpty(p_strDisplayName) ? Path.GetFileNameWithoutExtension(p_strPath) : p_strDisplayName;
        }

        /// <summary>
        /// Loads the store at p_strPath, keeping its content, or creates the file at once.
        /// </summary>
        internal static RDOPstStore Open(string p_strPath, string p_strDisplayName)
        {
            RDOPstStore objStore = new RDOPstStore(p_strPath, p_strDisplayName);
            if (File.Exists(p_strPath))
            {
                XElement objStoreElement = XDocument.Load(p_strPath).Root;
                objStore.m_strDisplayName = (string)objStoreElement.Attribute("name");
                objStore.m_objRootFolder = RDOFolder.FromXml(objStore, objStoreElement.Element("Folder"));
            }
            else
            {
                objStore.ValidateIPMTree();
            }
            return objStore;
        }

        /// <summary>
        /// The root of the store's folders.
        /// </summary>
        public RDOFolder IPMRootFolder
        {
            get { return m_objRootFolder; }
        }

        /// <summary>
        /// Makes sure the root folder exists, and writes the store.
        /// </summary>
        public void ValidateIPMTree()
        {
            if (m_objRootFolder == null)
            {
                m_objRootFolder = new RDOFolder(this, ROOT_FOLDER_NAME, null);
            }
            Write();
        }

        /// <summary>
        /// Writes the store.
        /// </summary>
        public void Save()
        {
            Write();
        }

        /// <summary>
        /// Writes the whole store to its file; a full disk gives an exception with MAPI_E_NOT_ENOUGH_DISK in its message.
        /// </summary>
        internal void Write()
        {
            XDocument objDocument = new XDocument(new XElement("Store", new XAttribute("name", m_strDisplayName), m_objRootFolder.ToXml()));
            try
            {
                objDocument.Save(m_strPath);
            }
            catch (IOException ex) when ((ex.HResult & 0xFFFF) == 0x70 || (ex.HResult & 0xFFFF) == 0x27)
            {
                throw new IOException("MAPI_E_NOT_ENOUGH_DISK: " + ex.Message, ex);
            }
        }
    }
}
