// Stand-in for the .NET Framework's installutil.exe, the host that runs an installer custom action.
// Mono 6.8's installutil cannot run one: it rejects /name=value arguments, gives the installer no
// Context and calls Install for /u. This one does what the Framework's does:
//   installutil [/u] [/name=value ...] assembly
// creates each public Installer of the assembly marked [RunInstaller(true)], gives it a Context
// holding the /name=value pairs and "assemblypath", then calls Install and Commit (Rollback when
// Install fails), or Uninstall with /u.
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Reflection;

public static class InstallUtil
{
    public static int Main(string[] args)
    {
        bool uninstall = false;
        string assemblyPath = null;
        InstallContext context = new InstallContext();
        foreach (string arg in args)
        {
            if (arg == "/u" || arg == "/uninstall")
                uninstall = true;
            else if (arg.StartsWith("/") && arg.Contains("="))
                context.Parameters[arg.Substring(1, arg.IndexOf('=') - 1)] = arg.Substring(arg.IndexOf('=') + 1);
            else
                assemblyPath = Path.GetFullPath(arg);
        }
        if (assemblyPath == null)
        {
            Console.WriteLine("Usage: installutil [/u] [/name=value ...] assembly");
            return 1;
        }
        context.Parameters["assemblypath"] = assemblyPath;

        int result = 0;
        foreach (Type type in Assembly.LoadFrom(assemblyPath).GetExportedTypes())
        {
            RunInstallerAttribute run = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
            if (!typeof(Installer).IsAssignableFrom(type) || run == null || !run.RunInstaller)
                continue;

            Installer installer = (Installer)Activator.CreateInstance(type);
            installer.Context = context;
            IDictionary state = new Hashtable();
            try
            {
                if (uninstall)
                {
                    installer.Uninstall(null);
                }
                else
                {
                    try
                    {
                        installer.Install(state);
                    }
                    catch (Exception)
                    {
                        installer.Rollback(state);
                        throw;
                    }
                    installer.Commit(state);
                }
                Console.WriteLine("The {0} of {1} completed.", uninstall ? "uninstall" : "install", type.FullName);
            }
            catch (Exception e)
            {
                Console.WriteLine("The {0} of {1} failed: {2}", uninstall ? "uninstall" : "install", type.FullName, (e.InnerException ?? e).Message);
                result = 1;
            }
        }
        return result;
    }
}
