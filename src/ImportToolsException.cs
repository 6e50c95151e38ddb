using System;

namespace MArcImportExport
{
    /// <summary>
    /// Raised when the archive server refuses the credentials, or none were given.
    /// </summary>
    public class ImportToolsException : Exception
    {
        public ImportToolsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
