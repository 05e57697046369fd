/*
 * Holds compile-time string, char and int constants that other code looks up by name. The values
 * include text keys for dialogs and commands, SharePoint web service field names and codes,
 * delimiter characters, timeouts, file-type keys with icon file names, and user-facing messages.
 * Because they are const, C# copies each value into every assembly that uses it, so a changed
 * value only reaches another assembly after that assembly is rebuilt. Several message strings are
 * composite format templates whose {0} and {1} slots must be filled through string.Format or an
 * equivalent call.
 */
using System;
using System.Linq;

namespace Utility
{
    /// <summary>
    /// Provides constants used throughout the MOC
    /// </summary>
    public static class Constants
    {
        #region Codes
        /// <summary>
        /// PATH_SEPARATOR and PATH_DELIMITER hold the same '/' character, so code that splits on
        /// either gets identical pieces.
        /// </summary>
        public const char PATH_SEPARATOR = '/';
        /// <summary>
        /// The C# literal '\\' is a single backslash character, not two, so splitting on it matches
        /// one backslash.
        /// </summary>
        public const char PATH_SEPARATOR_NAVIGATE = '\\';

        public const char PATH_SEPARATOR_FOLDER = '>';

        /// <summary>
        /// These are plain text keys. C# string equality is ordinal and case-sensitive, so "Error"
        /// and "ERROR" or "Question" and "QUESTION" count as different values.
        /// </summary>
        public const string GREENCHECKMARK = "GreenCheckMark";
        public const string ERROR = "Error";
        public const string QUESTION = "Question";
        public const string EXCLAMATION = "Exclamation";
        public const string TRYAGAINCANCEL = "TryAgainCancel";
        public const string OKCANCEL = "OkCancel";
        public const string TRYAGAIN = "TryAgain";
        public const string YESNO = "YesNo";
        public const string PROCEEDCANCEL = "ProceedCancel";
        public const string MISSINGSITEURL = "MissingSiteURL";
        public const string TESTCONNECTION = "TestConnection";
        public const string DUPLICATESITE = "DuplicateSite";
        public const string INVALIDSITE = "InvalidSiteURL";
        public const string INVALIDSITE_PROTOCOL_MISSING = "InvalidSiteURLProtocolMissing";
        public const string CREDENTIAL = "CREDENTIAL";
        public const string CMB_STATUS = "Load";
        /// <summary>
        /// The text is ADD_SITE with leading spaces added, so an ordinal comparison between the two
        /// is false. They only match after trimming.
        /// </summary>
        public const string CLICK_HERE_TO_ADD_SITE = "         Add Account";
        public const string CLICK_SELECT_LOCATION = " Select Location...";
        public const string ADD_SITE = "Add Account";
        public const string SITE = "SITE";
        public const string FOLDER = "FOLDER";
        public const string DOCLIB = "DOCLIB";
        /// <summary>
        /// FOLDER_UP and FOLDERUP differ only by the space, so they are two distinct keys.
        /// </summary>
        public const string FOLDER_UP = "FOLDER UP";
        public const string FOLDERUP = "FOLDERUP";
        public const string ADD = "ADD";
        public const string EDIT = "EDIT";
        public const string DELETE = "DELETE";
        public const string ALL_UPDATES = "All Updates";
        public const string REFRESH_UPDATES = "REFRESH Updates";
        /// <summary>
        /// Both option labels begin with two spaces, which count as part of the value in any
        /// comparison.
        /// </summary>
        public const string MORE_OPTIONS = "  More Options >>";
        public const string LESS_OPTIONS = "  << Less Options";
        public const string SELECT_FILE_TO_UPLOAD = "Select file to upload.";
        public const string CHECKOUT = "CheckOut";
        public const string DISCARDCHECKOUT = "DiscardCheckOut";
        public const string CHECKIN = "CheckIn";
        public const string APPROVED = "Approved";
        public const string REJECTED = "Rejected";
        public const string PENDING = "Pending";
        /// <summary>
        /// These are the text labels "Major" and "Minor". The numeric codes for the same check-in
        /// kinds are kept separately as MINOR_CHECKIN_VALUE and MAJOR_CHECKIN_VALUE.
        /// </summary>
        public const string MAJOR_CHECKIN = "Major";
        public const string MINOR_CHECKIN = "Minor";
        public const string DOCUMENT_PUBLISHING = "DocumentPublishing";
        public const string PROXYSETTING = "ProxySetting";
        public const string WINDOWSETTING = "WindowsSetting";
        public const string DIRECTSETTING = "DirectSetting";
        public const string MANUALSETTING = "ManualSetting";

