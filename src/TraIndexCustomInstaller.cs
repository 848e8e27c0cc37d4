/*
 * Writes the short path of traindex.exe into tra.ini under [Vendor] FileIndexExeName on install,
 * and blanks that value on uninstall or rollback. The ini path is resolved once in the constructor
 * and used by every step. Install checks the installdir parameter, writes the entry and only then
 * runs the legacy uninstaller. Uninstall and rollback share one helper, so both leave the same
 * blank entry.
 */
namespace TraIndexCustomInstaller
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Configuration.Install;
    using System.IO;
    using Sfrep.Install;
    
    [RunInstaller(true)]
    public class TraIndexCustomInstaller : System.Configuration.Install.Installer
    {

        // The const, private instance data members identifies the section and key for the
        // TraIni writes and rollback.
        private const string traIniSection = "Vendor";
        private const string traIniKey = "FileIndexExeName";

        // By definition TRA Index is an *exe* that gets installed,
        const string exe = "traindex.exe"; 

        // AppraiseIt allows for a vendor to be kicked off to index a file.
        // TRA Index registers itself with AppraiseIt using the traIni file.

        private System.ComponentModel.IContainer components;

        #region Instance support.

        // The private, instance data members support the private helper functions
        // that this class provides.  They are for internal use only.
        private readonly string iniPath;     
        #endregion


        #region Overrides
        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            base.Uninstall(savedState);

            // Remove the TraIndex registration from the TRA ini file.
            this.RollbackAndUninstallHelper();
        }

        public override void Rollback(System.Collections.IDictionary savedState)
        {
            base.Rollback(savedState);

            // Remove the TraIndex registration from the TRA ini file.
            this.RollbackAndUninstallHelper();
        }

        private void RollbackAndUninstallHelper()
        {
            // With no tra.ini this does nothing, so removal never fails for that reason. The key
            // stays in the file with an empty value.
            if (File.Exists(this.iniPath))
            {
                Helper.WriteIniEntryWrapper(this.iniPath, TraIndexCustomInstaller.traIniSection, TraIndexCustomInstaller.traIniKey, string.Empty);
            }
        }

        public override void Install(System.Collections.IDictionary stateSaver)
        {
            base.Install(stateSaver);

            // The installation directory comes from the /installdir= switch.
            string dir = this.Context.Parameters["installdir"];
            // A missing or empty installdir stops the install before tra.ini is touched. Because
            // Install throws, the installer framework calls Rollback, which blanks the entry.
            if (dir == null || dir.Length == 0)
            {
                throw new SfrepInstallException("Invalid installation directory."); 
            }
            // For example, "C:\Tools\" becomes "C:\Tools", and Path.Combine then gives
            // "C:\Tools\traindex.exe".
            dir = Helper.RemoveTrailingSlash(dir);

            // If tra.ini is missing this throws, so the legacy uninstall below is skipped.
            IntegrateWithAppraiseIt(dir);

            // Attempt to uninstall an older version of this product if present.
            LegacyWiseUninstaller uninstaller = new LegacyWiseUninstaller("TraIndex", dir);
            // This runs only after registration has succeeded, and it uses the same trimmed
            // directory.
            uninstaller.DoUninstall();
        }

        /// <summary>
        /// This is a private helper function to integrate TraIndex with TRA.
        /// </summary>
        private void IntegrateWithAppraiseIt(string installDir)
        {
            // If tra.ini exists in the file system, then good, else throw.
            if (File.Exists(this.iniPath))
            {
                // The entry written to tra.ini looks like so:
                //
                //        [Vendor]
                //        FileIndexExeName=<short path to traindex.exe>

                string filename = Path.Combine(installDir, TraIndexCustomInstaller.exe);

                // The value written is whatever Helper.GetShortPath returns for the combined path.
                // Writing it again replaces any earlier registration under the same key.
                Helper.WriteIniEntryWrapper(this.iniPath, TraIndexCustomInstaller.traIniSection, TraIndexCustomInstaller.traIniKey, Helper.GetShortPath(filename));
            }
            else
            {
                throw new SfrepInstallException("TRA is not installed.  Please install TRA and try again.");
            }
        }
        #endregion //Overrides

        /// <summary>
        /// This is the default constructor.
        /// </summary>
        public TraIndexCustomInstaller()
        {
            
            InitializeComponent();
           
            // This is read once here, so install and removal always use the same tra.ini location.
            this.iniPath = Helper.GetTraIniPath();
        }

        #region Finalization & Cleanup
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose call, not from a finalizer.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion


        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
