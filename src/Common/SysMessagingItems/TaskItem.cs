/*
 * Holds a task's fields for a writer, and the constructor tags the task as IPM_Task. Recurrence
 * comes either as RecurrenceState text or as an ObjectRecurrence, whose RecurrencePattern names
 * one of RecType's four kinds.
 */
using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A task, with its recurrence when it recurs.
    /// </summary>
    public class TaskItem : GenericMessageItem
    {
        public int ActualWork { get; set; }
        public int TotalWork { get; set; }
        public string CardData { get; set; }
        public bool Complete { get; set; }
        public DateTime DateCompleted { get; set; }
        public int DelegationState { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime DueDate { get; set; }
        public int Ordinal { get; set; }
        public string Owner { get; set; }
        public int PercentComplete { get; set; }
        public int Priority { get; set; }
        public string Role { get; set; }
        public string SchedulePlusPriority { get; set; }
        public int Status { get; set; }
        public string StatusOnCompletionRecipients { get; set; }
        public string StatusUpdateRecipients { get; set; }

        /// <summary>
        /// Nothing in this class keeps IsRecurring in step with RecurrenceState or
        /// ObjectRecurrence, so the code that fills the item must make them agree.
        /// </summary>
        public bool IsRecurring { get; set; }

        /// <summary>
        /// The recurrence's MAPI state (binary as text); when set, it stands for ObjectRecurrence.
        /// </summary>
        public string RecurrenceState { get; set; }

        public Recurrence ObjectRecurrence { get; set; }

        public TaskItem()
        {
            // Because this is set in the constructor, every new TaskItem starts as IPM_Task,
            // including one built with an object initializer.
            m_objIPMClassType = IPMClassType.IPM_Task;
        }
    }
}