        /// <summary>
        /// DIRECTORY_NAME_NOT_FOUND repeats the last sentence of this text in lower case and
        /// without the full stop. A case-sensitive search for it will not find it inside this
        /// capitalized text.
        /// </summary>
        public const string DIRECTORY_NOT_FOUND = "cannot be found at the specified directory level. The directory name may have changed.";

        public const string DIRECTORY_NAME_NOT_FOUND = "the directory name may have changed";

        /// <summary>
        /// MS Outlook lable to distinguish a mail attachments.
        /// </summary>
        public const string FILE_GROUP_DESCRIPTOR = "FileGroupDescriptor";

        /// <summary>
        /// MS Outlook lable to distinguish a mail attachments.
        /// </summary>
        public const string FILE_CONTENTS = "FileContents";

        /// <summary>
        /// MS Outlook lable to distinguish a whether source items are referenced or copied when a user dragged and dropped items from MOC and dropped to MS Outlook.
        /// </summary>
        public const string PREFERRED_DROPEFFECT = "Preferred DropEffect";
        public const string URL = "URL";

        public const string CREATE_NEW = "CREATE NEW";
        public const string REPLACE = "REPLACE";
        public const string OK = "OK";
        public const string OKALL = "OKALL";
        public const string CANCEL = "CANCEL";

        /// <summary>
        /// Used for copying the URL of a tille to Clipboard. The lable/template is used by other application to copy html content.
        /// </summary>
        public const string html = "Version:0.9 StartHTML:<<<<<<<1\r\n" +
                                    "                                    EndHTML:<<<<<<<2\r\n" +
                                    "                                    StartFragment:<<<<<<<3\r\n" +
                                    "                                    EndFragment:<<<<<<<4\r\n" +
                                    "                                    SourceURL: {0}\r\n" +
                                    "                                    <html>\r\n" +
                                    "                                    <body>\r\n" +
                                    "                                    <!--StartFragment-->\r\n" +
                                    "                                    <a href='{0}'>{1}</a>\r\n" +
                                    "                                    <!--EndFragment-->\r\n" +
                                    "                                    </body>\r\n" +
                                    "                                    </html>";
        public const string UPDATETAB = "UPDATETAB";
        public const string SEARCHTAB = "SEARCHTAB";
        public const string VERSIONHISTORY = "VERSIONHISTORY";
        /// <summary>
        /// Held as text, so an ordinal comparison puts "1.0.10" before "1.0.3". System.Version
        /// parses the parts and orders them numerically.
        /// </summary>
        public const string MOCBASEVERSION = "1.0.3";
        public const string VERSIONHISTORYMESSAGE = "Version history is not available for selected file.";

        /// <summary>
        /// Extension keys are upper case and carry no leading dot. An extension taken from a file
        /// name, such as ".docx", only equals DOCX after the dot is dropped and the text is
        /// upper-cased.
        /// </summary>
        public const string DOC = "DOC";
        public const string DOCX = "DOCX";
        public const string XLS = "XLS";
        public const string XLSX = "XLSX";
        public const string TXT = "TXT";
        public const string GIF = "GIF";
        public const string JPG = "JPG";
        public const string PNG = "PNG";
        public const string PDF = "PDF";
        public const string PPT = "PPT";
        public const string PPTX = "PPTX";
        public const string PPS = "PPS";
        public const string JPEG = "JPEG";
        public const string BMP = "BMP";
        public const string ZIP = "ZIP";
        public const string XML = "XML";
        public const string MSG = "MSG";
        public const string CSV = "CSV";
        public const string DOCUMENT = "DOCUMENT";
        /// <summary>
        /// %20 is the URL percent-encoding of a space (byte 0x20). HTML_WHITESPACE holds the same
        /// text.
        /// </summary>
        public const string WHITESPACE = "%20";
        /// <summary>
        /// Several types share one icon: DOC and DOCX both use document.png, and GIF, JPG, PNG,
        /// JPEG and BMP all use JPEG16.png. The extension is written with different casing across
        /// entries (.png, .PNG), which matters wherever names are matched case-sensitively.
        /// </summary>
        public const string DOC_ICON = "document.png";
        public const string DOCX_ICON = "document.png";
        public const string XLS_ICON = "exlSheet.png";
        public const string XLSX_ICON = "exlSheet.png";
        public const string TXT_ICON = "TXT16.png";
        public const string GIF_ICON = "JPEG16.png";
        public const string JPG_ICON = "JPEG16.png";
        public const string PNG_ICON = "JPEG16.png";
        public const string PDF_ICON = "pdf.png";
        public const string PPT_ICON = "ppt.png";
        public const string PPTX_ICON = "ppt.png";
        public const string PPS_ICON = "ppt.png";
        public const string JPEG_ICON = "JPEG16.png";
        public const string BMP_ICON = "JPEG16.png";
        public const string ZIP_ICON = "Zip.PNG";
        public const string XML_ICON = "XML.PNG";
        public const string MSG_ICON = "Msg.png";
        public const string CSV_ICON = "csv.png";
        public const string DEFAULT_ICON = "Default.PNG";

