/*
 * Starts gacinstall.exe under mono with GACINSTALL_GAC_ROOT set to a fresh temporary folder, so
 * installs land there. The constructor copies the System.Data assembly into that folder as the
 * file to install. Run stores the tool's standard output in Output, and InGac checks the folder
 * layout the tool creates.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace GacInstall.Tests
{
    /// <summary>
    /// Runs gacinstall.exe as a user does, under Mono, against a GAC in a temporary folder.
    /// </summary>
    public class GacInstallTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance stops tests that run at the same time from sharing one GAC
        /// folder.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "gac-" + Guid.NewGuid().ToString("N"));
        private readonly string strongNamed;

        public GacInstallTests()
        {
            Directory.CreateDirectory(root);
            strongNamed = Path.Combine(root, "System.Data.dll");
            // The copy gives the tests a strong-named assembly file inside the root that they own.
            File.Copy(typeof(System.Data.DataTable).Assembly.Location, strongNamed);
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private int Run(params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gacinstall.exe");
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["GACINSTALL_GAC_ROOT"] = root;
            using (Process process = Process.Start(info))
            {
                // Reading all output before WaitForExit keeps the child process from blocking on a
                // full pipe.
                Output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        private string Output;

        private bool InGac()
        {
            return Directory.Exists(Path.Combine(root, "mono", "gac", "System.Data"));
        }

        [Fact]
        public void InstallsThenRemovesAnAssembly()
        {
            Assert.Equal(0, Run("install", strongNamed));
            Assert.True(InGac());
            Assert.Equal(0, Run("remove", strongNamed));
            Assert.False(InGac());
        }

        [Fact]
        public void ErrorsGiveTheirExitCodes()
        {
            // Exit codes: 1 with usage text when there are no arguments, 2 for a missing file, 3
            // for an unknown command, and 4 both for the tool's own assembly and for removing an
            // assembly that was never installed.
            Assert.Equal(1, Run());
            Assert.Contains("gacinstall install helloworld.dll", Output);
            Assert.Equal(2, Run("install", Path.Combine(root, "missing.dll")));
            Assert.Equal(3, Run("add", strongNamed));
            string unsigned = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gacinstall.exe");
            Assert.Equal(4, Run("install", unsigned));
            Assert.Equal(4, Run("remove", strongNamed));
        }
    }
}
