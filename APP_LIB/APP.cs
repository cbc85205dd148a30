/*
 * Builds display strings for the running program: a product, version and executable-timestamp
 * line, a multi-line exception report, a path with trailing parts removed, and a text for each
 * AppErrorCode value. The methods share no state. GetApplicationConfigInfo calls
 * GetExecutableDate, and the rest read only their arguments or the Windows Forms Application
 * properties.
 */
using System;
using System.Windows.Forms;

using System.IO;

using ENUM_LIB;

namespace APP_LIB
{
    public class APP
    {
        #region Basic Application Functions
        /// <summary>
        /// This function returns a string of the System's Application
        /// Information - ProductName, Version, and Build Date
        /// </summary>
        /// <returns>string</returns>
        public static string GetApplicationConfigInfo()
        {
            string theProductName      = Application.ProductName;
            string theVersion          = Application.ProductVersion;
            // The date part is the executable file's last write time rather than a stamp inside
            // the file, so anything that rewrites the file changes it.
            string theExecutableDate   = GetExecutableDate();

            string theConfigInfo       = String.Format("{0} - Ver: {1} - {2}",
                                                        theProductName,
                                                        theVersion,
                                                        theExecutableDate);
            return theConfigInfo;
        }
        public static string GetExecutableDate()
        {
            string theExecutableDate;
            string theExecutablePath = Application.ExecutablePath;

            DateTime LastWrite = new FileInfo(theExecutablePath).LastWriteTime;
            // Formatting with "{0}" uses the current culture's default date and time pattern, so
            // the text differs between machines with different regional settings.
            theExecutableDate  = string.Format("{0}", LastWrite);
            return theExecutableDate;
        }
        #endregion

        #region Exception Unified Diagnostics
        /// <summary>
        /// Returns a header line and then three CRLF-terminated lines. ToString adds the exception
        /// type and stack trace, so the message text appears twice. A null argument throws
        /// NullReferenceException at the first property read.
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

        #region Utility Functions
        public static string GetParentDirectory(string theStartingDirectory,
                                                int    theLevel = 1)
        {
            string theParentDirectory = "";

            // A negative level returns the input untouched, while level 0 rebuilds the full path
            // from its parts.
            if(theLevel < 0)
                return theStartingDirectory;

            char[] delimiterChars = {'\\'};
            // Split keeps empty parts, so "C:\a\b\" gives { "C:", "a", "b", "" } with upper bound
            // 3. Level 1 then yields "C:\a\b", dropping only the empty trailing part.
            string[] components   = theStartingDirectory.Split(delimiterChars);

            int theLowerBound     = 0;
            int theUpperBound     = components.GetUpperBound(0);
            if(theLevel <= theUpperBound)
            {
                // Keeps components 0 through upperBound minus level. For "C:\a\b\c" (upper bound
                // 3) and level 2 that is indexes 0 and 1, giving "C:\a". A level equal to the
                // upper bound leaves only the first part.
                for(int i = theLowerBound; i <= (theUpperBound-theLevel); i++)
                {
                    if( i != 0)
                        theParentDirectory = theParentDirectory + '\\' + components[i];
                    else
                        theParentDirectory = components[i];
                }
            }
            else
            {
                // A level above the number of separators returns the input unchanged rather than
                // an empty string.
                theParentDirectory = theStartingDirectory;
            }
            return theParentDirectory;
        }
        #endregion

        #region Error Functions
        /// <summary>
        /// Maps each AppErrorCode to display text. APP_OK gives "OK", and any value not listed
        /// here gives an empty string.
        /// </summary>
        public static string AppErrorCode_Message(AppErrorCode theAppErrorCode)
        {
            string theErrorMessage = "";
            switch (theAppErrorCode)
            {
                case AppErrorCode.APP_Error_NoSearchKey_QRZ:
                    theErrorMessage = "No Search Key for QRZ (Callsign)";
                    break;
                case AppErrorCode.APP_Error_NoURL:
                    theErrorMessage = "No URL";
                    break;
                case AppErrorCode.APP_Error_NoFilename:
                    theErrorMessage = "No Filename";
                    break;
                case AppErrorCode.APP_Error_NoDocument:
                    theErrorMessage = "No Document";
                    break;
                case AppErrorCode.APP_Error_Exception:
                    theErrorMessage = "Exception Occurred";
                    break;
                case AppErrorCode.APP_Error_NoUserID_QRZ:
                    theErrorMessage = "No User ID for QRZ XML Login";
                    break;
                case AppErrorCode.APP_Error_NoPassword_QRZ:
                    theErrorMessage = "No Password for QRZ XML Login";
                    break;
                case AppErrorCode.APP_Error_NoSessionKey_QRZ:
                    theErrorMessage = "No Session Key: Bad UserID or Password";
                    break;
                case AppErrorCode.APP_Error_CallsignNotFound_QRZ:
                    theErrorMessage = "Callsign Not Found";
                    break;
                case AppErrorCode.APP_OK:
                    theErrorMessage = "OK";
                    break;
                case AppErrorCode.APP_Error:
                    theErrorMessage = "Unknown Error";
                    break; 
                default:
                    theErrorMessage = "";
                    break;
            }
            return theErrorMessage;
        }
        #endregion
    }
}
