using System;

namespace TORTEZA.PSTWriter
{
    /// <summary>
    /// An error of the PST writer, with its code.
    /// </summary>
    public class PSTWriterException : Exception
    {
        public PSTWriterException(PSTErrorCode p_objErrorCode)
            : base("PST writer error: " + p_objErrorCode)
        {
        }
    }
}
