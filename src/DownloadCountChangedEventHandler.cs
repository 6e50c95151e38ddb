/*
 * Handler signature taking a sender and a DownloadCountChangedEventArgs.
 */
namespace MArcImportExport
{
    public delegate void DownloadCountChangedEventHandler(object sender, DownloadCountChangedEventArgs dce);
}
