/*
 * Holds what is needed to reach a service at a given URL, in one of two modes: the current user's
 * credentials, or an explicit username, password and domain. Both constructors pass through Init,
 * which sets every field at once, so the mode flag matches how the object was built until a
 * property setter changes it. ToString gives a readable description of the chosen mode that hides
 * the password.
 */
namespace MArcImportExport.BulkExport
{
    /// <summary>
    /// Extra connection details
    /// </summary>
    public class ServiceConnectionDetails
    {
        private string username;
        /// <summary>
        /// Backed by currentUser. When true, ToString ignores the username, password and domain.
        /// </summary>
        public bool LogOnUsingCurrentUser
        {
            get
            {
                return currentUser;
            }
            set
            {
                currentUser = value;
            }
        }

        public string Username
        {
            get
            {
                return username;
            }
            set
            {
                username = value;
            }
        }
        private string password;
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
            }
        }        
        private bool currentUser;
        private string domain;

        public string Domain
        {
            get
            {
                return domain;
            }
            set
            {
                domain = value;
            }
        }

        public string ArchiverUrl
        {
            get
            {
                return url;
            }
            set
            {
                url = value;
            }
        }

        private string url;

        /// <summary>
        /// Logs in using the credentials of the current user
        /// </summary>
        /// <param name="url"></param>
        public ServiceConnectionDetails(string url)
        {
            // Current-user mode stores empty strings, not null, for username, password and domain.
            Init(true, string.Empty, string.Empty, string.Empty, url);
        } // end method ServiceConnectionDetails

        /// <summary>
        /// Logs in using an administrative account that has 
        /// the required permissions
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="domain"></param>
        /// <param name="url"></param>
        public ServiceConnectionDetails(string username, string password, string domain, string url)
        {
            Init(false, username, password, domain, url);
        } // end method ServiceConnectionDetails

        /// <summary>
        /// Sets all five fields together, so each constructor fills every field and neither is left
        /// at a default.
        /// </summary>
        private void Init(bool currentuser, string username, string password, string domain, string url)
        {
            this.username = username;
            this.password = password;
            this.currentUser = currentuser;
            this.domain = domain;
            this.url = url;

        } // end method Init


        public override string ToString()
        {
            string retVal = string.Empty;
            if (currentUser == true)
            {
                retVal = "Logging to system using current user credentials";
            }
            else
            {
                retVal = string.Format("Logging using: {2}\\{0}, password:[{1}]",
                                       this.username,
                                       string.IsNullOrEmpty(this.password) ? "N/A" : "**",
                                       this.domain);
            } // end else
            return retVal;
        } // end method ToString
    } // end class ServiceConnectionDetails
} // end namespace
