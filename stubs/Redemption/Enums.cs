// Stand-in for Redemption (the COM library over Outlook's MAPI), which needs Windows, COM and Outlook: see README.md.
// The enumerations the writer uses, with the members it uses.
namespace Redemption
{
    public enum rdoItemType
    {
        olMailItem,
        olAppointmentItem,
        olContactItem,
        olTaskItem,
        olJournalItem,
        olNoteItem,
        olDistributionListItem
    }

    /// <summary>
    /// These are numbered from 0 here, whereas Redemption's match Outlook's (olFolderInbox is 6),
    /// so raw numbers do not carry over.
    /// </summary>
    public enum rdoDefaultFolders
    {
        olFolderInbox,
        olFolderCalendar,
        olFolderContacts,
        olFolderJournal,
        olFolderNotes,
        olFolderTasks
    }

    /// <summary>
    /// The file formats of Import and SaveAs; PSTFormatsType names the three RFC822 imports.
    /// </summary>
    public enum rdoSaveAsType
    {
        olMSG,
        olVCard,
        olICal,
        olRFC822,
        olRFC822_Redemption,
        olRFC822_Outlook
    }

    public enum rdoAttachmentType
    {
        olByValue,
        olOLE
    }

    public enum rdoUserPropertyType
    {
        olText,
        olNumber,
        olDateTime,
        olYesNo,
        olDuration,
        olKeywords,
        olCurrency,
        olInteger
    }

    /// <summary>
    /// Body formats: the writer sets 1 for plain text, 2 for HTML, 3 for rich text.
    /// </summary>
    public enum rdoBodyFormat
    {
        olFormatRichText = 3
    }

    public enum rdoRecurrenceType
    {
        olRecursDaily,
        olRecursWeekly,
        olRecursMonthly,
        olRecursMonthNth,
        olRecursYearly,
        olRecursYearNth
    }

    public enum rdoRecurrenceEndKind
    {
        rekEndByDate
    }

    /// <summary>
    /// Day masks: the writer ORs them, 62 is Monday to Friday and 65 Saturday and Sunday.
    /// </summary>
    public enum rdoDaysOfWeek
    {
        olSunday = 1,
        olMonday = 2,
        olTuesday = 4,
        olWednesday = 8,
        olThursday = 16,
        olFriday = 32,
        olSaturday = 64
    }

    // Values the writer casts from the item model's numbers.
    public enum rdoGender
    {
    }

    public enum rdoMailingAddress
    {
    }

    public enum rdoFileUnderId
    {
    }

    public enum rdoNoteColor
    {
    }

    public enum rdoTaskDelegationState
    {
    }
}
