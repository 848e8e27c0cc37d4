namespace Sfrep.Install
{
    using System.Configuration.Install;

    /// <summary>
    /// An install failure with a message for the user.
    /// </summary>
    public class SfrepInstallException : InstallException
    {
        public SfrepInstallException(string message) : base(message)
        {
        }
    }
}
