// Part of the ExchPstExport stand-in (see StandIn.cs): the directory is the Exchange stand-in
// folder's directory file.
using System;
using System.Linq;

namespace ExchPstExport
{
    /// <summary>
    /// One mail user of the directory.
    /// </summary>
    public class ExchangeData : IDisposable
    {
        public string email;
        public string userGuid;
        public string servername;
        public string mailNickname;

        /// <summary>
        /// The stand-in grants no mailbox access of its own, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public static class ADHelper
    {
        /// <summary>
        /// The directory address of a mail user, or null when the address is unknown.
        /// </summary>
        public static string ResolveEmailAddress(string address)
        {
            ExchangeData data = ExchangeFolder.Find((address ?? string.Empty).Trim());
            return data == null ? null : "LDAP://" + data.servername + "/CN=" + data.mailNickname;
        }

        public static bool VerifyCredentials(string user, string password)
        {
            return ExchangeFolder.CheckCredentials(user, password);
        }

        public static ExchangeData[] GetAllMailUsers()
        {
            return ExchangeFolder.Users().Select(user => user.Key).ToArray();
        }

        public static void EmailAddressToExchangeData(string address, out ExchangeData data)
        {
            data = ExchangeFolder.Find(address);
        }
    }

    /// <summary>
    /// The directory service, asked with its own credentials.
    /// </summary>
    public static class GFIDSHelper
    {
        public static ExchangeData[] GetAllMailUsers(string dsUser, string dsPassword)
        {
            ExchangeFolder.LogOn(dsUser, dsPassword);
            return ADHelper.GetAllMailUsers();
        }

        /// <summary>
        /// Leaves data as it is when the address is unknown or the credentials are refused.
        /// </summary>
        public static void EmailAddressToExchangeData(string address, string dsUser, string dsPassword, ref ExchangeData data)
        {
            if (ExchangeFolder.CheckCredentials(dsUser, dsPassword))
            {
                data = ExchangeFolder.Find(address) ?? data;
            }
        }
    }
}
