namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A journal entry.
    /// </summary>
    public class JournalItem : GenericMessageItem
    {
        /// <summary>
        /// The entry's type, such as "Phone call".
        /// </summary>
        public string Type { get; set; }
        public string EntryID { get; set; }
        public int Duration { get; set; }
        public bool DocPosted { get; set; }
        public bool DocPrinted { get; set; }
        public bool DocRouted { get; set; }
        public bool DocSaved { get; set; }

        public JournalItem()
        {
            m_objIPMClassType = IPMClassType.IPM_Activity;
        }
    }
}
