/*
 * Holds a sticky note's plain values; the constructor tags each new NoteItem as IPM_StickyNotes.
 */
namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A sticky note.
    /// </summary>
    public class NoteItem : GenericMessageItem
    {
        public int BodyFormat { get; set; }
        public int Color { get; set; }
        public string ConversationIndex { get; set; }
        public int Height { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }

        public NoteItem()
        {
            m_objIPMClassType = IPMClassType.IPM_StickyNotes;
        }
    }
}