        #endregion

        #region Messages
        /// <summary>
        /// Templates with {0} or {1} need that many arguments. string.Format throws FormatException
        /// when an argument index is missing, and ignores extra arguments.
        /// </summary>
        public const string FILE_NOT_CHECKED_OUT = "File \"{0}\" could not be checked out.";
        public const string FILE_NOT_CHECKED_IN = "File \"{0}\" could not be checked in.";
        public const string FILE_NOT_UPLOADED = "File \"{0}\" could not be uploaded.";
        public const string CHECKIN_FAILED = "Checkin failed.";
        public const string CHECKOUT_FAILED = "Checkout failed.";
        public const string UPLOAD_FAILED = "Upload failed.";
        public const string UPLOAD_SUCCESS = "Upload successful.";
        /// <summary>
        /// With "a.pdf" and "Docs", this gives: The attachment 'a.pdf' has been uploaded to 'Docs'
        /// successfully.
        /// </summary>
        public const string UPLOAD_SUCCESS_MESSAGE = "The attachment '{0}' has been uploaded to '{1}' successfully.";
        /// <summary>
        /// {0} is a count here. With 3 and "Docs", the result is "The 3 attachments have been
        /// uploaded to 'Docs' successfully."
        /// </summary>
        public const string MULTIPLE_UPLOAD_SUCCESS_MESSAGE = "The {0} attachments have been uploaded to '{1}' successfully.";
        public const string MULTIPLE_UPLOAD_FAILURE_MESSAGE = "The {0} attachments could not be uploaded to '{1}'.";
        public const string DOCUMENT_ALREADY_EXISTS = "Document with name \"{0}\" already exists.";
        public const string REMOVE_ACCOUNT_MESSAGE = "Are you sure you want to remove this account? ";
        public const string VAILD_SITE_URL_MESSAGE = "Please enter a valid site URL.";
        public const string TEST_CONNECTION_SUCCESS_MESSAGE = "The test connection was successful.";
        public const string SITE_ALREADY_EXISTS_MESSAGE = "This site already exists.";
        /// <summary>
        /// The template ends in a space, and CHECK_SITE_MESSAGE begins with a newline. Appending
        /// that text after the formatted result puts its checklist on a new line.
        /// </summary>
        public const string UNABLE_TO_CONNECT_MESSAGE = "Unable to connect to site '{0}'. ";
        public const string CHECK_SITE_MESSAGE = "\nPlease check:\n  a. The URL for the site is correct. \n  b. The appropriate authentication method is chosen. \n  c. Your username and password are correct (and Caps Lock is off).";
        /// <summary>
        /// Same as CHECK_SITE_MESSAGE without the item about choosing an authentication method, so
        /// the remaining item is lettered b.
        /// </summary>
        public const string CHECK_SITE_MESSAGE_MS = "\nPlease check:\n  a. The URL for the site is correct. \n  b. Your username and password are correct (and Caps Lock is off).";
        public const string SUBSITE = "SUBSITE";
        public const string MODIFIED_BY = "Modified By";
        public const string MODIFIED = "Modified";
        public const string FILESIZE = "File Size";
        public const string LOCALPATH = "LocalPath";
        public const string SERVERPATH = "ServerPath";
        public const string YES = "YES";
        public const string ADD_FAVORITE = "Add Favorite";
        public const string EDIT_FAVORITE = "Edit Favorite";
        public const string DELETE_FAVORITE = "Delete Favorite";
        public const string ORGANIZE_FAVORITE = "Organize Favorites";
        public const string ORGANIZE = "ORGANIZE";
        public const string ADD_TO_FAVORITES = "Add To Favorites";


