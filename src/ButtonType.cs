/*
 * Identifies the wizard buttons: Next, Back, Cancel, Resume, Pause and Finish.
 */
namespace MArcImportExport
{
    public enum ButtonType
    {
        Next,
        Back,
        Cancel,
        Resume,
        Pause,
        Finish
    }
}
