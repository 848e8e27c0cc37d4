// A plain stand-in for InstallUtil: runs the [RunInstaller(true)] installers of an assembly.
namespace InstallUtil
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Configuration.Install;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Usage: InstallUtil [/u] [/name=value ...] ASSEMBLY. Rolls a failed install back and exits 1.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            bool uninstall = args.Contains("/u");
            InstallContext context = new InstallContext();
            foreach (string arg in args.Where(a => a.StartsWith("/") && a.Contains("=")))
            {
                context.Parameters[arg.Substring(1, arg.IndexOf('=') - 1)] = arg.Substring(arg.IndexOf('=') + 1);
            }

            Hashtable state = new Hashtable();
            Installer[] installers = new Installer[0];
            try
            {
                installers = Assembly.LoadFrom(args.Last()).GetExportedTypes()
                    .Where(t => t.GetCustomAttributes(typeof(RunInstallerAttribute), false).Cast<RunInstallerAttribute>().Any(a => a.RunInstaller))
                    .Select(t => (Installer)Activator.CreateInstance(t)).ToArray();
                foreach (Installer installer in installers)
                {
                    installer.Context = context;
                    if (uninstall)
                    {
                        installer.Uninstall(state);
                    }
                    else
                    {
                        installer.Install(state);
                    }
                }

                // This stub never calls Commit after a successful install, unlike InstallUtil,
                // which commits every installer once all of their Install calls have succeeded.
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetBaseException().Message);
                if (!uninstall)
                {
                    Array.ForEach(installers, installer => installer.Rollback(state));
                }

                return 1;
            }
        }
    }
}
