using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace GLOBALS
{
    /// <summary>
    /// An INI text file of "[Section]" and "Key=Value" lines, read into a buffer on first use.
    /// Section and key names are compared without case; every change is written at once.
    /// </summary>
    public class ConfigFile
    {
        private readonly string m_Fullpath;
        private List<string>    m_Lines;

        public ConfigFile(string theFullpath)
        {
            m_Fullpath = theFullpath;
        }

        /// <summary>
        /// The next call reads the file again, so edits made outside the program are seen.
        /// </summary>
        public void Buffer_Dirty()
        {
            m_Lines = null;
        }

        /// <summary>
        /// The value of the key, or "" where there is none.
        /// </summary>
        public string GetParameter(string theSection, string theKey)
        {
            foreach (int i in KeyLines(theSection, out _))
                if (IsKey(m_Lines[i], theKey))
                    return m_Lines[i].Substring(m_Lines[i].IndexOf('=') + 1).Trim();
            return "";
        }

        /// <summary>
        /// The section's key names that match thePattern, in file order.
        /// </summary>
        public ArrayList GetKeys(string theSection, string thePattern)
        {
            ArrayList theKeys = new ArrayList();
            foreach (int i in KeyLines(theSection, out _))
            {
                string theKey = KeyName(m_Lines[i]);
                if (Regex.IsMatch(theKey, thePattern, RegexOptions.IgnoreCase))
                    theKeys.Add(theKey);
            }
            return theKeys;
        }

        /// <summary>
        /// Replaces or adds the key, adding the section and the file where missing.
        /// </summary>
        public void SetParameter(string theSection, string theKey, string theValue)
        {
            int theSectionLine;
            List<int> theKeyLines = KeyLines(theSection, out theSectionLine);
            string theLine = $"{theKey}={theValue}";
            int theIndex = theKeyLines.FindIndex(i => IsKey(m_Lines[i], theKey));
            if (theIndex >= 0)
                m_Lines[theKeyLines[theIndex]] = theLine;
            else if (theSectionLine >= 0)
                m_Lines.Insert((theKeyLines.Count > 0 ? theKeyLines[theKeyLines.Count - 1] : theSectionLine) + 1, theLine);
            else
            {
                m_Lines.Add($"[{theSection}]");
                m_Lines.Add(theLine);
            }
            File.WriteAllLines(m_Fullpath, m_Lines);
        }

        private static string KeyName(string theLine)
        {
            return theLine.Substring(0, theLine.IndexOf('=')).Trim();
        }

        private static bool IsKey(string theLine, string theKey)
        {
            return string.Equals(KeyName(theLine), theKey, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The numbers of the section's "Key=Value" lines, reading the file where the buffer is
        /// empty; theSectionLine is the number of its first header, or -1.
        /// </summary>
        private List<int> KeyLines(string theSection, out int theSectionLine)
        {
            if (m_Lines == null)
                m_Lines = File.Exists(m_Fullpath) ? new List<string>(File.ReadAllLines(m_Fullpath)) : new List<string>();

            List<int> theKeyLines = new List<int>();
            bool isInSection = false;
            theSectionLine = -1;
            for (int i = 0; i < m_Lines.Count; i++)
            {
                string theLine = m_Lines[i].Trim();
                if (theLine.StartsWith("[") && theLine.EndsWith("]"))
                {
                    isInSection = string.Equals(theLine.Substring(1, theLine.Length - 2).Trim(), theSection, StringComparison.OrdinalIgnoreCase);
                    if (isInSection && theSectionLine < 0)
                        theSectionLine = i;
                }
                else if (isInSection && theLine.IndexOf('=') > 0 && !theLine.StartsWith(";"))
                    theKeyLines.Add(i);
            }
            return theKeyLines;
        }
    }
}