        public const string UNFOLLOW = "UNFOLLOW";
        public const string UNFOLLOW_UPDATES = "Stop Following...";
        public const string FOLLOW = "FOLLOW";
        public const string FOLLOW_UPDATES = "Follow Updates...";




        //UploadFile
        public const string MINOR_CHECKIN_VALUE = "0";
        /// <summary>
        /// These match the checkinType codes of the SharePoint Lists web service CheckInFile call,
        /// where 0 is a minor and 1 a major check-in. They are strings, not ints.
        /// </summary>
        public const string MAJOR_CHECKIN_VALUE = "1";
        /// <summary>
        /// Same text as WHITESPACE. BLANK_WHITESPACE holds the plain space, so the two give the
        /// encoded and decoded forms of one character.
        /// </summary>
        public const string HTML_WHITESPACE = "%20";
        public const string BLANK_WHITESPACE = " ";
        /// <summary>
        /// These follow SharePoint's moderation status codes: 0 approved, 1 rejected (denied) and 2
        /// pending.
        /// </summary>
        public const string APPROVED_VALUE = "0";
        public const string REJECTED_VALUE = "1";
        public const string PENDING_VALUE = "2";
        /// <summary>
        /// SharePoint list base template IDs: 101 is a document library and 109 a picture library.
        /// They are held as text, so they compare with attribute values as strings.
        /// </summary>
        public const string DOC_LIB_VALUE = "101";
        public const string PIC_LIB_VALUE = "109";

        /// <summary>
        /// The SharePoint Lists web service returns each row field as an attribute named "ows_"
        /// plus the field's internal name.
        /// </summary>
        public const string CONTENT_TYPE = "ows_ContentType";
        public const string ENCODED_ABS_URL = "ows_EncodedAbsUrl";
        public const string OWS_NORVEVIK_URL = "ows_norvevikURL";
        public const string OWS_PARENT_URL = "ows_parentURL";
        public const string LINKFILENAME = "ows_LinkFilename";
        public const string ID = "ows_ID";
        /// <summary>
        /// The double underscore comes from the prefix "ows_" followed by the internal name
        /// _ModerationStatus.
        /// </summary>
        public const string MODERATION_STATUS = "ows__ModerationStatus";
        public const string FILE_SIZE = "ows_File Size";

        // End of UploadFile Constants

        // Favorites
        public const char FAVORITES_DELIMITER = '~';
        /// <summary>
        /// Delimiters in the Favorites group. A URL can legitimately contain '#' or '+', so any
        /// text split on these characters also breaks at such a URL character.
        /// </summary>
        public const char TOKEN_DELIMITER = '#';
        public const char FAVORITE_NAME_URL_DELIMITER = '+';
        /// <summary>
        /// Inside a single-quoted literal, as in SQL or XPath, a single quote is written by
        /// doubling it. These two values give the plain and the doubled form.
        /// </summary>
        public const string APOSTROPHE = "'";
        public const string DOUBLE_APOSTROPHE = "''";

        // End of Favorites


        public const string INTERNAL_URL = "InternalURL";

        /// <summary>
        /// 0x0101 is SharePoint's Document content type ID. Content types derived from Document
        /// have IDs that begin with it.
        /// </summary>
        public const string CONTENT_TYPE_ID = "0x0101";

        public const int TIME_OUT = 20000;
        public const int LIST_TIME_OUT = 20000;
        public const int COPY_TIME_OUT = 25000;

        public const string HTTP = "http://";
        public const string HTTPS = "https://";

        public const string STYLE_LIBRARY = "Style Library";

        //Error codes

