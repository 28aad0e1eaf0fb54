// Stand-in for System.EnterpriseServices.Internal.Publish, whose GacInstall and GacRemove throw
// NotImplementedException under Mono. It does the same work with Mono's gacutil; the environment
// variable GACINSTALL_GAC_ROOT, when set, is handed to gacutil as its -root folder.
using System;
using System.Diagnostics;
using System.Reflection;

namespace System.EnterpriseServices.Internal
{
    public class Publish
    {
        public void GacInstall(string AssemblyPath)
        {
            RunGacutil("-i \"" + AssemblyPath + "\"");
        }

        public void GacRemove(string AssemblyPath)
        {
            RunGacutil("-u \"" + AssemblyName.GetAssemblyName(AssemblyPath).FullName + "\"");
        }

        private static void RunGacutil(string arguments)
        {
            string root = Environment.GetEnvironmentVariable("GACINSTALL_GAC_ROOT");
            if (!string.IsNullOrEmpty(root))
            {
                arguments += " -root \"" + root + "\"";
            }

            ProcessStartInfo info = new ProcessStartInfo("gacutil", arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // gacutil -u exits 0 even when nothing matched, so its count line is read too.
                if (process.ExitCode != 0 || output.Contains("Assemblies uninstalled = 0"))
                {
                    throw new InvalidOperationException("gacutil " + arguments + " failed: " + output);
                }
            }
        }
    }
}
