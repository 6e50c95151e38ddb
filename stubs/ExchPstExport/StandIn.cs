// Stand-in for the maker's ExchPstExport library, which reads PST files and Exchange mailboxes
// through Outlook's MAPI and can't be had here. Outlook, its PST store, Exchange and Active
// Directory are not rebuilt; this replacement works on plain files:
// - A .pst file is a ZIP archive: its folders are the PST's folders, its .eml files messages and
//   its .ics files calendar items. A folder that holds calendar items is a calendar folder; its
//   Tree.ID starts with "C_" (no other ID does). The "processed" marks are kept inside the same
//   archive, in the entry ".processed".
// - Exchange is one folder, set by the application setting "ExchangeFolder": it holds the
//   directory file "directory.txt" (one mail user a line: e-mail;user GUID;server name;mail
//   nickname;password), one sub-folder per mailbox, named by its address, and the sub-folder
//   "Public Folders", each laid out like a .pst archive, with the marks in ".processed". A
//   relative folder is taken from the program's folder.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace ExchPstExport
{
    /// <summary>
    /// A store of folders and items: a .pst archive or a mailbox folder. Paths use '/'; folder
    /// paths end with '/'; the root folder is "".
    /// </summary>
    internal abstract class ItemStore
    {
        internal const string MarksName = ".processed";

        public string Name;

        /// <summary>Folder paths (each ending with '/') and item paths.</summary>
        public abstract List<string> List();

        public abstract byte[] Read(string path);

        public abstract void Write(string path, byte[] data);

        /// <summary>The marks, given the store's List().</summary>
        public HashSet<string> ReadMarks(List<string> paths)
        {
            HashSet<string> marks = new HashSet<string>();
            byte[] data = paths.Contains(MarksName) ? Read(MarksName) : null;
            if (data != null)
            {
                marks.UnionWith(Encoding.UTF8.GetString(data).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
            }
            return marks;
        }

        public void WriteMarks(HashSet<string> marks)
        {
            Write(MarksName, Encoding.UTF8.GetBytes(string.Join("\n", marks)));
        }

        public static bool IsItem(string path)
        {
            return path.EndsWith(".eml", StringComparison.OrdinalIgnoreCase) || IsCalendarItem(path);
        }

        public static bool IsCalendarItem(string path)
        {
            return path.EndsWith(".ics", StringComparison.OrdinalIgnoreCase);
        }

        public static string FolderOf(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? string.Empty : path.Substring(0, slash + 1);
        }
    }

    internal class ZipStore : ItemStore
    {
        private readonly string file;

        public ZipStore(string file)
        {
            this.file = file;
            Name = Path.GetFileNameWithoutExtension(file);
        }

        public override List<string> List()
        {
            using (ZipArchive zip = ZipFile.OpenRead(file))
            {
                return zip.Entries.Select(entry => entry.FullName.Replace('\\', '/')).ToList();
            }
        }

        public override byte[] Read(string path)
        {
            using (ZipArchive zip = ZipFile.OpenRead(file))
            using (Stream stream = zip.GetEntry(path).Open())
            using (MemoryStream copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }

        public override void Write(string path, byte[] data)
        {
            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Update))
            {
                ZipArchiveEntry old = zip.GetEntry(path);
                if (old != null)
                {
                    old.Delete();
                }
                using (Stream stream = zip.CreateEntry(path).Open())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
        }
    }

    internal class FolderStore : ItemStore
    {
        private readonly string root;

        public FolderStore(string root, string name)
        {
            this.root = root;
            Name = name;
        }

        public override List<string> List()
        {
            List<string> paths = new List<string>();
            foreach (string dir in Directory.GetDirectories(root, "*", SearchOption.AllDirectories))
            {
                paths.Add(Relative(dir) + "/");
            }
            foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
            {
                paths.Add(Relative(file));
            }
            return paths;
        }

        private string Relative(string path)
        {
            return path.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/');
        }

        public override byte[] Read(string path)
        {
            return File.ReadAllBytes(Path.Combine(root, path));
        }

        public override void Write(string path, byte[] data)
        {
            string full = Path.Combine(root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            File.WriteAllBytes(full, data);
        }
    }

    /// <summary>
    /// The Exchange stand-in folder and its directory file.
    /// </summary>
    internal static class ExchangeFolder
    {
        internal const string PublicFolders = "Public Folders";

        /// <summary>
        /// The setting's folder; a relative path is taken from the program's folder. The setting
        /// is read from the file: under Mono, ConfigurationManager.AppSettings turns empty once a
        /// web-service proxy has been made.
        /// </summary>
        public static string Root
        {
            get
            {
                KeyValueConfigurationElement folder = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["ExchangeFolder"];
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder == null ? string.Empty : folder.Value);
            }
        }

        /// <summary>The mail users of the directory file, each as (user, password).</summary>
        public static List<KeyValuePair<ExchangeData, string>> Users()
        {
            List<KeyValuePair<ExchangeData, string>> users = new List<KeyValuePair<ExchangeData, string>>();
            string file = Path.Combine(Root, "directory.txt");
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] fields = line.Split(';');
                    if (fields.Length >= 5 && !line.StartsWith("#"))
                    {
                        ExchangeData data = new ExchangeData();
                        data.email = fields[0].Trim();
                        data.userGuid = fields[1].Trim();
                        data.servername = fields[2].Trim();
                        data.mailNickname = fields[3].Trim();
                        users.Add(new KeyValuePair<ExchangeData, string>(data, fields[4]));
                    }
                }
            }
            return users;
        }

        public static ExchangeData Find(string address)
        {
            return Users().Select(user => user.Key)
                .FirstOrDefault(data => string.Equals(data.email, address, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A log-on name is an e-mail address, "domain\nickname" or a nickname.
        /// </summary>
        public static bool CheckCredentials(string userName, string password)
        {
            string name = (userName ?? string.Empty).Trim();
            string nickname = name.Substring(name.IndexOf('\\') + 1);
            return Users().Any(user => user.Value == password &&
                (string.Equals(user.Key.email, name, StringComparison.OrdinalIgnoreCase) ||
                 string.Equals(user.Key.mailNickname, nickname, StringComparison.OrdinalIgnoreCase)));
        }

        public static void LogOn(string userName, string password)
        {
            if (!CheckCredentials(userName, password))
            {
                throw new UnauthorizedAccessException("The remote server returned an error: (401) Unauthorized.");
            }
        }

        public static ItemStore Open(string email, bool publicFolders)
        {
            string name = publicFolders ? PublicFolders : email;
            string folder = Path.Combine(Root, name);
            if (!Directory.Exists(folder))
            {
                throw new ApplicationException("The mailbox was not found: " + name);
            }
            return new FolderStore(folder, name);
        }
    }
}