        public const string CLIENT_FOUND_RESPONSE_CONTENT_TYPE = "Client found response content type";
        /// <summary>
        /// The full type name of the SOAP fault that SharePoint web services report.
        /// </summary>
        public const string SHAREPOINT_SOAPSERVER_EXCEPTION = "Microsoft.SharePoint.SoapServer.SoapServerException";
        /// <summary>
        /// These are message wording, not numeric codes. Each holds the English text .NET SOAP
        /// clients put in an exception for HTTP 401 or 404.
        /// </summary>
        public const string UNAUTHORIZED = "The request failed with HTTP status 401: Unauthorized";
        public const string NOT_FOUND = "The request failed with HTTP status 404: Not Found";
        public const string REQUEST_FAILED = "The request failed with the error message";

        public const string ACCESS_DENIED = "Access is denied";
        public const string REMOTENAMECOULDNOTRESOLVED = "The remote name could not be resolved";
        /// <summary>
        /// Holds the same text as NOT_FOUND, so, as with MOC and FENRODOR, both cannot be case
        /// labels in one switch.
        /// </summary>
        public const string PAGE_NOT_FOUND = "The request failed with HTTP status 404: Not Found";

        //End of Error codes

        public const char PATH_DELIMITER = '/';

        public const string DOCUMENT_LIBRARY = "STS_ListItem_DocumentLibrary";

        public const string FOLDER_EXISTS = "0x8107090d";
        public const string SYSTEM_ACCOUNT = "System Account";
        public const string WRONG_URL = "Wrong URL";


        public const string NEW_FILE = "NEW FILE";
        public const string UPDATE = "UPDATE";
        public const string CHECK_IN = "CHECK IN";
        public const string APPROVE = "APPROVE";


        public const string VIEW_VERSIONS = "VIEW VERSIONS";
        public const string DELETE_VERSIONS = "DELETE VERSIONS";

        public const string SHAREPOINT2010 = "SP 2010";
        public const string SHAREPOINT2007 = "SP 2007";
        public const string NOSEARCHRESULT = "No results. Please ensure {0} Indexing is turned on and has been run recently.";
        public const string NOUPDATE = "\nThere are currently no updates to display. \nSelect 'Follow Updates' from favorites menu option.";

        public const string WindowsCredentials = "WindowsCredentials";
        public const string BROWSERAUTHENTICATION = "BrowserAuthentication";
        /// <summary>
        /// Names of cookies used in SharePoint sign-in. "Cookie" is the name of the HTTP request
        /// header that carries them.
        /// </summary>
        public const string WSS_KeepSessionAuthenticatedCookie = "WSS_KeepSessionAuthenticated";
        public const string FedAuthCookie = "FedAuth";
        public const string RpsContextCookie = "RpsContextCookie";
        public const string Cookie = "Cookie";

        public const string UserName = "UserName";
        public const string PreferredName = "PreferredName";

        //Version
        public const string FILE_VERSION_ERROR = "File '{0}' already exists. A new version will be created based on server setting.";



        /// <summary>
        /// Process image names of Excel, Word and PowerPoint, in upper case. A case-sensitive
        /// comparison of a process or file name must match that casing.
        /// </summary>
        public const string MSEXCEL_EXE = "EXCEL.EXE";

        public const string MSWORD_EXE = "WINWORD.EXE";

        public const string MSPPT_EXE = "POWERPNT.EXE";

        public const string ADD_REMOVE_FAV_FAIL_MESSAGE = "Unable to connect to the site. The site may be down. Please try after sometime.";
        public const string Ignite = "Ignite";
        /// <summary>
        /// MOC and FENRODOR hold identical values, so both cannot be case labels in the same switch.
        /// </summary>
        public const string MOC = "FenroDor";
        public const string SHAREPOINT = "SharePoint";
        public const string FENRODOR = "FenroDor";
        public const string SAVE_TO_FENRODOR = "Save to FenroDor";
        public const string SAVE_TO_IGNITE = "Save to Ignite";
        public const string SAVEFENRODORLABLE = "Do you want to save to FenroDor?";
        public const string SAVEIGNITELABLE = "Do you want to save to Ignite?";
        public const string VALID_CREDENTIALS_MESSAGE = "Please enter valid credentials.";
        public const string ADD_FENRODOR = "Add FenroDor Account";
        public const string ADD_SHAREPOINT_ACCOUNT = "Add Sharepoint Account";
        public const string EDIT_FENRODOR = "Edit FenroDor Account";
        public const string EDIT_SHAREPOINT_ACCOUNT = "Edit Sharepoint Account";

