/*
 * Turns an AppErrorCode into a short text message through one static method, so callers need no
 * instance or setup.
 */
using System;

namespace ENUM_LIB
  {
   public class ErrMsg
     {
      /// <summary>
      /// Picks the message with a switch over the code; every named member has its own case and
      /// returns a fixed, non-empty string.
      /// </summary>
      public static string AppErrorCode_Message(ENUM_LIB.AppErrorCode theAppErrorCode) {

         string myErrMsg = "";

         switch (theAppErrorCode) {
            // Only reached by values outside the named members, such as (AppErrorCode)99, which
            // get an empty string rather than an exception.
            default:
               myErrMsg = "";
               break;

            case ENUM_LIB.AppErrorCode.APP_Error:
               myErrMsg = "Unknown Error";
               break;

            case ENUM_LIB.AppErrorCode.APP_OK:
               myErrMsg = "OK";
               break;

            case ENUM_LIB.AppErrorCode.APP_Error_Exception:
               myErrMsg = "Exception Occurred";
               break;

            case ENUM_LIB.AppErrorCode.APP_Error_NoDocument:
               myErrMsg = "No Document";
               break;

            case ENUM_LIB.AppErrorCode.APP_Error_NoFilename:
               myErrMsg = "No Filename";
               break;

            case ENUM_LIB.AppErrorCode.APP_Error_NoPassword_QRZ:
               myErrMsg = "No Password for QRZ XML Login";
               break;

            case ENUM_LIB.AppErrorCode.APP_Error_NoSearchKey_QRZ:
               myErrMsg = "No Search Key for QRZ (Callsign)";
               break;

            case ENUM_LIB.AppErrorCode.APP_Error_NoSessionKey_QRZ:
               // The text blames the user ID or password whenever a session key is missing.
               myErrMsg = "No Session Key: Bad UserID or Password";
               break;

            case ENUM_LIB.AppErrorCode.APP_Error_CallsignNotFound_QRZ:
               myErrMsg = "Callsign Not Found";
               break;

            case ENUM_LIB.AppErrorCode.APP_Error_NoURL:
               myErrMsg = "No URL";
               break;

            case ENUM_LIB.AppErrorCode.APP_Error_NoUserID_QRZ:
               myErrMsg = "No User ID for QRZ XML Login";
               break;
         }

         return myErrMsg;
         } // End of AppErrorCode_Message

     } // End of Class
  } // End of Namespace
