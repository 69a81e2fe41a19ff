/*
 * Runs BackGroundProcesses.SystemInitialisation against a simulated bus. The test writes a
 * temporary config with one port using converter 6 and three devices, points EASYBUS_SIM_CONFIG at
 * it, and installs a WindowsFormsSynchronizationContext so that found-module events can be posted
 * back to the test thread. It then scans twice. Port 1 must report all three modules in ID order,
 * renumbered 1 to 3, and must release its port. Port 3 is not in the config and must give a
 * negative error and no modules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using EASYBUSCommands;
using Xunit;

namespace EASYBUSFunctions.Tests
{
    public class BackGroundProcessesTests
    {
        // As Form1.SysInitAndSelection.cs runs it: started on the UI thread, polled with DoEvents until ProcessFinished.
        private static BackGroundProcesses.SystemInitialisation Run(short param_i16_Port, List<cl_ModuleFound> param_Found, int param_i32_UIThread)
        {
            BackGroundProcesses.SystemInitialisation l_SysInit = new BackGroundProcesses.SystemInitialisation();
            l_SysInit.evh_FoundNewModule += (sender, e) =>
            {
                // The event must arrive on the thread that started the job, not on the worker
                // thread.
                Assert.Equal(param_i32_UIThread, Thread.CurrentThread.ManagedThreadId);
                param_Found.Add((cl_ModuleFound)sender);
            };
            l_SysInit.StartProcessInBackground(param_i16_Port, Pegelwandler.EASYBUSKonverterPC, false, 0, 0);
            DateTime l_Start = DateTime.Now;
            // DoEvents pumps the message loop so posted events get delivered; the 20-second cap
            // makes a hung job fail the assert below instead of blocking.
            while (!l_SysInit.ProcessFinished && DateTime.Now - l_Start < TimeSpan.FromSeconds(20))
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(l_SysInit.ProcessFinished);
            return l_SysInit;
        }

        [Fact]
        public void SystemInitialisation_ReportsEveryModuleInIDOrderOnTheUIThreadBeforeItFinishes()
        {
            string l_str_Config = Path.Combine(Path.GetTempPath(), "easybus-bgp-tests-" + Guid.NewGuid().ToString("N") + ".conf");
            File.WriteAllText(l_str_Config, "[port 1]\nconverter = 6\n" +
                "[device]\nkind = temp id = 0x01000200 address = 9 name = Kessel\n" +
                "[device]\nkind = rh id = 0x01100100 address = 3 name = Keller\n" +
                "[device]\nkind = press id = 0x01200050 address = 3\n");
            Environment.SetEnvironmentVariable("EASYBUS_SIM_CONFIG", l_str_Config);
            Functions.CloseCom(-255);
            SynchronizationContext l_Previous = SynchronizationContext.Current;
            // The previous context is saved first and restored in finally, because the context is
            // set per thread.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                int l_i32_UIThread = Thread.CurrentThread.ManagedThreadId;
                List<cl_ModuleFound> l_Found = new List<cl_ModuleFound>();
                BackGroundProcesses.SystemInitialisation l_SysInit = Run(1, l_Found, l_i32_UIThread);

                // The value 3 matches the three modules found.
                Assert.Equal(3, l_SysInit.Error);
                Assert.Equal(new[] { 0x01000200, 0x01100100, 0x01200050 }, l_Found.ConvertAll(m => m.IDNumber));
                // The addresses 9, 3 and 3 in the config come back as 1, 2 and 3.
                Assert.Equal(new short[] { 1, 2, 3 }, l_Found.ConvertAll(m => m.Address));
                Assert.Equal("Keller", l_Found[1].ModuleName);
                // the job has closed its port again
                Assert.True(Functions.OpenCom(1, 4800, 6) > 0);
                // The port is closed after the check so that later runs and tests can open it.
                Functions.CloseCom(1);

                l_Found.Clear();
                // Port 3 has no section in the config, so the scan must fail before it reports any
                // module.
                Assert.True(Run(3, l_Found, l_i32_UIThread).Error < 0);
                Assert.Empty(l_Found);
            }
            finally
            {
                // This runs even when an assert fails, so the thread's context and the temporary
                // file are not left behind.
                SynchronizationContext.SetSynchronizationContext(l_Previous);
                File.Delete(l_str_Config);
            }
        }
    }
}
