/*
 * Builds the tests' items as text. Eml makes a minimal message with a UTC Date header and a random
 * Message-ID, and Ics makes a one-event iCalendar object. Pst writes a zip archive with a .pst
 * extension from alternating entry names and contents, and returns its path.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace MArcImportExport.Tests
{
    /// <summary>
    /// Test messages, calendar items and .pst archives of the ExchPstExport stand-in.
    /// </summary>
    internal static class Mail
    {
        public static string Eml(string subject, DateTime date, string from = "alice@example.com", string to = "bob@example.com", string body = "Hello")
        {
            // The date is written in UTC with a fixed +0000 offset and the invariant culture, so
            // day and month names are English on any machine.
            return string.Format("From: {0}\r\nTo: {1}\r\nSubject: {2}\r\nDate: {3}\r\nMessage-ID: <{4}@example.com>\r\n\r\n{5}\r\n",
                from, to, subject, date.ToUniversalTime().ToString("ddd, dd MMM yyyy HH:mm:ss '+0000'", CultureInfo.InvariantCulture), Guid.NewGuid().ToString("N"), body);
        }

        public static string Ics(string summary, DateTime start)
        {
            // DTSTART uses the UTC basic format ending in Z, in the invariant culture.
            return "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nSUMMARY:" + summary + "\r\nDTSTART:" +
                start.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture) + "\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n";
        }

        /// <summary>
        /// Writes a .pst archive from (entry path, content) pairs.
        /// </summary>
        public static string Pst(string folder, string name, params string[] entries)
        {
            string path = Path.Combine(folder, name + ".pst");
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                // entries alternates name and content; an odd count throws
                // IndexOutOfRangeException when the last name has no content after it.
                for (int i = 0; i < entries.Length; i += 2)
                {
                    // UTF-8 without a byte order mark, so each entry holds exactly the bytes of
                    // the given string.
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(entries[i]).Open(), new UTF8Encoding(false)))
                    {
                        writer.Write(entries[i + 1]);
                    }
                }
            }
            return path;
        }
    }
}
