namespace TORTEZA.PSTWriter
{
    /// <summary>
    /// Values the PST writer shares with its host.
    /// </summary>
    public static class CommonMessageLiterals
    {
        /// <summary>
        /// The default size in bytes past which a PST is split: 18 GB, the size GetMaxPstSize gives when no Outlook is known.
        /// </summary>
        public const long PSTMaxFileSizeLimit = 18L * 1024 * 1024 * 1024;
    }
}
