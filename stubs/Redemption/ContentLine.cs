// Stand-in for Redemption (the COM library over Outlook's MAPI), which needs Windows, COM and Outlook: see README.md.
// Reads the content lines of iCalendar and vCard files, for the stand-in's Import.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Redemption
{
    /// <summary>
    /// One content line of an iCalendar or vCard file: NAME;PARAMETERS:value.
    /// </summary>
    internal class ContentLine
    {
        /// <summary>
        /// The line's name, in upper case.
        /// </summary>
        internal string Name;

        /// <summary>
        /// The line's parameters as written, in upper case.
        /// </summary>
        internal string Parameters;

        private string m_strValue;

        /// <summary>
        /// The lines of a file, folded lines joined; throws when the file cannot be read.
        /// </summary>
        internal static List<ContentLine> Read(string p_strPath)
        {
            List<string> objUnfolded = new List<string>();
            foreach (string strLine in File.ReadAllLines(p_strPath))
            {
                if ((strLine.StartsWith(" ") || strLine.StartsWith("\t")) && objUnfolded.Count > 0)
                {
                    objUnfolded[objUnfolded.Count - 1] += strLine.Substring(1);
                }
                else
                {
                    objUnfolded.Add(strLine);
                }
            }
            List<ContentLine> objLines = new List<ContentLine>();
            foreach (string strLine in objUnfolded)
            {
                int iColon = strLine.IndexOf(':');
                if (iColon < 0)
                {
                    continue;
                }
                string[] strHead = strLine.Substring(0, iColon).Split(new[] { ';' }, 2);
                objLines.Add(new ContentLine
                {
                    Name = strHead[0].Trim().ToUpperInvariant(),
                    Parameters = strHead.Length > 1 ? strHead[1].ToUpperInvariant() : "",
                    m_strValue = strLine.Substring(iColon + 1)
                });
            }
            return objLines;
        }

        /// <summary>
        /// Whether this line is BEGIN or END (p_strName) of a component such as VEVENT.
        /// </summary>
        internal bool Is(string p_strName, string p_strComponent)
        {
            return Name == p_strName && string.Equals(m_strValue.Trim(), p_strComponent, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The value as text, its escapes undone.
        /// </summary>
        internal string Text
        {
            get { return Unescape(m_strValue); }
        }

        /// <summary>
        /// The value's parts, split at the semicolons that are not escaped.
        /// </summary>
        internal string[] Components
        {
            get { return Regex.Split(m_strValue, @"(?<!\\);").Select(Unescape).ToArray(); }
        }

        /// <summary>
        /// The value as a date or date-time; a time in UTC (ending in Z) is turned into local time.
        /// </summary>
        internal DateTime DateValue
        {
            get
            {
                string strValue = m_strValue.Trim();
                DateTime dtValue = DateTime.ParseExact(strValue.TrimEnd('Z'), new[] { "yyyyMMdd'T'HHmmss", "yyyyMMdd'T'HHmm", "yyyyMMdd" },
                    CultureInfo.InvariantCulture, DateTimeStyles.None);
                return strValue.EndsWith("Z") ? DateTime.SpecifyKind(dtValue, DateTimeKind.Utc).ToLocalTime() : dtValue;
            }
        }

        private static string Unescape(string p_strValue)
        {
            return Regex.Replace(p_strValue, @"\\(.)", m => m.Groups[1].Value == "n" || m.Groups[1].Value == "N" ? "\n" : m.Groups[1].Value);
        }
    }
}
