/*
 * Keeps the current user's copy of the program's settings in step with the machine-wide copy,
 * based on the Active Setup record for INFO.GUID. When that record marks the component as
 * installed, values under INFO.COMMONREGISTRYENTRY in HKLM are copied into INFO.LOCALREGISTRYENTRY
 * in HKCU on first run or whenever Installed or Version differ. XML files are then copied from the
 * common XML_DATA folder to the per-user one. Otherwise the per-user registry tree and XML files
 * are removed, along with any folders left empty. Every error is printed to the console and ends
 * the run.
 */
using EASYBUSKonfiguratorSettings;
using System;
using System.IO;
using System.Resources;
using System.Runtime;
using System.Runtime.Remoting.Messaging;
using System.Configuration.Assemblies;
using Microsoft.Win32;


namespace StubPathSetter
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            // The path is relative, so it is resolved against the current working directory rather
            // than the executable's folder; without the file the program does nothing.
            if (File.Exists("EASYBUSKonfiguratorSettings.dll"))
            {
                try
                {
                    // A missing Active Setup key yields null, so neither branch runs and the
                    // user's data is left untouched.
                    RegistryKey subKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Active Setup\\Installed Components\\" + INFO.GUID);
                    if (subKey != null)
                    {
                        // Convert.ToBoolean returns false for a missing (null) value, which sends
                        // the run to the cleanup branch; a string other than "True" or "False"
                        // throws FormatException and lands in the outer catch.
                        bool isInstalled = Convert.ToBoolean(subKey.GetValue("IsInstalled"));
                        if (isInstalled)
                        {
                            try
                            {
                                // This works as an existence check: if the common key is absent,
                                // Close on null throws and the inner catch skips the whole sync
                                // step.
                                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(INFO.COMMONREGISTRYENTRY);
                                registryKey.Close();
                                // The first-run copy happens only when the per-user key does not
                                // exist yet; it is created and then reopened writable, because
                                // SetValue needs write access.
                                if (Registry.CurrentUser.OpenSubKey(INFO.LOCALREGISTRYENTRY) == null)
                                {
                                    Registry.CurrentUser.CreateSubKey(INFO.LOCALREGISTRYENTRY);
                                    registryKey = Registry.LocalMachine.OpenSubKey(INFO.COMMONREGISTRYENTRY);
                                    RegistryKey registryKey2 = Registry.CurrentUser.OpenSubKey(INFO.LOCALREGISTRYENTRY, true);
                                    string[] valueNames = registryKey.GetValueNames();
                                    for (int i = 0; i < valueNames.Length; i++)
                                    {
                                        string name = valueNames[i];
                                        // Values are copied as objects, so their registry kinds
                                        // follow what GetValue returns; names present only in the
                                        // per-user key are kept.
                                        registryKey2.SetValue(name, registryKey.GetValue(name));
                                    }
                                    registryKey.Close();
                                    registryKey2.Close();
                                }
                                registryKey = Registry.LocalMachine.OpenSubKey(INFO.COMMONREGISTRYENTRY);
                                // Both keys must hold Installed and Version, since a missing value
                                // makes ToString throw and the inner catch ends the step before
                                // any files are copied.
                                string commonInstalled = registryKey.GetValue("Installed").ToString();
                                string commonVersion = registryKey.GetValue("Version").ToString();
                                registryKey.Close();
                                RegistryKey registryKey3 = Registry.CurrentUser.OpenSubKey(INFO.LOCALREGISTRYENTRY);
                                string localInstalled = registryKey3.GetValue("Installed").ToString();
                                string localVersion = registryKey3.GetValue("Version").ToString();
                                registryKey3.Close();
                                // For example, common Version "2.1" against local "2.0" triggers a
                                // full re-copy of every common value; equal strings for both names
                                // skip it.
                                if (commonInstalled != localInstalled || commonVersion != localVersion)
                                {
                                    registryKey = Registry.LocalMachine.OpenSubKey(INFO.COMMONREGISTRYENTRY);
                                    RegistryKey registryKey2 = Registry.CurrentUser.OpenSubKey(INFO.LOCALREGISTRYENTRY, true);
                                    string[] valueNames = registryKey.GetValueNames();
                                    for (int i = 0; i < valueNames.Length; i++)
                                    {
                                        string name2 = valueNames[i];
                                        registryKey2.SetValue(name2, registryKey.GetValue(name2));
                                    }
                                    registryKey.Close();
                                    registryKey2.Close();
                                }
                                // The per-user XML_DATA folder is created before copying, because
                                // File.Copy fails when the target directory is missing.
                                string localFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                                localFolder = localFolder + "\\" + DIRECTORYINFOS.GetLocalApplicationPath + "\\XML_DATA";
                                if (!Directory.Exists(localFolder))
                                {
                                    Directory.CreateDirectory(localFolder);
                                }
                                if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + DIRECTORYINFOS.GetLocalApplicationPath + "\\XML_DATA"))
                                {
                                    string[] files = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + DIRECTORYINFOS.GetLocalApplicationPath + "\\XML_DATA");
                                    for (int i = 0; i < files.Length; i++)
                                    {
                                        string sourceFile = files[i];
                                        // Each target path is built by swapping the common folder
                                        // prefix for the local one, so
                                        // C:\ProgramData\X\XML_DATA\a.xml becomes
                                        // ...\AppData\Local\X\XML_DATA\a.xml. The match is ordinal
                                        // and case-sensitive.
                                        string targetFile = sourceFile.Replace(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
                                        // The check is case-sensitive, so only a file named
                                        // exactly GERMAN_TOOLTIPS.XML is skipped. The user's
                                        // existing copy is neither replaced nor deleted.
                                        if (!targetFile.Contains("GERMAN_TOOLTIPS.XML"))
                                        {
                                            // File.Copy without the overwrite flag throws when the
                                            // target exists, so the old file is deleted first. An
                                            // error on any file ends the loop and leaves the
                                            // remaining files uncopied.
                                            if (File.Exists(targetFile))
                                            {
                                                File.Delete(targetFile);
                                            }
                                            File.Copy(sourceFile, targetFile);
                                        }
                                    }
                                }
                            }
                            catch (Exception exception)
                            {
                                Console.WriteLine(exception.Message.ToString());
                            }
                        }
                        else
                        {
                            // Reached when IsInstalled is false or missing. Errors here go to the
                            // outer catch, so a failure at any step stops the rest of the cleanup.
                            if (Registry.CurrentUser.OpenSubKey(INFO.MANUFACTURERENTRY + INFO.GUID) != null)
                            {
                                Registry.CurrentUser.DeleteSubKeyTree(INFO.MANUFACTURERENTRY + INFO.GUID);
                            }
                            string localFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                            localFolder = localFolder + "\\" + DIRECTORYINFOS.GetLocalApplicationPath + "\\XML_DATA";
                            if (Directory.Exists(localFolder))
                            {
                                string[] files2 = Directory.GetFiles(localFolder);
                                for (int i = 0; i < files2.Length; i++)
                                {
                                    string file = files2[i];
                                    // The ".XML" test is case-sensitive, so a file with a
                                    // lowercase extension stays. The folder is then not empty and
                                    // is kept.
                                    if (file.Contains(".XML") && File.Exists(file))
                                    {
                                        File.Delete(file);
                                    }
                                }
                                // The folder is listed again after the deletions. It is removed
                                // only if it holds no files and no subfolders.
                                files2 = Directory.GetFileSystemEntries(localFolder);
                                if (files2.Length == 0)
                                {
                                    // The recursive flag has no effect here, because this line
                                    // runs only after the listing found no entries.
                                    Directory.Delete(localFolder, true);
                                }
                                // The parent folder and the GUID folder are checked only when
                                // XML_DATA existed. Each is removed only if it holds no files
                                // and no subfolders.
                                localFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                                // Removing XML_DATA first lets this parent folder count as empty
                                // when nothing else is in it.
                                localFolder = localFolder + "\\" + DIRECTORYINFOS.GetLocalApplicationPath;
                                if (Directory.Exists(localFolder))
                                {
                                    files2 = Directory.GetFileSystemEntries(localFolder);
                                    if (files2.Length == 0)
                                    {
                                        Directory.Delete(localFolder, true);
                                    }
                                }
                                localFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                                // The GUID folder sits directly under the local application data
                                // folder. Like the parent folder, it is removed only if it is
                                // empty.
                                localFolder = localFolder + "\\" + INFO.GUID;
                                if (Directory.Exists(localFolder))
                                {
                                    files2 = Directory.GetFileSystemEntries(localFolder);
                                    if (files2.Length == 0)
                                    {
                                        Directory.Delete(localFolder, true);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Registry or file errors from either branch end the run with only the message
                    // printed, so any partial copy or deletion stays as it is.
                    Console.WriteLine(ex.Message.ToString());
                }
            }
        }
    }
}