        public const string SELECT_FOLDER_PATH_MESSAGE = "Please select correct folder path.";
        public const string DOWNLOADED_FILE = "DOWNLOADED_FILE";
        


        public const string SELECT_LOCATION_WINDOW_TITLE = "Select {0} site folder location";
        public const string SELECT_SP_LOCATION_WINDOW_TITLE = "Select folder location";
        
        
        
        
        public const string SELECT_LOCATION_MESSAGE = "Uploading files at this level is not allowed.";
        public const string UPLOAD_FILE_MESSAGE = "Upload File";
        public const string INVALID_SITE_URL_PROTCOL_MISSING_MSG = "The URL you provided is invalid. Please specify a protocol such as 'http://' or 'https://' in addition to '{0}'.";
        public const string INVALID_SITE_URL_MSG = "The URL you provided is invalid. Valid URLs include the protocol such as 'http://' or 'https://' in the the URL for example 'https://example.productsite.example'.";

        public const string OPTIONS = "OPTIONS";
        public const string USERINFO = "UserInfo";
        public const string ADD_FENRODOR_ACCOUNT = "Add Fenrodor Account";

        public const string NO_SEARCH_RESULT_MSG = "No search results found for the keyword entered.";

        public const string Error_Message = "Error-Message";

        public const string UPGRADE_WINDOW_TITLE = " {0} Update";
        /// <summary>
        /// {0} takes a product name and {1} the new version text. UPGRADE_WINDOW_TITLE also starts
        /// with a space before its {0}.
        /// </summary>
        public const string UPGRADE_WINDOW_MESSAGE = "A new version of {0} is available.  Click \"Yes\" to update your version to {1} or \"No\" to update later.";
        public const string MOC_CLIENT_NAME = "FenroDor for Outlook";
        public const string HELP_HEADER_MOC = "FenroDor for Outlook is a plugin that allows you to access FenroDor documents from inside Microsoft Outlook.";

        public const string HELP_TEXT1_MOC = "Find documents stored in FenroDor.";
        public const string HELP_TEXT2_MOC = "Drag & drop documents stored in FenroDor into your email.";
        public const string HELP_TEXT3_MOC = "Store attachments received in email to FenroDor.";
        public const string HELP_HEADER_IGNITE = "Ignite is a plugin that allows you to access SharePoint & FenroDor documents from inside Microsoft Outlook.";
        public const string HELP_TEXT1_IGNITE = "Drag & drop documents stored in SharePoint or FenroDor into your email.";
        public const string HELP_TEXT2_IGNITE = "Store attachments received in email to SharePoint or FenroDor.";
        public const string HELP_TEXT3_IGNITE = "Store attachments received in email to SharePoint or FenroDor.";

        /// <summary>
        /// int.MaxValue is the largest int. Adding anything to it in an unchecked context wraps to
        /// a negative number.
        /// </summary>
        public const int READ_WRITE_TIMEOUT = int.MaxValue; // 2147483647
        public const string FENRODOR_WEB_MESSAGE = "FenroDor on the Web";
        public const string IGNITE_WEB_MESSAGE = "Ignite on the Web";
        public const string STR_MSG_NO_PERMISSION_TO_UPLOAD = "Sorry. You don't have permissions to upload files in this folder.";
        public const string STR_HELP_URL = "http://www.productsite.example/support/outlook-connect/#moc0001";

        public const string STR_SP_USERID_LABEL = "User Name:";
        public const string STR_MS_USERID_LABEL = "Login ID:";
        public const string STR_NO_COMMENTS_MSG = "No comments on this version.";


        /// <summary>
        /// The single-item messages take the file or folder name as {0}. The multiple-item message
        /// takes the whole list of items as {0}, on its own line between newlines.
        /// </summary>
        public const string STR_SINGLE_FILE_DELETE_MSG = "You are about to permanently delete the file '{0}'.\nThis action is irreversible. Are you sure you want to continue?";
        public const string STR_SINGLE_FOLDER_DELETE_MSG = "You are about to permanently delete the folder '{0}'.\nThis action is irreversible. Are you sure you want to continue?";
        public const string STR_MULTIPLE_ITEM_DELETE_MSG_PART1 = "You are about to permanently delete the following items:\n{0} \n\nThis action is irreversible. Are you sure you want to continue?";

        #endregion
    }
}
