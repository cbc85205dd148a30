using System;
using System.IO;

using APP_LIB;

namespace GLOBALS
{
    /// <summary>
    /// The program's journal: time-stamped lines in Journal.txt of its folder, or in another file
    /// named by the caller (the crash log). The expire value is taken as given; nothing acts on it.
    /// </summary>
    public class Journal
    {
        public string Directory;

        public Journal(string theDirectory)
        {
            Directory = theDirectory;
        }

        public void WriteTS(string theText, int theExpire, string theFullpath = "")
        {
            string thePath = ("" == theFullpath) ? $"{Directory}\\Journal.txt" : theFullpath;
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(thePath));
            File.AppendAllText(thePath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {theText}\r\n");
        }

        public void WriteHeader(string theTitle, int theExpire)
        {
            WriteTS($"{theTitle} - {AppInfo.GetApplicationConfigInfo()}", theExpire);
        }

        public void WriteTrailer(string theTitle, int theExpire)
        {
            WriteTS($"{theTitle} - {AppInfo.GetApplicationConfigInfo()}", theExpire);
        }
    }
}
