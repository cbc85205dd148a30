/*
 * Describes the running program and the executables beside it. GetExecutableFileInfo turns one
 * file's version resource, size and last write time into a comma-separated Name=Value record,
 * including a KLOC estimate from the file size divided by C_Bytes_Per_SLOC. The field helpers
 * split such a record back apart to pick values or their lengths. DisplayExecutableInfo drives the
 * rest: it lists the .exe and .dll files in the program's folder, makes one pass to find the
 * widest value per column, then a second pass to print padded rows and the byte and KLOC totals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using System.IO;

namespace APP_LIB
{
    public class AppInfo
    {
        #region Properties
        // C_Bytes_Per_SLOC is the value used as the average # Bytes per SLOC
        private const double C_Bytes_Per_SLOC = 18.0d;
        #endregion

        #region Basic Application Functions
        /// <summary>
        /// This function returns a string of the System's Application
        /// Information - ProductName, Version, and Build Date
        /// </summary>
        /// <returns>string</returns>
        public static string GetApplicationConfigInfo()
        {
            string theProductName = Application.ProductName;
            string theVersion = Application.ProductVersion;
            string theExecutableDate = GetExecutableDate();

            // Concatenation gives the same "Name - Ver: x - date" shape as the string.Format
            // version in the APP class.
            string theConfigInfo = theProductName +
                                   " - Ver: " +
                                   theVersion +
                                   " - " +
                                   theExecutableDate;
            return theConfigInfo;
        }
        public static string GetExecutableDate()
        {
            string theExecutableDate;
            string theExecutablePath = Application.ExecutablePath;

            DateTime LastWrite = new FileInfo(theExecutablePath).LastWriteTime;
            // The text uses the current culture's default date-time pattern.
            theExecutableDate = string.Format("{0}", LastWrite);
            return theExecutableDate;
        }
        /// <summary>
        /// Drops theLevel trailing components from a backslash-separated path. With "C:\a\b\c" and
        /// level 1 it gives "C:\a\b". A negative level, or a level above the last component index,
        /// returns the input unchanged, so the drive part is never stripped.
        /// </summary>
        public static string GetParentDirectory(string theStartingDirectory,
                                                int    theLevel = 1)
        {
            string theParentDirectory = "";

            if(theLevel < 0)
                return theStartingDirectory;
            char[] delimiterChars = { '\\' };
            string[] components = theStartingDirectory.Split(delimiterChars);
            int theLowerBound = 0;
            int theUpperBound = components.GetUpperBound(0);
            // The upper bound is the index of the last component, so level 2 on "C:\a\b" (upper
            // bound 2) gives "C:", and level 3 falls through to the else branch and returns the input.
            if(theLevel <= theUpperBound)
            {
                for(int i = theLowerBound; i <= (theUpperBound-theLevel); i++)
                {
                    if(i == 0) theParentDirectory = components[i];
                    else theParentDirectory = theParentDirectory + "\\" + components[i];
                }
            }
            else
            {
                theParentDirectory = theStartingDirectory;
            }
            return theParentDirectory;
        }
        #endregion

        #region Executable File Info Functions
        /// <summary>
        /// Walks the executable folder's parts from the root and stops at the first part named
        /// exactly Debug, Release, bin, X64, X86 or exe (case-sensitive), so a build output folder
        /// maps back to the folder above it. For "C:\proj\bin\Debug" the loop collects "C:\proj\"
        /// and the trim gives "C:\proj". With no such part, the whole folder is returned.
        /// </summary>
        public static string GetConfigDirectory()
        {
            string theConfigDirectory = "";

            string theExecutablePath  = Application.ExecutablePath;
            string theExecutableDir   = System.IO.Path.GetDirectoryName(theExecutablePath);
            char[] delimiterChars = { '\\' };
            string[] theExecutableDirComps = theExecutableDir.Split(delimiterChars);
            for(int i = 0; i < theExecutableDirComps.Length; i++)
            {
                if(theExecutableDirComps[i] == "Debug")    break;
                if(theExecutableDirComps[i] == "Release")  break;
                if(theExecutableDirComps[i] == "bin")      break;
                if(theExecutableDirComps[i] == "X64")      break;
                if(theExecutableDirComps[i] == "X86")      break;
                if(theExecutableDirComps[i] == "exe")      break;
                theConfigDirectory = theConfigDirectory + theExecutableDirComps[i] + "\\";
            }
            // Trim removes the separator that the loop appends after every kept part.
            theConfigDirectory = theConfigDirectory.Trim('\\');
            return theConfigDirectory;
        }
        /// <summary>
        /// Only the empty string selects the running program. Any other argument must be a file
        /// path, because only its directory is used. EnumerateFiles searches that directory's top
        /// level only.
        /// </summary>
        public static ArrayList GetExecutableFiles(string theFullpath="")
        {
            ArrayList theExecutableFiles = new ArrayList();

            string theExecutablePath = (string.Empty == theFullpath) ?
                                        Application.ExecutablePath:
                                        theFullpath;

            string theExecutableDirectory = Path.GetDirectoryName(theExecutablePath);

            IEnumerable<string> theExecutableFilesEnumeration = Directory.EnumerateFiles(theExecutableDirectory, "*.exe");
            foreach (string thePath in theExecutableFilesEnumeration)
            {
                theExecutableFiles.Add(thePath);
            }
            // .dll paths are appended after every .exe path, so executables head the list.
            IEnumerable<string> theLibraryFilesEnumeration = Directory.EnumerateFiles(theExecutableDirectory, "*.dll");
            foreach (string thePath in theLibraryFilesEnumeration)
            {
                theExecutableFiles.Add(thePath);
            }
            return theExecutableFiles;
        }
        public static string GetExecutableFileInfo(string theFullpath="")
        {
            string thePath  = (string.Empty == theFullpath) ?
                              Application.ExecutablePath:
                              theFullpath;
            FileVersionInfo theFileInfo = FileVersionInfo.GetVersionInfo(thePath);

            FileInfo theFileInfoSize = new FileInfo(thePath);

            string theFileInformation = "";

            // Each field is written as Name=Value followed by a comma. The field helpers below
            // split on ',' and then on '=', so they depend on this shape.
            theFileInformation = theFileInformation + string.Format("FileName={0}," , theFileInfo.FileName);
            theFileInformation = theFileInformation + string.Format("OriginalFilename={0}," , theFileInfo.OriginalFilename);
            theFileInformation = theFileInformation + string.Format("InternalName={0}," , theFileInfo.InternalName);
            theFileInformation = theFileInformation + string.Format("FileVersion={0}," , theFileInfo.FileVersion);
            theFileInformation = theFileInformation + string.Format("ProductName={0}," , theFileInfo.ProductName);
            theFileInformation = theFileInformation + string.Format("ProductVersion={0}," , theFileInfo.ProductVersion);
            theFileInformation = theFileInformation + string.Format("CompanyName={0}," , theFileInfo.CompanyName);
            theFileInformation = theFileInformation + string.Format("LegalCopyright={0}," , theFileInfo.LegalCopyright);
            theFileInformation = theFileInformation + string.Format("LegalTrademarks={0}," , theFileInfo.LegalTrademarks);
            theFileInformation = theFileInformation + string.Format("FileDescription={0}," , theFileInfo.FileDescription);
            theFileInformation = theFileInformation + string.Format("Comments={0}," , theFileInfo.Comments);
            theFileInformation = theFileInformation + string.Format("ProductPrivatePart={0}," , theFileInfo.ProductPrivatePart);
            theFileInformation = theFileInformation + string.Format("FileBuildPart={0}," , theFileInfo.FileBuildPart);
            theFileInformation = theFileInformation + string.Format("FileMajorPart={0}," , theFileInfo.FileMajorPart);
            theFileInformation = theFileInformation + string.Format("FileMinorPart={0}," , theFileInfo.FileMinorPart);
            theFileInformation = theFileInformation + string.Format("FilePrivatePart={0}," , theFileInfo.FilePrivatePart);
            theFileInformation = theFileInformation + string.Format("IsDebug={0}," , theFileInfo.IsDebug);
            theFileInformation = theFileInformation + string.Format("IsPatched={0}," , theFileInfo.IsPatched);
            theFileInformation = theFileInformation + string.Format("IsPreRelease={0}," , theFileInfo.IsPreRelease);
            theFileInformation = theFileInformation + string.Format("IsPrivateBuild={0}," , theFileInfo.IsPrivateBuild);
            theFileInformation = theFileInformation + string.Format("IsSpecialBuild={0}," , theFileInfo.IsSpecialBuild);
            theFileInformation = theFileInformation + string.Format("Language={0}," , theFileInfo.Language);
            theFileInformation = theFileInformation + string.Format("PrivateBuild={0}," , theFileInfo.PrivateBuild);
            theFileInformation = theFileInformation + string.Format("ProductBuildPart={0}," , theFileInfo.ProductBuildPart);
            theFileInformation = theFileInformation + string.Format("ProductMajorPart={0}," , theFileInfo.ProductMajorPart);
            theFileInformation = theFileInformation + string.Format("ProductMinorPart={0}," , theFileInfo.ProductMinorPart);
            theFileInformation = theFileInformation + string.Format("SpecialBuild={0}," , theFileInfo.SpecialBuild);

            // BuildDTG is the file's last write time in the current culture's default format.
            System.DateTime theBuildDTG = System.IO.File.GetLastWriteTime(thePath);
            theFileInformation = theFileInformation + string.Format("BuildDTG={0}," , theBuildDTG);

            // Length is held as a double so that the KLOC division is floating point. "F0" writes
            // it with no decimals or group separators, which lets DisplayExecutableInfo read it
            // back with Int64.Parse. For example, 36000 bytes gives KLOC = 36000 / (1000 × 18) =
            // 2.000.
            double theFileBytes = theFileInfoSize.Length;
            theFileInformation = theFileInformation + string.Format("Bytes={0}," , theFileBytes.ToString("F0"));
            // The last field has no trailing comma, so splitting the record never yields an empty
            // final pair. KLOC takes the invariant '.' as its decimal point, so no culture's comma
            // splits it.
            theFileInformation = theFileInformation + string.Format("KLOC={0}" , (theFileBytes/(1000.0*C_Bytes_Per_SLOC)).ToString("F3", System.Globalization.CultureInfo.InvariantCulture));
            return theFileInformation;
        }
        /// <summary>
        /// Prints the chosen fields one per line as Name=Value ending in CRLF, and an empty
        /// selection uses the six default fields. Lines follow the record's order, not the
        /// selection's, and a name that occurs twice in the record is printed twice.
        /// </summary>
        public static string ShowFileVersionInfo(string   theFileVersionInfo,
                                                 string[] theSelectedFields)
        {
            string[] LocalFields = (theSelectedFields.Count() != 0) ?
                theSelectedFields :
                new string[] {"InternalName", "ProductVersion", "BuildDTG",
                              "CompanyName",  "Bytes",          "KLOC"};

            string[] NVPairs = theFileVersionInfo.Split(',');

            string ShortVersionInfo = "";
            foreach(string thePair in NVPairs)
            {
                string[] NaVa = thePair.Split('=');
                // This Contains is the LINQ array method, an exact case-sensitive match on the
                // name part.
                if(LocalFields.Contains(NaVa[0]))
                    ShortVersionInfo = ShortVersionInfo + string.Format("{0}={1}\r\n",NaVa[0],NaVa[1]);
            }
            return ShortVersionInfo;
        }
        /// <summary>
        /// Returns the character length of each selected field's value, in selection order, taken
        /// from the first pair with that name. A selected name that is missing from the record adds
        /// nothing, so the result can be shorter than the selection and later positions shift left.
        /// </summary>
        public static ArrayList GetFieldLengths(string   theFileVersionInfo,
                                                string[] theSelectedFields)
        {
            ArrayList theFileFieldLengths = new ArrayList();

            string[] LocalFields = (theSelectedFields.Count() != 0) ?
                theSelectedFields :
                new string[] {"InternalName", "ProductVersion", "BuildDTG",
                              "CompanyName",  "Bytes",          "KLOC"};

            string[] NVPairs = theFileVersionInfo.Split(',');

            foreach(string OField in LocalFields)
            {
                foreach(string thePair in NVPairs)
                {
                    string[] NaVa = thePair.Split('=');
                    // The break keeps only the first pair that carries this name.
                    if(NaVa[0] == OField)
                    {
                        theFileFieldLengths.Add(NaVa[1].Length);
                        break;
                    }
                }
            }
            return theFileFieldLengths;
        }
        /// <summary>
        /// Uses the same lookup as GetFieldLengths but returns the value strings, so for the same
        /// record and selection the two lists line up position by position.
        /// </summary>
        public static ArrayList GetSelectedFieldValues(string   theFileVersionInfo,
                                                       string[] theSelectedFields)
        {
            ArrayList theFileFields = new ArrayList();

            string[] LocalFields = (theSelectedFields.Count() != 0) ?
                theSelectedFields :
                new string[] {"InternalName", "ProductVersion", "BuildDTG",
                              "CompanyName",  "Bytes",          "KLOC"};

            string[] NVPairs = theFileVersionInfo.Split(',');

            foreach(string OField in LocalFields)
            {
                foreach(string thePair in NVPairs)
                {
                    string[] NaVa = thePair.Split('=');
                    if(NaVa[0] == OField)
                    {
                        theFileFields.Add(NaVa[1]);
                        break;
                    }
                }
            }
            return theFileFields;
        }
        /// <summary>
        /// Raises each running maximum to the new length at the same position, so max {6, 7} with
        /// lengths {10, 3} becomes {10, 7}. Because the list is passed by ref, a longer incoming
        /// list replaces the caller's variable with that same list object rather than being merged.
        /// </summary>
        public static void GetMaxFieldLengths(ref ArrayList theCurrentMaxLengths,
                                                  ArrayList theCurrentLengths)
        {
            if(theCurrentMaxLengths.Count < theCurrentLengths.Count)
            {
                theCurrentMaxLengths =  theCurrentLengths;
            }
            else
            {
                for(int i = 0; i < theCurrentMaxLengths.Count; i++)
                {
                    // Entries are boxed ints, so each must be unboxed with (int) before comparing.
                    if((int)(theCurrentMaxLengths[i]) < (int)(theCurrentLengths[i]))
                        theCurrentMaxLengths[i] = theCurrentLengths[i];
                }
            }
        }

        public static string DisplayDataLine(ref ArrayList theDataFields,
                                             ref ArrayList theMaximumFieldLengths)
        {
            string theDataLineString = "";
            int    theLength         = -1;

            if(theDataFields.Count != theMaximumFieldLengths.Count)
            {
                theLength = (theDataFields.Count < theMaximumFieldLengths.Count) ?
                                 theDataFields.Count            : theMaximumFieldLengths.Count;
            }
            else
            {
                theLength = theDataFields.Count;
                for(int i = 0; i < theLength; i++)
                {
                    // Each value is left-aligned, padded to its column width and followed by one
                    // space. A width of 15 gives the format "{0,-15} ", so "1.0" fills 15
                    // characters and then a separator space.
                    string theFormat = "{0,-" + (theMaximumFieldLengths[i])?.ToString() + "} ";
                    theDataLineString = theDataLineString + String.Format(theFormat, theDataFields[i]);
                }
            }
            theDataLineString = theDataLineString + "\r\n";
            return theDataLineString;
        }
        public static string DisplayExecutableInfo()
        {
            string theExecutableList;
            // The byte total is a long so that summing many file sizes cannot overflow an int.
            long   TOTAL_BYTES    = 0;
            double TOTAL_KLOC     = 0.0d;
            string[] OutputFields = new string[] {"MODULE", "VERSION", "BUILD DATE/TIME", "COMPANY", "BYTES", "KLOC"};
            ArrayList theOutputFields = new ArrayList(OutputFields);
            ArrayList theExecutableFiles     = GetExecutableFiles();
            ArrayList theMaximumFieldLengths = new ArrayList();
            // Column widths start at the header lengths, so no column is narrower than its title.
            // The six headers match the six default fields by position.
            foreach(string OutputField in theOutputFields)
            {
                theMaximumFieldLengths.Add(OutputField.Length);
            }
            // First pass: widen each column to the longest value that any file has for that
            // default field.
            foreach(string theExecutable in theExecutableFiles)
            {
                string theFileInformation = GetExecutableFileInfo(theExecutable);

                ArrayList theCurrentNVPairLengths = GetFieldLengths(theFileInformation, 
                                                                    theSelectedFields: new string[] {});
                GetMaxFieldLengths(ref theMaximumFieldLengths, theCurrentNVPairLengths);
            }
            // The header row is printed only after all widths are known, so every row lines up
            // with it.
            theExecutableList = DisplayDataLine(ref theOutputFields, ref theMaximumFieldLengths);
            foreach(string theExecutable in theExecutableFiles)
            {
                // The second pass reads each file's version data again instead of keeping the
                // records from the first pass.
                string theFileInformation = GetExecutableFileInfo(theExecutable);
                ArrayList theSelectedFieldValues = GetSelectedFieldValues(theFileInformation,
                                                                          theSelectedFields: new string[] {});
                // Indexes 4 and 5 are Bytes and KLOC in the default field order. KLOC is parsed
                // back with the invariant culture that GetExecutableFileInfo formats it in.
                TOTAL_BYTES = TOTAL_BYTES + Int64.Parse(theSelectedFieldValues[4].ToString());
                TOTAL_KLOC  = TOTAL_KLOC  + Double.Parse(theSelectedFieldValues[5].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                theExecutableList = theExecutableList + DisplayDataLine(ref theSelectedFieldValues, ref theMaximumFieldLengths);
            }
            // TOTAL_KLOC sums the three-decimal KLOC strings, so it is a sum of rounded values. It
            // is printed in the current culture's default double format.
            theExecutableList = theExecutableList + String.Format("\r\nBased on {0} Bytes per SLOC in DLL or EXE" , C_Bytes_Per_SLOC);
            theExecutableList = theExecutableList + String.Format("\r\nTotal Bytes={0}\r\nTotal KLOC={1}" , TOTAL_BYTES, TOTAL_KLOC);
            return theExecutableList;
        }
        #endregion

        #region Exception Unified Diagnostics
        /// <summary>
        /// Builds the same report as the APP class: Source, Message, and the full ToString with the
        /// type and stack trace.
        /// </summary>
        public static string ShowException(Exception e)
        {
            string            ErrorMessage = "EXCEPTION:\r\n";

            ErrorMessage = ErrorMessage + "Source=" + e.Source + "\r\n";
            ErrorMessage = ErrorMessage + "Message=" + e.Message + "\r\n";
            ErrorMessage = ErrorMessage + "String=" + e.ToString() + "\r\n";

            return ErrorMessage;
        }
        #endregion
    }
}
