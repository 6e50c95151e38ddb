namespace RuntimeRemoting
{
    /// <summary>
    /// A well-known remoting client type of a remote installation; ObjectURL is a format whose {0}
    /// is the machine name.
    /// </summary>
    public class RemotingWellKnownClientTypes
    {
        public string TypeName { get; set; }

        public string AssemblyName { get; set; }

        public string ObjectURL { get; set; }
    }
}
