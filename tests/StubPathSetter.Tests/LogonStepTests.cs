/*
 * Runs StubPathSetter.exe under Mono as a child process with a private HOME and checks what it
 * does to the user's registry key and XML folder. SetMachine first writes the machine-wide values
 * and the install state. RunLogonStep then runs the step, and UserValue and the file reads inspect
 * the result. xUnit builds a new instance for each test, so each test gets its own random home
 * folder, and Dispose removes the machine keys and common files the tests wrote.
 */
using System;
using System.Diagnostics;
using System.IO;
using EASYBUSKonfiguratorSettings;
using Microsoft.Win32;
using Xunit;

namespace StubPathSetter.Tests
{
    /// <summary>
    /// Runs the logon step as Windows runs it: StubPathSetter.exe in a folder that holds
    /// EASYBUSKonfiguratorSettings.dll, for a user of its own (HOME), so that the user's key
    /// (Mono keeps it below HOME) and folder are the test's.
    /// </summary>
    public class LogonStepTests : IDisposable
    {
        static readonly string ActiveSetup = @"Software\Microsoft\Active Setup\Installed Components\" + INFO.GUID;
        /// <summary>
        /// A new GUID for each instance keeps the home folders of separate tests and runs apart.
        /// </summary>
        readonly string home = Path.Combine(Path.GetTempPath(), "stubpath-" + Guid.NewGuid().ToString("N"));
        readonly string common = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), INFO.GUID, "EASYBus-Configurator", "XML_DATA");
        /// <summary>
        /// Where the child process keeps the user's copy of XML_DATA, given its HOME and the
        /// removed XDG_DATA_HOME.
        /// </summary>
        string UserData { get { return Path.Combine(home, ".local", "share", INFO.GUID, "EASYBus-Configurator", "XML_DATA"); } }

        void SetMachine(string isInstalled)
        {
            // IsInstalled decides which branch the step takes; Flush writes the keys out so that
            // the separate process can read them.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ActiveSetup)) { key.SetValue("IsInstalled", isInstalled); key.Flush(); }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(INFO.COMMONREGISTRYENTRY))
            {
                key.SetValue("Installed", "1"); key.SetValue("Version", "2.1"); key.SetValue("Language", "Deutsch"); key.Flush();
            }
        }

        string RunLogonStep()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            ProcessStartInfo psi = new ProcessStartInfo("mono", "StubPathSetter.exe")
            {
                WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true
            };
            psi.EnvironmentVariables["HOME"] = home;
            // Without XDG_DATA_HOME, Mono puts the user's local data below HOME/.local/share,
            // which matches UserData.
            psi.EnvironmentVariables.Remove("XDG_DATA_HOME");
            // MONO_IOMAP=all makes Mono match file paths without regard to case.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(psi))
            {
                // The output is read in full before WaitForExit so a full pipe cannot block the
                // child; the tests expect it to print nothing.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        string UserValue(string name)
        {
            // the user's key of the child process lies below its HOME
            string values = File.ReadAllText(Path.Combine(home, ".mono", "registry", "CurrentUser", "software", "northwind instruments", INFO.GUID.ToLower(), "easybus-configurator", "values.xml"));
            // Returns the whole values file when it holds the named value, otherwise null, which
            // makes the caller's Assert.Contains fail.
            return values.Contains("name=\"" + name + "\"") ? values : null;
        }

        [Fact]
        public void Installed_CopiesMachineValuesAndXmlFiles_KeepsTooltips_NotInstalledRemovesThem()
        {
            SetMachine("True");
            Directory.CreateDirectory(common);
            File.WriteAllText(Path.Combine(common, "StubTest.XML"), "<new/>");
            File.WriteAllText(Path.Combine(common, "GERMAN_TOOLTIPS.XML"), "<machine/>");
            Directory.CreateDirectory(UserData);
            File.WriteAllText(Path.Combine(UserData, "GERMAN_TOOLTIPS.XML"), "<user/>");

            Assert.Equal("", RunLogonStep());
            Assert.Contains("Deutsch", UserValue("Language"));
            Assert.Equal("<new/>", File.ReadAllText(Path.Combine(UserData, "StubTest.XML")));
            // The user's existing tooltip file is kept, while a file the user lacks is copied from
            // the common folder.
            Assert.Equal("<user/>", File.ReadAllText(Path.Combine(UserData, "GERMAN_TOOLTIPS.XML")));

            SetMachine("False");
            Assert.Equal("", RunLogonStep());
            // With IsInstalled set to False, the user's data folder and user key are removed
            // again.
            Assert.False(Directory.Exists(Path.Combine(home, ".local", "share", INFO.GUID)));
            Assert.False(Directory.Exists(Path.Combine(home, ".mono", "registry", "CurrentUser", "software", "northwind instruments", INFO.GUID.ToLower())));
        }

        [Fact]
        public void NotInstalled_KeepsAFolderTheUserMadeInTheSettingsFolder()
        {
            SetMachine("False");
            string own = Path.Combine(UserData, "Eigene");
            Directory.CreateDirectory(own);
            File.WriteAllText(Path.Combine(own, "Anlage.XEC"), "<EASYBus/>");

            Assert.Equal("", RunLogonStep());
            // A file in a folder the user created below the settings folder is still there after
            // the step.
            Assert.Equal("<EASYBus/>", File.ReadAllText(Path.Combine(own, "Anlage.XEC")));
        }

        public void Dispose()
        {
            // The false argument keeps a missing key from throwing, and File.Delete ignores
            // missing files, so cleanup runs whatever a test left behind.
            Registry.LocalMachine.DeleteSubKeyTree(ActiveSetup, false);
            Registry.LocalMachine.DeleteSubKeyTree(INFO.MANUFACTURERENTRY + INFO.GUID, false);
            File.Delete(Path.Combine(common, "StubTest.XML"));
            File.Delete(Path.Combine(common, "GERMAN_TOOLTIPS.XML"));
            if (Directory.Exists(home)) Directory.Delete(home, true);
        }
    }
}
