namespace Sfrep.Install
{
    using System;
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// Finds a Wise install of a product in a directory and uninstalls it.
    /// </summary>
    public class LegacyWiseUninstaller
    {
        private readonly string productName;
        private readonly string installDir;

        public LegacyWiseUninstaller(string productName, string installDir)
        {
            this.productName = productName;
            this.installDir = installDir;
        }

        /// <summary>
        /// Runs UNWISE.EXE on INSTALL.LOG when the log is titled with the product, and waits for it.
        /// </summary>
        public void DoUninstall()
        {
            string log = Path.Combine(this.installDir, "INSTALL.LOG");
            if (File.Exists(log) && Array.IndexOf(File.ReadAllLines(log), "Title: " + this.productName) >= 0)
            {
                using (Process uninstall = Process.Start(Path.Combine(this.installDir, "UNWISE.EXE"), "/S \"" + log + "\""))
                {
                    uninstall.WaitForExit();
                }
            }
        }
    }
}
