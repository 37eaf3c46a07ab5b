// Stand-in for Redemption (the COM library over Outlook's MAPI), which needs Windows, COM and Outlook: see README.md.
// A session opens one store: a PST file, or a profile's default store, <profile>.pst in the working directory.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Redemption
{
    /// <summary>
    /// A MAPI session over one store.
    /// </summary>
    public class RDOSession
    {
        private RDOPstStore m_objStore;

        /// <summary>
        /// Whether a store is open.
        /// </summary>
        public bool LoggedOn
        {
            get { return m_objStore != null; }
        }

        /// <summary>
        /// The session's stores.
        /// </summary>
        public RDOStores Stores
        {
            get { return new RDOStores(m_objStore); }
        }

        /// <summary>
        /// The address book, which makes one-off addresses.
        /// </summary>
        public RDOAddressBook AddressBook
        {
            get { return new RDOAddressBook(); }
        }

        /// <summary>
        /// Opens a PST file, or creates it at once when there is none.
        /// </summary>
        public RDOPstStore LogonPstStore(string Path, int Format = 1, string DisplayName = null)
        {
            m_objStore = RDOPstStore.Open(Path, DisplayName);
            return m_objStore;
        }

        /// <summary>
        /// Logs on to a profile: its default store is &lt;profile&gt;.pst in the working directory.
        /// </summary>
        public void Logon(object ProfileName, object Password, object ShowDialog, object NewSession, object ParentWindowHandle, object NoMailIntegration)
        {
            m_objStore = RDOPstStore.Open(System.IO.Path.Combine(Directory.GetCurrentDirectory(), ProfileName + ".pst"), ProfileName.ToString());
        }

        public void Logoff()
        {
            m_objStore = null;
        }

        /// <summary>
        /// The folder at a path such as "A\B" under the store's root; throws when a folder is missing.
        /// </summary>
        public RDOFolder GetFolderFromPath(string Path)
        {
            RDOFolder objFolder = m_objStore.IPMRootFolder;
            foreach (string strName in Path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                objFolder = objFolder.Folders.Find(strName);
                if (objFolder == null)
                {
                    throw new InvalidOperationException("MAPI_E_NOT_FOUND: no folder " + Path);
                }
            }
            return objFolder;
        }
    }

    /// <summary>
    /// The stores of a session.
    /// </summary>
    public class RDOStores
    {
        private readonly RDOPstStore m_objDefaultStore;

        internal RDOStores(RDOPstStore p_objDefaultStore)
        {
            m_objDefaultStore = p_objDefaultStore;
        }

        public RDOPstStore DefaultStore
        {
            get { return m_objDefaultStore; }
        }
    }

    /// <summary>
    /// Makes one-off address entry ids, which hold the name, address type and address, and reads them back.
    /// </summary>
    public class RDOAddressBook
    {
        private const string ONE_OFF_PREFIX = "ONEOFF:";

        public string CreateOneOffEntryID(string Name, string AddressType, string Address, bool SendRichInfo, bool Unicode)
        {
            byte[] bytEntry = Encoding.UTF8.GetBytes(Name + "\n" + AddressType + "\n" + Address);
            return ONE_OFF_PREFIX + BitConverter.ToString(bytEntry).Replace("-", "");
        }

        public RDOAddressEntry GetAddressEntryFromID(string EntryID)
        {
            if (EntryID == null || !EntryID.StartsWith(ONE_OFF_PREFIX))
            {
                throw new ArgumentException("MAPI_E_UNKNOWN_ENTRYID: " + EntryID);
            }
            string strHex = EntryID.Substring(ONE_OFF_PREFIX.Length);
            byte[] bytEntry = Enumerable.Range(0, strHex.Length / 2).Select(i => Convert.ToByte(strHex.Substring(i * 2, 2), 16)).ToArray();
            string[] strParts = Encoding.UTF8.GetString(bytEntry).Split('\n');
            return new RDOAddressEntry { Name = strParts[0], Type = strParts[1], Address = strParts[2], EntryID = EntryID };
        }
    }

    /// <summary>
    /// An address: a sender, or a member of a distribution list.
    /// </summary>
    public class RDOAddressEntry : PropertyBag
    {
        internal string Name { get { return Get<string>(); } set { Set(value); } }
        internal string Address { get { return Get<string>(); } set { Set(value); } }
        internal string Type { get { return Get<string>(); } set { Set(value); } }
        internal string EntryID { get { return Get<string>(); } set { Set(value); } }
    }
}
