namespace MArcImportExport
{
    /// <summary>
    /// Topics of the online help, put into the {section} of Settings.OnlineHelpURL.
    /// </summary>
    public static class HelpLinkHelper
    {
        public const string MailboxPermissionsHelpID = "mailbox_permissions";
    }
}
