/*
 * Runs the ArchiveServer program as a separate process for the integration tests. The constructor
 * first builds an archive folder: users.txt, labels.txt and message files under stores/. It then
 * starts the server with dotnet and blocks, reading its standard output until the listening URL
 * appears. Tests then use Folder, Url and Outbox, and Dispose kills the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace MArcImportExport.Tests
{
    /// <summary>
    /// xUnit builds one ArchiveServer for every test class in the "archive server" collection, and
    /// disposes it after the collection's last test.
    /// </summary>
    [CollectionDefinition("archive server")]
    public class ArchiveServerCollection : ICollectionFixture<ArchiveServer>
    {
    }

    /// <summary>
    /// The archive server stand-in (stubs/ArchiveServer, built with the solution) on a free
    /// loopback port, on an archive folder made here: two stores; Alice's mailbox with an
    /// attachment (3 KB), a sub-folder and a calendar item; Bob's; Carol's with 105 notes for paging.
    /// </summary>
    public class ArchiveServer : IDisposable
    {
        /// <summary>
        /// Each Id is written into users.txt beside its user, so tests can name a user by the same
        /// constant.
        /// </summary>
        public const string AliceId = "6f1c0000-0000-4000-8000-00000000000a";
        public const string BobId = "6f1c0000-0000-4000-8000-00000000000b";
        public const string CarolId = "6f1c0000-0000-4000-8000-00000000000c";

        private readonly Process process;

        public ArchiveServer()
        {
            Folder = Host.NewFolder();
            // Each line holds a display name, the matching Id constant and two more fields,
            // separated by semicolons.
            File.WriteAllLines(Path.Combine(Folder, "users.txt"), new[]
            {
                "Alice Smith;" + AliceId + ";alice;secretA",
                "Bob Jones;" + BobId + ";bob;secretB",
                "Carol White;" + CarolId + ";carol;secretC"
            });
            // Each entry is kind;name;path, where the path runs from the store name ("Main" or
            // "Old") to an item written below. The LABEL_GLOBAL entry leaves the path empty.
            File.WriteAllLines(Path.Combine(Folder, "labels.txt"), new[]
            {
                "LABEL;Important;Main/alice/Inbox/a1.eml",
                "LABEL_GLOBAL;Company;",
                "RETENTION;Keep;Old/alice/Inbox/o1.eml",
                "SPAM;SPAM;Main/bob/Inbox/b1.eml"
            });
            // 3000 dashes pad the attachment, which puts the message at about 3 KB.
            Write("Main/alice/Inbox/a1.eml", "From: Bob Jones <bob@example.com>\r\nTo: Alice Smith <alice@example.com>\r\nSubject: Budget review\r\n" +
                "Date: Sun, 01 Nov 2026 10:00:00 +0000\r\nMIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"b\"\r\n\r\n" +
                "--b\r\nContent-Type: text/plain\r\n\r\nPlease review.\r\n--b\r\nContent-Type: text/plain; name=\"budget.txt\"\r\n" +
                "Content-Disposition: attachment; filename=\"budget.txt\"\r\n\r\nThe forecast for next year.\r\n" + new string('-', 3000) + "\r\n--b--\r\n");
            Write("Main/alice/Inbox/Projects/a2.eml", Mail.Eml("Project plan", new DateTime(2026, 10, 15, 9, 0, 0, DateTimeKind.Utc), "Alice Smith <alice@example.com>", "Bob Jones <bob@example.com>", "The milestones are set."));
            Write("Main/alice/Calendar/c1.ics", Mail.Ics("Team meeting", new DateTime(2026, 11, 20, 14, 0, 0, DateTimeKind.Utc)));
            Write("Main/bob/Inbox/b1.eml", Mail.Eml("Lunch", new DateTime(2026, 9, 1, 12, 0, 0, DateTimeKind.Utc), "Alice Smith <alice@example.com>", "Bob Jones <bob@example.com>", "Pizza at noon."));
            Write("Old/alice/Inbox/o1.eml", Mail.Eml("Old report", new DateTime(2019, 5, 5, 8, 0, 0, DateTimeKind.Utc), "Alice Smith <alice@example.com>", "Bob Jones <bob@example.com>", "A legacy report."));
            // The notes are one hour apart: n1 is one hour after the base time and n105 is 105
            // hours (4 days 9 hours) after it.
            for (int i = 1; i <= 105; i++)
            {
                Write("Main/carol/Notes/n" + i + ".eml", Mail.Eml("Note " + i, new DateTime(2025, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddHours(i), "Carol White <carol@example.com>", "Carol White <carol@example.com>", "A short note."));
            }

            // Five ".." steps climb from bin/<configuration>/<framework>/ of the test project to
            // the solution folder. Parent.Name reuses the tests' configuration, so a Debug test
            // run loads stubs/ArchiveServer/bin/Debug/net10.0/ArchiveServer.dll.
            string server = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..",
                "stubs", "ArchiveServer", "bin", new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name, "net10.0", "ArchiveServer.dll"));
            // Port 0 lets the operating system pick a free port, which the server then reports on
            // standard output.
            ProcessStartInfo start = new ProcessStartInfo("dotnet", string.Format("\"{0}\" --urls http://127.0.0.1:0 --archive \"{1}\" --runas alice", server, Folder));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            process = Process.Start(start);
            // ASP.NET Core prints "Now listening on:" with the bound address. If the process ends
            // first, ReadLine returns null, Url stays null and the constructor throws below.
            for (string line = process.StandardOutput.ReadLine(); line != null; line = process.StandardOutput.ReadLine())
            {
                Match listening = Regex.Match(line, @"Now listening on: (http://\S+)");
                if (listening.Success)
                {
                    Url = listening.Groups[1].Value;
                    break;
                }
            }
            if (Url == null)
            {
                throw new InvalidOperationException("The archive server did not start: " + server);
            }
            // The remaining output is discarded asynchronously, so the server does not stall once
            // the pipe buffer fills.
            process.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
        }

        public string Folder { get; private set; }

        public string Url { get; private set; }

        public string[] Outbox
        {
            get
            {
                string outbox = Path.Combine(Folder, "outbox");
                // Gives every file in Folder/outbox as text, or an empty array while that folder
                // does not exist.
                return Directory.Exists(outbox) ? Directory.GetFiles(outbox).Select(File.ReadAllText).ToArray() : new string[0];
            }
        }

        /// <summary>
        /// The path is taken under stores/, so "Main/bob/Inbox/b1.eml" becomes
        /// Folder/stores/Main/bob/Inbox/b1.eml, with any missing folders created first.
        /// </summary>
        private void Write(string path, string content)
        {
            string file = Path.Combine(Folder, "stores", path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, content);
        }

        /// <summary>
        /// Only the server process is ended here; the archive folder is left on disk.
        /// </summary>
        public void Dispose()
        {
            process.Kill();
            process.Dispose();
        }
    }
}
