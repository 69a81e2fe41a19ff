using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EASYBUSFunctions;
using Xunit;

namespace EasyBusElemente.Tests
{
    /// <summary>
    /// The bus of these tests on COM1 (device file of the stand-in driver) and the open/close
    /// functions the panels get from Form1 (there cl_COMPort.OpenCom/CloseCom).
    /// </summary>
    static class SimBus
    {
        public const short Port = 1;

        static SimBus()
        {
            string file = Path.Combine(Path.GetTempPath(), "easybus-elemente-tests.conf");
            File.WriteAllText(file,
                "[port 1]\nconverter = 1\n" +
                "[device]\nkind = temp id = 0x01000123 address = 1 name = Kessel 1 display = 0 120 1 alarm = 10 90 5\n" +
                "[device]\nkind = relay id = 0x03000007 address = 2 relays = 4 settings = 0x0001 state = 0x0002\n" +
                "[device]\nkind = eb3000 id = 0x09000001 address = 508 name = Halle 1\n");
            Environment.SetEnvironmentVariable("EASYBUS_SIM_CONFIG", file);
            // the virtual channel functions, installed beside XML_DATA as start.sh does
            string eb3vc = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "{08B2EFFD-6CAD-45B8-829F-F5649E195CB0}/EASYBus-Configurator/eb3vc");
            Directory.CreateDirectory(eb3vc);
            foreach (string function in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "eb3vc")))
                File.Copy(function, Path.Combine(eb3vc, Path.GetFileName(function)), true);
        }

        public static short OpenCom()
        {
            return Functions.OpenCom(Port, 4800, 1);
        }

        public static short CloseCom()
        {
            return Functions.CloseCom(Port);
        }

        /// <summary>
        /// Raises a protected On... method of a control, as the user's action would (Leave, commit).
        /// </summary>
        public static void Raise(Control param_Control, string param_str_Method)
        {
            param_Control.GetType().GetMethod(param_str_Method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(EventArgs) }, null)
                         .Invoke(param_Control, new object[] { EventArgs.Empty });
        }

        public static T Find<T>(Control param_Parent, string param_str_Name) where T : Control
        {
            return (T)param_Parent.Controls.Find(param_str_Name, true)[0];
        }

        public static List<T> All<T>(Control param_Parent) where T : Control
        {
            List<T> l_Found = new List<T>();
            foreach (Control l_Child in param_Parent.Controls)
            {
                if (l_Child is T)
                    l_Found.Add((T)l_Child);
                l_Found.AddRange(All<T>(l_Child));
            }
            return l_Found;
        }
    }
}
