using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer
{
    /// <summary>
    /// What the host program asks a writer factory for: a file path and mode, or an Outlook profile name.
    /// </summary>
    public class CreateWriterParams
    {
        /// <summary>
        /// Creates a new file or appends to an existing one.
        /// </summary>
        public Mode objMode;

        /// <summary>
        /// The path of the file to write.
        /// </summary>
        public string p_strPath;

        /// <summary>
        /// The size in bytes past which the writer starts a new file.
        /// </summary>
        public long SizeLimit;

        /// <summary>
        /// The store format of a new file (0 for the writer's default).
        /// </summary>
        public int FileFormat;

        /// <summary>
        /// When set, the writer writes into this profile's default store instead of a file.
        /// </summary>
        public string OutlooProfileName;
    }
}
