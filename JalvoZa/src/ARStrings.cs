/*
 * Gathers localized resource strings into one array whose order itself serves as a lookup key.
 * ARComCallback.showErrorDlg finds IDS_SELECT_FILE in this array and adds the engine's error ID to
 * that index to pick the message it shows.
 */
using JalvoZa.Resources;
namespace JalvoZa
{
    public class ARStrings
    {
        /// <summary>
        /// Keep the order fixed after IDS_SELECT_FILE, because inserting, removing or moving an
        /// entry there changes which message each error ID shows. Entries before it only move its
        /// index, and showErrorDlg looks that index up at run time. Traced: IDS_SELECT_FILE sits at
        /// index 7, so errID 3 gives index 10, IDS_ERR_CANT_OPEN. Array.IndexOf compares strings by
        /// value, so an earlier entry with the same text as IDS_SELECT_FILE would become the base
        /// instead.
        /// </summary>
        internal static readonly string[] Strings = new string[] { 
            strings.IDS_ERR_NO_DOC_SELECTED,
			strings.IDS_ZOOMOUT_STR,
			strings.IDS_ZOOMIN_STR,
			strings.IDS_PREVIOUS_STR,
			strings.IDS_NEXT_STR,
            strings.IDS_DOCUMENTS,
			strings.IDS_MS_TERMS_OF_USE_TEXT,
            strings.IDS_SELECT_FILE,
            strings.IDS_SELECT_ETD,
			strings.IDS_ERR_URL,
			strings.IDS_ERR_CANT_OPEN,
			strings.IDS_ERR_PSSWD_PROTECTED,
            strings.IDS_ERR_DOC_NOT_SUPPORTED,
			strings.IDS_ERR_INVALID_LICENSE,
			strings.IDS_ERR_PARSER_ERROR,
			strings.IDS_ERR_EMPTY_DOC,
			strings.IDS_COPYRIGHT_TEXT,
			strings.IDS_TERMS_OF_USE_TEXT,
			strings.IDS_VERSION_STRING,
			strings.IDS_BUILD_NUM_STR,
			strings.IDS_ERR_FILE_SAVE_ERROR,
			strings.IDS_USERNAME,
			strings.IDS_PASSWORD,
			strings.IDS_CREDENTIALS_DIALOG_TITLE,
			strings.IDS_ERR_SIGN_IN_FAILED,
			strings.IDS_ERR_AUTHENTICATION_FAILED,
            strings.IDS_ERR_ACCOUNT_ADDITION_FAILED,
            strings.IDS_ERR_ACTIVATION_FAILED,
            strings.IDS_ERR_FULFILLMENT_FAILED,
            strings.IDS_ERR_ENABLE_CONTENT_FAILED,
            strings.IDS_ERR_LOAN_RETURN_FAILED,
            strings.IDS_ERR_LOAN_UPDATION_FAILED,
            strings.IDS_ERR_DOWNLOAD_FAILED,
            strings.IDS_ERR_NOTIFICATION_FAILED,
            strings.IDS_ERR_NETWORK_ERROR,
            strings.IDS_ERR_INVALID_DEVICE_KEY_OR_USER_CREDENTIALS,
            strings.IDS_ERR_BAD_SERVER_RESPONSE,
            strings.IDS_ERR_INVALID_ACSM,
            strings.IDS_ERR_USER_NOT_ACTIVATED,
            strings.IDS_ERR_INVALID_LOAN_TOKEN,
            strings.IDS_ERR_INVALID_ACTIVATION,
            strings.IDS_ERR_LOAN_RETURNED,
            strings.IDS_ERR_LOAN_EXPIRED,
            strings.IDS_ERR_WRONG_DEVICE,
            strings.IDS_ERR_WRONG_DEVICE_TYPE,
            strings.IDS_ERR_SERVER_TOO_MANY_ACTIVATIONS,
            strings.IDS_ERR_GENERIC_ERROR,
            strings.IDS_ERR_NONE,
			strings.IDS_PRODUCT_NAME_IN_ABOUT,
			strings.IDS_APP_NAME,
			strings.IDS_OPEN_STR,
			strings.IDS_SAVEAS_STR,
			strings.IDS_ABOUT_STR,
			strings.IDS_REFLOW_MODE_STR,
			strings.IDS_EXIT_REFLOW_STR,
			strings.IDS_NEXTPAGE_STR,
			strings.IDS_PREVPAGE_STR,
			strings.IDS_FIRSTPAGE_STR,
			strings.IDS_LASTPAGE_STR,
			strings.IDS_OK_STR,
			strings.IDS_FILE_ALREADY_EXISTS_STR,
			strings.IDS_CHARS_NOT_ALLOWED_STR,
			strings.IDS_WARNING_TITLE_STR,
			strings.IDS_ERROR_TITLE_STR,
			strings.IDS_YES_STR,
			strings.IDS_NO_STR,
			strings.IDS_SAVE_STR,
			strings.IDS_UNABLE_TO_DOWNLOAD_ATTACHMENT_AS_TEMPORARY_FILE,
			strings.IDS_NO_WRITE_PERMISSIONS_STR,
			strings.IDS_NO_RECENT_FILES_STR,
			strings.IDS_CLEAR_RECENT_FILES_STR,
			strings.IDS_RECENT_FILES_TAB_HEADING_STR,
			strings.IDS_SD_CARD_TAB_HEADING_STR,
			strings.IDS_NO_SD_CARD_STR,
			strings.IDS_EULA_HEADER_STR,
			strings.IDS_EULA_AGREE_STR,
			strings.IDS_EULA_DISAGREE_STR};

    }
}
