/*
 * Lists result codes: success, missing inputs, QRZ login and lookup failures, a caught exception,
 * and a general error.
 */
namespace ENUM_LIB {
   public enum AppErrorCode {
      /// <summary>
      /// APP_OK is first, so it has value 0, the enum's default.
      /// </summary>
      APP_OK,

      APP_Error_NoSearchKey_QRZ,
      APP_Error_NoURL,
      APP_Error_NoFilename,
      APP_Error_NoDocument,

      APP_Error_NoUserID_QRZ,
      APP_Error_NoPassword_QRZ,
      APP_Error_NoSessionKey_QRZ,
      APP_Error_CallsignNotFound_QRZ,

      APP_Error_Exception,
      APP_Error
      }
  } // End of ENUM_LIB namespace
