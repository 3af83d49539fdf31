/*
 * Names document folders through string constants, which compile into each caller as literal
 * values.
 */
namespace Sellaza.Epayment.Common.Constants
{
    public static class EDocumentFolderConstants
    {
        public const string EDocTempFolder = "EDocTempFolder";
        public const string StandardFolder = "StandardFolder";
        /// <summary>
        /// Unlike every other constant here, name and value differ: the stored string is Inbox.
        /// </summary>
        public const string EDocInbox = "Inbox";
        public const string Archive = "Archive";
        public const string Trash = "Trash";
        public const string PersonalFolder = "PersonalFolder";
    }
}
