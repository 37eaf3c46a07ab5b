namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// The kind of items a folder holds.
    /// </summary>
    public enum FolderType
    {
        IPM,
        IPM_Message,
        IPM_Contact,
        IPM_DistList,
        IPM_Appointment,
        IPM_Task,
        IPM_StickyNotes,
        IPM_Activity,
        IPM_SYSFolder
    }
}
